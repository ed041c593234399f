/*
 * Keeps the first instance alive across scene loads; any later copy deactivates and immediately
 * destroys its own GameObject.
 */
using UnityEngine;

public class AddInstance : MonoBehaviour 
{

    static AddInstance Instance;

    void Awake()
    {
        if (Instance)
        {
            gameObject.SetActive(false);
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            Instance = this;
        }
    }
}
