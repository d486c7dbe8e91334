/*
 * Sizes the UI to the screen, then either loads the "game" scene asynchronously with a tip and a
 * progress bar, or switches to "main"; both paths clear the first-open flag. Update reads the load
 * operation that the coroutine stores.
 */
using UnityEngine;
using System.Collections;

public class InterludeController : MonoBehaviour {
	public UIRoot uiRoot;
	public UISlider progressBar;
	public UILabel txtTips;

	private AsyncOperation async;
	void Start(){
		if (uiRoot != null) {
			float wFloat = System.Convert.ToSingle(800);
			float hFloat = System.Convert.ToSingle(480);
			if (System.Convert.ToSingle(Screen.height) / Screen.width > hFloat / wFloat) {
				// A screen taller than 800:480 scales the height. For example, at 800x600 the
				// ratio 0.75 exceeds 0.6, so the height is 800/800*600 = 600.
				uiRoot.manualHeight = Mathf.RoundToInt(wFloat / Screen.width * Screen.height);
			} else {
				uiRoot.manualHeight = 480;
			}
		}
		if (GlobalData.interludeType == InterludeType.loadingGame){
			NGUITools.SetActive(progressBar.gameObject, true);
			txtTips.text = GlobalStringManager.tips.Next;
			StartCoroutine(LoadGameScene());
		}else{
			Application.LoadLevel("main");
		}
		GlobalData.firstOpenGame = false;
		PlayerPrefs.SetInt("FirstOpen", 0);
	}
	
	void Update () {
		if(async != null){
			progressBar.value = async.progress*0.2f;
		}
	}
	IEnumerator LoadGameScene(){
		async = Application.LoadLevelAsync("game");
		yield return async;
	}
}
