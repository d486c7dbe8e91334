using UnityEngine;

/// <summary>
/// The tab bar of the backpack: one tab page shows at a time and its button looks pressed.
/// </summary>
public class NewUITabHolder : MonoBehaviour
{
    public GameObject[] tabs;

    public TabButtonEntry[] tabButtons;

    public int currentSelect;

    public void SetSelect(int tabIndex)
    {
        this.currentSelect = tabIndex;
        for (int i = 0; i < this.tabs.Length; i++)
        {
            NGUITools.SetActive(this.tabs[i], i == tabIndex);
            if (i == tabIndex)
            {
                this.tabButtons[i].SetSelected();
            }
            else
            {
                this.tabButtons[i].SetUnselected();
            }
        }
    }
}
