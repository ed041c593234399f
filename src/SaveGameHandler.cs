using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

// Holds the one SaveGame, kept as a file in Application.persistentDataPath.
public class SaveGameHandler
{
	public static readonly SaveGameHandler instance = new SaveGameHandler();

	public SaveGame data = new SaveGame();
	DataContractSerializer serializer = new DataContractSerializer(typeof(SaveGame));

	string FilePath { get { return Path.Combine(Application.persistentDataPath, "SaveGame.xml"); } }

	Car MainCar { get { return ControlScript.Instance.carData.GetCarFromEnum(ControlScript.Instance.MainVehicle()); } }

	// Reads the file again on every call; with no file a new save starts on the build's main car.
	public void LoadData()
	{
		if (File.Exists(FilePath))
		{
			using (FileStream file = File.OpenRead(FilePath))
				data = (SaveGame)serializer.ReadObject(file);
		}
		else
		{
			data = new SaveGame();
			data.playerLevel = 1;
			data._equippedCar = MainCar.GetOldID;
		}
		data._lastLoginDate = DateTime.Now.ToString();
	}

	// With refresh the open menu is refreshed too; callers that refresh it themselves pass false.
	public void SaveLocal(bool refresh = true)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream file = File.Create(FilePath))
			serializer.WriteObject(file, data);
		if (refresh)
			MainUIControler.Instance.Refresh();
	}

	public CarInfo GetCar()
	{
		return GetCar(ControlScript.Instance.carData.GetCurrentCar().GetSaveName);
	}

	public CarInfo GetCar(Vehicles vehicle)
	{
		return GetCar(ControlScript.Instance.carData.GetCarFromEnum(vehicle).GetSaveName);
	}

	// A car with no record gets one, with every pattern unbought; only the build's main car starts unlocked.
	public CarInfo GetCar(string saveName)
	{
		int index = data.CheckCarExists(saveName);
		if (index >= 0)
			return data._carData[index];

		CarInfo car = new CarInfo();
		car.name = saveName.Replace(" ", string.Empty);
		car.unlocked = car.name == MainCar.GetSaveName;
		car.paintBought = Array.ConvertAll(ControlScript.Instance.carData.GetAllPatterns(), p => new Owned { name = p });
		data.AddNewItem(car);
		return car;
	}

	public void SetCar(CarInfo car)
	{
		data.AddNewItem(car);
	}

	public int GetEquippedVehicle()
	{
		return data._equippedCar;
	}

	public void SetEquippedVehicle(int oldID)
	{
		data._equippedCar = oldID;
	}

	public void IncreaseCarUsage(string carName)
	{
		data.IncreaseCarUsage(carName);
	}

	public Owned GetPremiumItem(string name)
	{
		int index = data.CheckPremiumItemExists(name);
		return index < 0 ? new Owned() : data._premiumContent[index];
	}

	public void EditPremiumItem(string name, bool bought)
	{
		data.AddNewItem(new Owned { name = name, bought = bought });
	}

	public bool OwnPremiumSkins(string carName, string pattern)
	{
		return GetCar(carName).CheckOwnPaint(pattern);
	}

	public string GetPlayerName()
	{
		return data._playerName ?? string.Empty;
	}

	public void SetPlayerName(string name)
	{
		data._playerName = name;
		SaveLocal(false);
	}

	public int GetPlayerLevel()
	{
		return data.playerLevel;
	}

	public string GetLastLoginDate()
	{
		return data._lastLoginDate;
	}

	public int GetScore(string key)
	{
		return data._scoreData.GetScore(key);
	}

	public void IncrementScore(string key, int value, bool ascending = true, bool upload = true)
	{
		data._scoreData.IncrementScore(key, value, ascending, upload);
	}

	public void SetScore(string key, int value, bool ascending, bool upload = true)
	{
		int stored = data._scoreData.GetScore(key);
		if (!data._scoreData.CheckScoreExists(key) || (ascending ? value > stored : value < stored))
			data._scoreData.UpdateScore(key, value, upload);
	}

	// The level is a field of the save, read by LoadData; nothing in the game raises it.
	public void LoadBoostLevel()
	{
	}

	public int GetBoostLevel()
	{
		return data.extraBoostLevel;
	}
}
