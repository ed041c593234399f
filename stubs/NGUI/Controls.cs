// Stands in for NGUI's controls: button colours, slider and text input.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal }

    public Color defaultColor = Color.white;

    // Normal, the only state asked for, shows the default colour.
    public void SetState(State state, bool instant)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = defaultColor;
    }
}

public class UIButton : UIButtonColor
{
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}
