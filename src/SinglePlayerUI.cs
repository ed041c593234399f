using UnityEngine;

public class SinglePlayerUI : MenuPanel
{
    // The SP car of the solo run whose map is loading; -1: none.
    int car = -1;

    // A solo run: the map loads, then the chosen SP car spawns on it, the solo HUD opens and the run starts.
    public void Play(int soloCar, MapSelection map, SoloGameMode mode)
    {
        car = soloCar;
        ControlScript.Instance.SetSoloVehicle(car);
        SinglePlayerManager.Instance.currentGameMode = mode;
        Application.LoadLevel(2 + (int)map);
    }

    void OnLevelWasLoaded(int level)
    {
        MapController map = FindObjectOfType<MapController>();
        if (car < 0 || !map)
            return;
        ControlScript control = ControlScript.Instance;
        string prefabName = control.GetSPVehicleName(car);
        control.newVehicle = (GameObject)Instantiate(System.Array.Find(control.SoloVehicles, v => v.name == prefabName));
        map.SinglePlayerSetup(control.newVehicle);
        car = -1;
        MainUIControler.Instance.SetSoloGameUI(SinglePlayerManager.Instance.currentGameMode);
        control.StartSoloMode();
    }
}
