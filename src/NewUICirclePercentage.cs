/*
 * Uses a row of sprites as a segmented progress display. SetPercentage colours the first n sprites
 * with finishColor and the rest with unfinishColor, while Show, Hide and Reset act on all of them.
 */
using UnityEngine;

public class NewUICirclePercentage : MonoBehaviour
{
	public UISprite[] percentageImg;

	public Color finishColor;

	public Color unfinishColor;

	public void Show()
	{
		for (int i = 0; i < percentageImg.Length; i++)
		{
			percentageImg[i].enabled = true;
		}
	}

	public void Hide()
	{
		for (int i = 0; i < percentageImg.Length; i++)
		{
			percentageImg[i].enabled = false;
		}
	}

	public void Reset()
	{
		for (int i = 0; i < percentageImg.Length; i++)
		{
			percentageImg[i].color = unfinishColor;
		}
	}

	public void SetPercentage(int percentage)
	{
		// A count above the number of sprites leaves the colours unchanged.
		if (percentage > percentageImg.Length)
		{
			return;
		}
		for (int i = 0; i < percentageImg.Length; i++)
		{
			if (i < percentage)
			{
				percentageImg[i].color = finishColor;
			}
			else
			{
				percentageImg[i].color = unfinishColor;
			}
		}
	}
}
