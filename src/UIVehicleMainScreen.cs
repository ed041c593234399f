using UnityEngine;

//The vehicle preview on the landing screen
public class UIVehicleMainScreen : UIVehicleicon
{
}
