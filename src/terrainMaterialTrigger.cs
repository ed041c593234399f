/*
 * While a front collider is inside the trigger, the terrain's physic material is cleared, and
 * leaving restores grassMaterial. Outside a Photon room any frontcol counts. Inside one, only a
 * frontcol whose grandparent is tagged PlayerCar changes the shared terrain data.
 */
using UnityEngine;

public class terrainMaterialTrigger : MonoBehaviour {

    public GameObject Terrain;
	public PhysicMaterial grassMaterial;

    void OnTriggerEnter(Collider e)
    {
        if(e.name != "frontcol")
            return;

        if(!PhotonNetwork.inRoom){
            Terrain.GetComponent<Terrain>().terrainData.physicMaterial = null;
        }
        
        else if(e.transform.parent.transform.parent.tag == "PlayerCar")
        {
            Terrain.GetComponent<Terrain>().terrainData.physicMaterial = null;
        }
    }

	void OnTriggerExit(Collider e)
	{
		if(e.name != "frontcol")
			return;
		
		if(!PhotonNetwork.inRoom){
			Terrain.GetComponent<Terrain>().terrainData.physicMaterial = grassMaterial;
		}
		
		else if(e.transform.parent.transform.parent.tag == "PlayerCar")
		{
			Terrain.GetComponent<Terrain>().terrainData.physicMaterial = grassMaterial;
		}
	}
}
