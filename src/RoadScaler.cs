/*
 * On start, copies each road's local x scale into its material's _YTile property; reading
 * .material gives each road its own material copy.
 */
using UnityEngine;

public class RoadScaler : MonoBehaviour {

	public Transform[] roads;
	
	// Use this for initialization
	void Start () 
	{ 
		for(int i=0;i<roads.Length;i++)
		{
			
		Debug.Log("LOCAL SCALE X: "+roads[i].localScale.x);
		roads[i].GetComponent<Renderer>().material.SetFloat("_YTile",roads[i].localScale.x);
		}
	}
}
