using UnityEngine;

// The 3D preview of one vehicle in the menus. Body is the renderer that takes the paint.
public class UIVehicleicon : MonoBehaviour
{
    public Vehicles getthisVehicle;
    //False when the model shown is not getthisVehicle's own, so its saved paint is not applied
    public bool Valid = true;
    //Whether paints and patterns can be put on this vehicle
    public bool Custom = true;

    [SerializeField]
    private Renderer Body;

    private Material Basic;

    void Awake()
    {
        Basic = Body.material;
    }

    void Start()
    {
        if (Valid)
            setCar();
    }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        transform.SetParent(parent, worldPositionStays);
    }

    public void SetLayer(int layer)
    {
        foreach (Transform child in GetComponentsInChildren<Transform>())
            child.gameObject.layer = layer;
    }

    //Shows the saved paint: gold or silver, a pattern, a named colour or the custom colour
    public void setCar()
    {
        CarInfo info = SaveGameHandler.instance.GetCar(getthisVehicle);
        CarData data = ControlScript.Instance.carData;
        PatternData pattern = data.GetPatternbyName(info.PaintType == PaintType.basic ? info.currentColour : info.PaintType.ToString());
        if (pattern.pattern != null)
        {
            Preview(pattern);
            return;
        }
        Color colour = data.GetColour(info.currentColour);
        Paint(colour == Color.clear ? info.GetColour() : colour);
    }

    public void Preview(PatternData data)
    {
        Body.material = data.pattern;
    }

    public void Preview(ColourData data)
    {
        Paint(data.colour);
    }

    public ColourData NextBasic()
    {
        CarData data = ControlScript.Instance.carData;
        ColourData next = new ColourData();
        next.colour = data.GetNextColour(Basic.color);
        next.name = data.GetColourAsString(next.colour);
        Paint(next.colour);
        return next;
    }

    private void Paint(Color colour)
    {
        Basic.color = colour;
        Body.material = Basic;
    }
}
