/*
 * Keeps the first Managers object across scenes and switches on its matchmaker; any later copy
 * deactivates and destroys itself.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
    

    static Managers Instance;

    [SerializeField]
    private RandomMatchmaker match;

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
            match.gameObject.SetActive(true);
        }
    }
}
