/*
 * Loads settings and data files in Awake, calling Quit whenever a reader reports failure. Start
 * then fits the UI height to the screen and initialises save, world and data-file state before
 * switching to the "main" scene.
 */
using UnityEngine;

public class LoadingSceneController : MonoBehaviour {

	public UIRoot uiRoot;
	
	void Awake () {
		GlobalData.InitialSettings();
		Platform.PlatformInit();
		if (!AchievementFileReader.SetAchievementAttribute()) 
			Application.Quit();
		if (!MoneyFileReader.SetConsumableMoney())
			Application.Quit();
		if (!ItemFileReader.SetItemDrawing())
			Application.Quit();
		if (!GlobalStringManager.Initialize()) 
			Application.Quit();
	}

	void Start(){
		int baseWidth = 800;
		int baseHeight = 480;
		if (uiRoot != null) {
			float wFloat = System.Convert.ToSingle(baseWidth);
			float hFloat = System.Convert.ToSingle(baseHeight);
			// Wider screens keep the 480 base height, and taller ones scale it up.
			if (System.Convert.ToSingle(Screen.height) / Screen.width > hFloat / wFloat) {
				uiRoot.manualHeight = Mathf.RoundToInt(wFloat / Screen.width * Screen.height);
			} else {
				uiRoot.manualHeight = baseHeight;
			}
		}
		SaveHelper.Init();
		WorldInfoManager.Init();
		GlobalDataFile.Init();
		Application.LoadLevel("main");
	}
}
