/*
 * Lists every saved achievement, one line each, then opens the panel.
 */
using UnityEngine;

public class AchievementMenu : MenuPanel
{
    [SerializeField]
    private UILabel List;

    public override void Open()
    {
        string text = string.Empty;
        foreach (Achievements achievement in SaveGameHandler.instance.data._achievementsData)
            text += achievement.name + (achievement.unlocked ? " - Unlocked" : " - " + achievement.progress) + "\n";
        List.text = text;
        base.Open();
    }
}
