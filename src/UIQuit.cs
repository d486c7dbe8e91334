/*
 * Quit dialog whose layout depends on whether a full-screen ad is ready. If one is, it shows the
 * ad, anchors the title to the top edge and the buttons to the bottom edge, and uses the Normal
 * offsets. If not, both centre on the NoAd offsets. Hiding closes the full-screen ad, and
 * HandleQuitEvent saves data and notifies Platform before quitting.
 */
using UnityEngine;

public class UIQuit : NewUIBase {

    public UIWidget titleContainer;
    public UIWidget btContainer;

    public float titlePositionTopNormal;
    public float titlePositionTopNoAd;
    public float titlePositionBottomNormal;
    public float titlePositionBottomNoAd;

    public float btPositionTopNormal;
    public float btPositionTopNoAd;
    public float btPositionBottomNormal;
    public float btPositionBottomNoAd;

    public override void Show()
    {
        if (Platform.IsFullScreenReady())
        {
            Platform.ShowFullScreenExit();
            titleContainer.topAnchor.Set(1, titlePositionTopNormal);
            titleContainer.bottomAnchor.Set(1, titlePositionBottomNormal);
            btContainer.topAnchor.Set(0, btPositionTopNormal);
            btContainer.bottomAnchor.Set(0, btPositionBottomNormal);
        }
        else
        {
            titleContainer.topAnchor.Set(0.5f, titlePositionTopNoAd);
            titleContainer.bottomAnchor.Set(0.5f, titlePositionBottomNoAd);
            btContainer.topAnchor.Set(0.5f, btPositionTopNoAd);
            btContainer.bottomAnchor.Set(0.5f, btPositionBottomNoAd);
        }
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        Platform.CloseFullScreen();
    }

	public void HandleQuitEvent()
	{
        // Data is saved before Application.Quit ends the app.
        GlobalDataFile.SaveData();
        Platform.OnGameFinished();
		Application.Quit();
	}

}
