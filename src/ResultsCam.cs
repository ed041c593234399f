/*
 * Results camera that frames one vehicle or falls back to a fixed view. With a Target, Update
 * places the camera 2 units above it and 10 units back on world z, then looks at it. With no
 * Target, it moves to DefaultPos, looks at DefaultTarget and sets the UIViewport fullSize to 20.
 * SetTarget chooses the fullSize from the target's instance name, so that size holds only while
 * Target stays non-null.
 */
using UnityEngine;

public class ResultsCam : MonoBehaviour {
   public Vector3 DefaultPos;
   public GameObject DefaultTarget;
   public GameObject Target;
   private Vector3 pos;
   void Update () 
   {
   	  if(Target)
      {
         pos = Target.transform.position;
         // A target at (5, 0, 30) puts the camera at (5, 2, 20).
         pos.y += 2;
         pos.z = pos.z-10;
          transform.position = pos;
         transform.LookAt(Target.transform.position);
         
      }
      else
      {
         transform.position = DefaultPos;
         transform.LookAt(DefaultTarget.transform.position);
         // This runs every frame while there is no target, so it overrides any size SetTarget
         // chose.
         this.gameObject.GetComponent<UIViewport>().fullSize = 20f;
      }
       
   }
   /// <summary>
   /// Names must match exactly, including the "(Clone)" suffix Unity adds to instantiated prefabs;
   /// any other name gets 20. target must not be null.
   /// </summary>
   public void SetTarget(GameObject target){
        
        Target = target;

       if ((target.name == "playerCar(Clone)"))
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 22f;
        }
        else if (target.name == "PhotonMonoBike(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 18f;
        }
        else if (target.name == "PhotonLimo(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 28f;
        }
        else if (target.name == "PhotonMonsterTruck(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 25f;
        }
        else if (target.name == "PhotonTank(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 28f;
        }
        else if (target.name == "Photon3Wheeler(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 22f;
        }
        else if (target.name == "PhotonRacer(Clone)")
        {
             this.gameObject.GetComponent<UIViewport>().fullSize = 25f;
        }
        else if (target.name == "PhotonMuscleCar(Clone)")
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 25f;
        }
        else if (target.name == "PhotonSportsCar(Clone)")
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 25f;
        }
        else if (target.name == "PhotonLiteBike(Clone)")
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 24;
        }
        else if (target.name == "PhotonHotrod(Clone)") 
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 24;
        }
        else if (target.name == "PhotonBus(Clone)")
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 42;
        }
       else
        {
            this.gameObject.GetComponent<UIViewport>().fullSize = 20f;
        }
    }
}
