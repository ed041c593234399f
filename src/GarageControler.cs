/*
 * Runs the garage screen and hands over to the customisation screen. OpenGarage closes customise,
 * moves the main vehicle to the first grid slot, shows the panel and builds one GarageIconScript
 * per car in a coroutine, only when the icon list is empty; CloseGarage destroys them again.
 * Vehicle previews are spawned from the icons prefab array by vehicle type, and grid order comes
 * from naming each icon with its zero-padded index in OrderOfCars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageControler : MonoBehaviour {

    [SerializeField]
    private UIPanel GaragePanel;
    [SerializeField]
    private CustomiseMenuControler CustomisePanel;
    [SerializeField]
    private List<GarageIconScript> GarageIcons;
    [SerializeField]
    private UIVehicleicon[] icons;
    [SerializeField]
    private GarageIconScript IconPrefab;
    [SerializeField]
    private UIGrid Grid;
    [SerializeField]
    private UIScrollView View;


    [SerializeField]
    private Transform[] Camerapos;

    [HideInInspector]
    [SerializeField]
    Vehicles[] OrderOfCars = new Vehicles[System.Enum.GetNames(typeof(Vehicles)).Length];

	public void OpenGarage()
	{
		CloseCustomise();
		swichFirstPositions();
		GaragePanel.gameObject.SetActive(true);
		StartCoroutine(SetUpGarage());
	}
	public void OpenCustomise()
	{
		CloseGarage();
		if (CustomisePanel.currentCar == null)
		{
			CustomisePanel.currentCar = getIcon(SaveGameHandler.instance.GetEquippedVehicle(), null);
		}
		CustomisePanel.OpenCustom();
	}


    /// <summary>
    /// Builds icons only when none exist. A PumpkinKart with purchase type None is skipped unless
    /// unlocked. Both branches then force a vertical layout with two per line.
    /// </summary>
    public IEnumerator SetUpGarage() {

        yield return new WaitForEndOfFrame();
		MainUIControler.Instance.Set3DCameraView(Camerapos[0],Camerapos[1],Camerapos[2]);

        if (GarageIcons.Count == 0) // only inroduce them once.
        {
            View.ResetPosition();
            CarData Data = ControlScript.Instance.carData;
            View.ResetPosition();
            for (int i = 0; i < Data.NumberOfCars; i++) {
                Car tempcar = Data.GetCarFromIterator(i);
                CarInfo tempInfo = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);

                if (tempcar.GetPurchaseType == TransactionType.None && tempcar.GetVehicleType == Vehicles.PumpkinKart)
                {
					if (!tempInfo.unlocked)
					{ 
						continue;
					}
				}
                GarageIconScript tempicon = Instantiate(IconPrefab)as GarageIconScript;
                UIVehicleicon tempVicon = getIcon(tempcar.GetVehicleType);
				bool equip = tempcar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();

				tempicon.SetUp(tempInfo, tempcar, tempVicon, equip, View);
                tempicon.transform.parent = Grid.transform;
                tempicon.transform.localScale = new Vector3(1, 1, 1);
                GarageIcons.Add(tempicon);
                Grid.Reposition();
				View.ResetPosition();
                // Names are the slot formatted as three digits, so slot 3 becomes 003 and vehicles
                // missing from OrderOfCars get 999, keeping name order equal to slot order.
                tempicon.name = (getGridposition(tempcar.GetVehicleType)).ToString("000");
            }
        }
        else {
            yield return new WaitForEndOfFrame();
        }
        Grid.arrangement = UIGrid.Arrangement.Vertical;
        Grid.maxPerLine = 2;
        Grid.Reposition();
        View.ResetPosition();
        View.RestrictWithinBounds(true);
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Destroys every icon and starts a fresh list, so the next SetUpGarage rebuilds them all.
    /// </summary>
    public IEnumerator ClearGarage() {
        MainUIControler.Instance.Clear3dCamera();
        if (GarageIcons.Count > 0) {
            for (int i = 0; i < GarageIcons.Count; i++) {
                Destroy(GarageIcons[i].gameObject);
            }
            GarageIcons = null;
            GarageIcons = new List<GarageIconScript>();
        }
        Grid.Reposition();
        View.ResetPosition();

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Icons are refreshed one frame later; Refresh checks the count again because the list may
    /// have been cleared meanwhile.
    /// </summary>
    public void StartRefresh() {
        if (GarageIcons.Count > 0) {
            StartCoroutine(Refresh());
        }
    }

    IEnumerator Refresh() {
        yield return new WaitForEndOfFrame();
        if (GarageIcons.Count > 0) {
            CarData Data = ControlScript.Instance.carData;
            for (int i = 0; i < GarageIcons.Count; i++) {
                Car tempcar = Data.GetCarFromEnum(GarageIcons[i].CurrnetVehicleType);
                CarInfo tempInfo = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);
				bool equip = tempcar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();

				GarageIcons[i].Refresh(tempInfo, tempcar, equip);
            }
        }
    }

	public UIVehicleicon getIcon(Vehicles VehicletoGet, Transform trans = null,bool worldPositionStays = true)
	{
		return SpawIcon(VehicletoGet, trans, worldPositionStays);
	}
	/// <summary>
	/// Maps a saved vehicle ID to its enum value through the car data before spawning.
	/// </summary>
	public UIVehicleicon getIcon(int VehicletoGet, Transform trans = null, bool worldPositionStays = true)
	{
		Vehicles tempEnum = ControlScript.Instance.carData.GetCarFromID(VehicletoGet).GetVehicleType;
		return SpawIcon(tempEnum, trans, worldPositionStays);
	}

	/// <summary>
	/// Instantiates the first prefab whose vehicle matches; with no match, a copy of icons[0] is
	/// returned marked not Valid. Reparenting only happens when a transform is passed. icons must
	/// hold at least one entry.
	/// </summary>
	private UIVehicleicon SpawIcon(Vehicles VehicletoGet, Transform trans = null, bool worldPositionStays = true)
	{
		foreach (UIVehicleicon temp in icons)
		{
			if (temp.getthisVehicle == VehicletoGet)
			{
				UIVehicleicon holder = Instantiate(temp) as UIVehicleicon;
				if (trans != null)
				{
					holder.SetParent(trans,worldPositionStays);
				}
				return holder;
			}
		}
		UIVehicleicon tempicon = Instantiate(icons[0]) as UIVehicleicon;
		tempicon.Valid = false;
		if (trans != null)
		{
			tempicon.SetParent(trans, worldPositionStays);
		}
		return tempicon;

	}

	#region Closers
	public void CloseAll(){
		CloseGarage();
		CloseCustomise();
		
	}
	public void CloseGarage() {
		if (GarageIcons.Count != 0) {
			StartCoroutine(ClearGarage());
		}
		GaragePanel.gameObject.SetActive(false);
	}
	public void CloseCustomise() {


		CustomisePanel.CloseCustom();
	}
	#endregion

	/// <summary>
	/// Returns the vehicle's index in OrderOfCars, or 999 when it is not listed.
	/// </summary>
	private int getGridposition(Vehicles vehicle) {
		for (int i = 0; i < OrderOfCars.Length; i++) {
			if (OrderOfCars[i] == vehicle) {
				return i;
			}
		}
		return 999;
	}

	/// <summary>
	/// Swaps the main vehicle into slot 0 and puts RWDCar where it was: [RWDCar, A, B] with main B
	/// becomes [B, A, RWDCar]. Calling it again finds B at slot 0, writes RWDCar then B there, and
	/// leaves the order unchanged, so it is repeated on every OpenGarage without effect.
	/// </summary>
	public void swichFirstPositions() {
		
		Vehicles main = ControlScript.Instance.MainVehicle();
		if (main == Vehicles.RWDCar) {
			return;
		}
		
		for (int i = 0; i < OrderOfCars.Length; i++) {
			
			if (OrderOfCars[i] == main) {
				OrderOfCars[i] = Vehicles.RWDCar;
				OrderOfCars[0] = main;
			}
		}
	}

	public void RefreshCustom()
	{
		CustomisePanel.Refresh();
	}
}
