using UnityEngine;

// Experience and level: a level takes 100 XP per level reached (level 3 needs 300 to pass).
public class PlayerLevel : MonoBehaviour
{
    public static PlayerLevel Instance;

    // The popup that asks a player who levelled up whether they enjoy the game.
    [SerializeField]
    Notification note;

    void Awake()
    {
        Instance = this;
    }

    public void GiveEXP(int amount)
    {
        SaveGame save = SaveGameHandler.instance.data;
        int level = save.playerLevel;
        save.playerXP += amount;
        while (save.playerXP >= save.playerLevel * 100)
        {
            save.playerXP -= save.playerLevel * 100;
            save.playerLevel++;
        }
        SaveGameHandler.instance.SaveLocal(false);
        RefreshMenu();

        // RateUsReminder 3 means the player asked never to be asked again.
        if (save.playerLevel > level && PlayerPrefs.GetInt("RateUsReminder") != 3)
            note.OpenEnjoyingScreen(ControlScript.Instance.IsPremium, ControlScript.Instance.amazonVersion);
    }

    public void RefreshMenu()
    {
        SaveGame save = SaveGameHandler.instance.data;
        MainUIControler.Instance.SetLevelDisplay(SaveGameHandler.instance.GetPlayerName(), save.playerLevel, (float)save.playerXP / (save.playerLevel * 100));
        CustomPropertiesHelper.instance.playerLevel = save.playerLevel;
    }
}
