/*
 * On click, asks the pause screen of the linked quest entry to finish that entry's mission.
 */
using UnityEngine;

public class UIQuestCheckButtonEvent : MonoBehaviour {

    public UIQuestEntry uiQuestEntry;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiQuestEntry.uiPause.FinishMission(uiQuestEntry);
    }
}
