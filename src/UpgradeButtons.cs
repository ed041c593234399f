using UnityEngine;

// Shows one of the car's stats (1 to 6): Stat names the CarInfo field (topSpeed, acceleration,
// brakes or handling).
public class UpgradeButtons : MonoBehaviour
{
    [SerializeField]
    private string Stat;
    [SerializeField]
    private UILabel Level;

    public void SetUp(CarInfo info)
    {
        int level = info.topSpeed;
        if (Stat == "acceleration")
            level = info.acceleration;
        else if (Stat == "brakes")
            level = info.brakes;
        else if (Stat == "handling")
            level = info.handling;
        Level.text = level + "/6";
    }
}
