using UnityEngine;

// A menu screen that shows and hides itself.
public class MenuPanel : MonoBehaviour
{
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
