/*
 * Steps the mount selection back for a Prev arrow and forward for any other arrow type when
 * clicked.
 */
using UnityEngine;

public class UIMountArrowButtonEvent : MonoBehaviour
{
    public NewUITabMount uiMount;

    public ArrowType type;

	// Use this for initialization
	void Start ()
	{
	    GetComponent<UIEventListener>().onClick = ButtonClick;
	}

    void ButtonClick(GameObject go)
    {
        if (type == ArrowType.Prev)
        {
            uiMount.SetSelectPrev();
        }
        else
        {
            uiMount.SetSelectNext();
        }
    }

    public enum ArrowType
    {
        Prev,
        Succ
    }
}
