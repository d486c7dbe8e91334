using UnityEngine;

/// <summary>
/// One line of the pause screen's quest list: the mission's text, its progress and the button that
/// claims the reward once the mission is completed.
/// </summary>
public class UIQuestEntry : MonoBehaviour
{
    public UIPause uiPause;

    public UILabel txtDescription;

    public UILabel txtProgress;

    public UIButton btCheck;

    public Mission mission;

    public void Show(Mission mission)
    {
        this.mission = mission;
        txtDescription.text = mission.GetDescription();
        txtProgress.text = mission.IsCompleted ? GlobalStringManager.dict["quest_completed"] : mission.GetProgress();
        btCheck.isEnabled = mission.IsCompleted;
        NGUITools.SetActive(gameObject, true);
    }

    public void Hide()
    {
        mission = null;
        NGUITools.SetActive(gameObject, false);
    }
}
