/*
 * One button with two uses: dismounts the player while riding, otherwise summons through the tamed
 * entity manager.
 */
using UnityEngine;

public class UIPlayingDismountButtonEvent : MonoBehaviour {

    void Start()
    {
        GetComponent<UIEventListener>().onClick = ButtonClick;
    }

    private void ButtonClick(GameObject go)
    {
        if (World.instance.player.isRiding)
        {
            World.instance.player.Dismount();
        }
        else
        {
            World.instance.tamedEntityManager.Summon();

        }
    }
}
