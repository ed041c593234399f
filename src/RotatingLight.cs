/*
 * Spins at 200 degrees per second about its local z axis, and disables itself at graphics level 0.
 */
using UnityEngine;

public class RotatingLight : MonoBehaviour
{
    void Start()
    {
        if (ControlScript.graphicsLevel == 0)
        {
            this.gameObject.SetActive(false);
        }

    }

    void Update()
    {
        transform.Rotate(Vector3.forward * 200f * Time.deltaTime);


    }
}
