/*
 * Teleports a car when its front collider enters this trigger. The car is placed at
 * teleportLocation's position and rotation and launched with an impulse. That location's sound
 * then plays after a short delay.
 */
using UnityEngine;

public class GolfTeleport : MonoBehaviour
{
    public GameObject teleportLocation;
    public bool boost = true;
    // Use this for initialization
    private void Start()
    {
    }

    private void playSound()
    {
        float s = PlayerPrefs.GetFloat("SoundEffectLevel", 1.0f);
        AudioSource aSource = teleportLocation.GetComponent<AudioSource>();
        aSource.PlayOneShot(aSource.clip, s);
    }



    private void OnTriggerEnter(Collider e)
    {
        // Only a collider named frontcol counts. Its grandparent transform is taken as the car
        // root that gets moved.
        if (e.name != "frontcol")
            return;


        if (teleportLocation != null)
        {
            e.transform.parent.transform.parent.transform.position = teleportLocation.transform.position;
            e.transform.parent.transform.parent.transform.rotation = teleportLocation.transform.rotation;

            if (boost)
            {
                // Velocity is cleared first so the launch does not add to the old speed. The
                // impulse is scaled by mass, so the speed change is the same for any car: 50
                // forward and 15 up with boost, 5 forward without.
                e.transform.parent.transform.parent.transform.rigidbody.velocity = Vector3.zero;
                e.transform.parent.transform.parent.transform.rigidbody.angularVelocity = Vector3.zero;
                e.transform.parent.transform.parent.transform.rigidbody.AddForce(teleportLocation.transform.forward * (50 * e.transform.parent.transform.parent.transform.rigidbody.mass), ForceMode.Impulse);
                e.transform.parent.transform.parent.transform.rigidbody.AddForce(teleportLocation.transform.up * (15 * e.transform.parent.transform.parent.transform.rigidbody.mass), ForceMode.Impulse);
            }
            else 
            {
                e.transform.parent.transform.parent.transform.rigidbody.velocity = Vector3.zero;
                e.transform.parent.transform.parent.transform.rigidbody.angularVelocity = Vector3.zero;
                e.transform.parent.transform.parent.transform.rigidbody.AddForce(teleportLocation.transform.forward * (5 * e.transform.parent.transform.parent.transform.rigidbody.mass), ForceMode.Impulse);
            
            }
            if (teleportLocation.GetComponent<AudioSource>())
                Invoke("playSound", 0.125f);

        }
        else
            DB.Log(DB.Welvavel, "teleport fail");
    }
}
