/*
 * Keeps a round's settings, outcome flags and counters, unlocks named achievements once each and,
 * when a round ends, adds the counters and outcome flags to the saved score totals.
 */
using UnityEngine;

// Tracks what happens in a round and unlocks achievements by name.
public class AchievementTriggerManager : MonoBehaviour
{
    public static AchievementTriggerManager Instance;

    public ModeType CurrentMode;
    public MapSelection CurrentMap;
    public Vehicles CurrentVehicle;
    public PaintType Paint;
    public string CurrentColour;
    public bool GameWon, PodiumFinish, SurvivorWin, ClutchFlagFinish, ResultsScreen;
    public int PlayerCount;

    // Counted during a round; GameModeEnded adds them to the saved totals.
    public int goldCoinsCollected, silverCoinsCollected, bronzeCoinsCollected, ZombieTags, BonusCratesCollected;

    void Awake()
    {
        Instance = this;
    }

    public void HitTrigger(string name)
    {
        SaveGame save = SaveGameHandler.instance.data;
        // An already unlocked name stops here, so repeated calls neither save again nor pop up
        // twice.
        if (save.CheckOwnAchievement(name).unlocked)
            return;
        // The unlock is saved locally before it is reported to Google Play and queued as a popup.
        save.AddNewItem(new Achievements { name = name, unlocked = true, progress = 100 });
        SaveGameHandler.instance.SaveLocal(false);
        GooglePlayManager.GiveAchievement(name);
        AchievementPopupManager.Instance.Add(new Achievement { name = name });
    }

    // Called every step while its condition holds; HitTrigger unlocks only once.
    public void CheckTrigger(string name)
    {
        HitTrigger(name);
    }

    public void CollectedBonusCrate()
    {
        BonusCratesCollected++;
    }

    public void ResetTrackers()
    {
        // GameWon, PodiumFinish, SurvivorWin and the round settings keep their values.
        goldCoinsCollected = silverCoinsCollected = bronzeCoinsCollected = ZombieTags = BonusCratesCollected = 0;
        ClutchFlagFinish = false;
    }

    public void GameModeEnded()
    {
        // Each flag adds 1 when set and 0 otherwise; counters are not cleared here, so
        // ResetTrackers has to run before the next round or the same counts are added again.
        AddTotal("goldCoinsCollected", goldCoinsCollected);
        AddTotal("silverCoinsCollected", silverCoinsCollected);
        AddTotal("bronzeCoinsCollected", bronzeCoinsCollected);
        AddTotal("ZombieTags", ZombieTags);
        AddTotal("BonusCratesCollected", BonusCratesCollected);
        AddTotal("GameWon", GameWon ? 1 : 0);
        AddTotal("PodiumFinish", PodiumFinish ? 1 : 0);
        AddTotal("SurvivorWin", SurvivorWin ? 1 : 0);
        AddTotal("ClutchFlagFinish", ClutchFlagFinish ? 1 : 0);
        // One local save follows all nine increments.
        SaveGameHandler.instance.SaveLocal(false);
    }

    void AddTotal(string key, int value)
    {
        SaveGameHandler.instance.IncrementScore(key, value, true, false);
    }
}
