/*
 * Base for objects driven by server time, and serverUpdate does nothing unless overridden.
 */
using UnityEngine;

public class serverRoomObject : MonoBehaviour {

    public virtual void serverUpdate(float time) { 
    
    }
}
