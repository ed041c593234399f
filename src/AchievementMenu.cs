using UnityEngine;

public class AchievementMenu : MonoBehaviour
{
    [SerializeField]
    private UILabel List;

    //Lists the saved achievements, unlocked or with their progress
    public void Open()
    {
        string text = string.Empty;
        foreach (Achievements achievement in SaveGameHandler.instance.data._achievementsData)
            text += achievement.name + (achievement.unlocked ? " - Unlocked" : " - " + achievement.progress) + "\n";
        List.text = text;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
