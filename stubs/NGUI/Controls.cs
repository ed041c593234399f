// Stands in for NGUI's controls: button colours, slider and text input.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color defaultColor = Color.white;
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);

    // Colours the button's widget for the state (no hover or pressed tint here).
    public void SetState(State state, bool instant)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = state == State.Disabled ? disabledColor : defaultColor;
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
