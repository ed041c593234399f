/*
 * Flattens a grass patch in two steps. A trigger entry squashes it to half height. The following
 * exit flattens it to 0.2 and turns off this script and its collider, so this happens once.
 */
using UnityEngine;

public class GrassSquish : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        if (!gameObject.GetComponent<BoxCollider>().enabled)
        {
            transform.localScale = new Vector3(1, 0.2f, 1);
            gameObject.GetComponent<GrassSquish>().enabled = false;
        }
    }

    private void OnTriggerEnter()
    {
        if (transform.localScale.y == 1)
            transform.localScale = new Vector3(1, 0.5f, 1);
    }

    private void OnTriggerExit()
    {
        if (transform.localScale.y == .5f)
        {
            transform.localScale = new Vector3(1, 0.2f, 1);
            gameObject.GetComponent<GrassSquish>().enabled = false;
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
