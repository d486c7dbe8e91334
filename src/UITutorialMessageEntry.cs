using UnityEngine;

/// <summary>
/// A tutorial message box, shown at a position given by UIMessage.
/// </summary>
public class UITutorialMessageEntry : MonoBehaviour
{
	public UILabel description;

	/// <summary>
	/// The picture of the box that has one.
	/// </summary>
	public UISprite imgIcon;

	public void Show(string message, Vector3 position)
	{
		if (this.description != null)
		{
			this.description.text = message;
		}
		base.transform.localPosition = position;
		NGUITools.SetActive(base.gameObject, true);
	}

	/// <summary>
	/// The tutorial step is done with the box.
	/// </summary>
	public void ShowOver()
	{
		NGUITools.SetActive(base.gameObject, false);
	}
}
