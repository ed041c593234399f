/*
 * While a car's front collider is inside this trigger, the main camera stops following, is placed
 * at camTarget's position and rotation, and gets an 80-degree field of view. When the collider
 * leaves, CameraScript is re-enabled and takes the camera back.
 */
using UnityEngine;

public class CoinDropCamera : MonoBehaviour {


    public Transform mainCam;
    CameraScript camScript;
    public Transform camTarget;



    void OnTriggerEnter(Collider otherCollider)
    {
        if(otherCollider.name != "frontcol")
            return;
        // In multiplayer, only a collider whose grandparent is tagged PlayerCar (the local car)
        // moves the camera. In single player, any front collider does.
        if(otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
            return;
        camScript = mainCam.GetComponent<CameraScript>();
        camScript.enabled = false;
        mainCam.GetComponent<Camera>().fieldOfView = 80;
        mainCam.position = camTarget.position;
        mainCam.rotation = camTarget.rotation;
    }

    /// <summary>
    /// Only re-enables CameraScript. The field of view set on entry is not restored here.
    /// </summary>
    void OnTriggerExit(Collider otherCollider)
    {
        if(otherCollider.name != "frontcol")
            return;
        if(otherCollider.gameObject.transform.parent.transform.parent.gameObject.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
            return;
        camScript = mainCam.GetComponent<CameraScript>();
        camScript.enabled = true;
    }
}
