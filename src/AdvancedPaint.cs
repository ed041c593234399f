using UnityEngine;

// The advanced colour picker: three sliders whose colour goes to the owner.
public class AdvancedPaint : MonoBehaviour
{
    [SerializeField]
    private UISlider Red;
    [SerializeField]
    private UISlider Green;
    [SerializeField]
    private UISlider Blue;

    private CustomiseMenuControler Owner;

    public void SetUp(Color colour, CustomiseMenuControler owner, bool active)
    {
        Owner = owner;
        Red.value = colour.r;
        Green.value = colour.g;
        Blue.value = colour.b;
        gameObject.SetActive(active);
    }

    //The sliders call this with false on change, the apply button with true
    public void UseColour(bool apply)
    {
        Owner.UseColour(new Color(Red.value, Green.value, Blue.value), apply);
    }
}
