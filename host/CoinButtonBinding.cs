// The scene's binding (NGUI's PropertyBinding in the editor) that shows GetMoreCoinsText.buttonText on its label.
using UnityEngine;

public class CoinButtonBinding : MonoBehaviour
{
    public GetMoreCoinsText source;

    void Update()
    {
        GetComponent<UILabel>().text = source.buttonText;
    }
}
