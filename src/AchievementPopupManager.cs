using UnityEngine;
using System.Collections.Generic;

// Achievements unlocked in a room wait until the results close; elsewhere they pop up at once.
public class AchievementPopupManager : MonoBehaviour
{
    public static AchievementPopupManager Instance;

    List<Achievement> unlocked = new List<Achievement>();

    void Awake()
    {
        Instance = this;
    }

    public void Add(Achievement achievement)
    {
        if (PhotonNetwork.inRoom)
            unlocked.Add(achievement);
        else
            MainUIControler.Instance.QueueNewAchievement(achievement);
    }

    public void PlayPopup()
    {
        foreach (Achievement achievement in unlocked)
            MainUIControler.Instance.QueueNewAchievement(achievement);
        unlocked.Clear();
    }
}
