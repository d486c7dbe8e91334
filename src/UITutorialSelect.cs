using System.Collections.Generic;

/// <summary>
/// The tutorial chooser: a scrolling list whose first entry is the basic tutorial.
/// </summary>
public class UITutorialSelect : NewUIBase
{
    public UIScrollView tutorialListView;

    public List<UIButton> uiTutorialEntrys = new List<UIButton>();
}
