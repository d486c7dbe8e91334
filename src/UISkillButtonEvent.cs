/*
 * Skill button whose click hands the whole component to uiSkill.HandleSkillEvent, which reads its
 * magic type, route and index.
 */
using UnityEngine;

public class UISkillButtonEvent : MonoBehaviour
{

    public NewUITabSkill uiSkill;
    public MagicType magicType;
    public int routeIndex;
    public int index;

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    void ButtonClick(GameObject go)
    {
        uiSkill.HandleSkillEvent(this);
    }

    public enum MagicType
    {
        Combat,
        Passive
    }
}
