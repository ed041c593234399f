/*
 * Trigger pad that shoves vehicles and plays a sound. Its audio source is turned off when the
 * saved AudioLevel is 0, which GetInt also returns for a missing key.
 */
using UnityEngine;

	public class Booster : MonoBehaviour {
		public int Intensity=1;
        
	
		void Start () 
		{
            if (PlayerPrefs.GetInt("AudioLevel") == 0)
                GetComponent<AudioSource>().enabled = false;


        }

        /// <summary>
        /// Only colliders named "frontcol" count. The impulse goes to the Rigidbody two parents up
        /// and is scaled by that body's mass, so every vehicle changes speed by 25 × Intensity,
        /// opposite to the pad's forward.
        /// </summary>
        void OnTriggerEnter(Collider e)
        {
            if (e.name != "frontcol")
                return;

            (e.transform.parent.transform.parent.transform.GetComponent<Rigidbody>()).AddForce(transform.forward * -25 * (e.transform.parent.transform.parent.transform.GetComponent<Rigidbody>()).mass * Intensity, ForceMode.Impulse);
            if (GetComponent<AudioSource>() != null)
            {

                AudioSource a = GetComponent<AudioSource>();
                a.PlayOneShot(a.clip, 0.7f);
            }
        }
	}
