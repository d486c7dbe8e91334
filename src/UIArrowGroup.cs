/*
 * Animates a row of arrow sprites by stepping one highlight left or right each time a Regulator
 * built from shiftSpeed reports ready.
 */
using UnityEngine;

public class UIArrowGroup : MonoBehaviour
{
	public enum ArrowDirection
	{
		Left ,
		Right
	}
	public UISprite[] imgArrowGroup;
	
	public string highLightArrowSpriteName;
	public string normalArrowSpriteName;
	
	public ArrowDirection direction;
	
	public float shiftSpeed;
	private Regulator regulator;
	private int currentHighLightIndex = 0;
	
	private void Start ()
	{
		this.regulator = new Regulator(this.shiftSpeed);
	}
	
	public void Show ()
	{
		int i = 0;
		while (i < this.imgArrowGroup.Length)
		{
			this.imgArrowGroup[i].enabled = true;
			i++;
		}
	}
	
	public void Hide ()
	{
		int i = 0;
		while (i < this.imgArrowGroup.Length)
		{
			this.imgArrowGroup[i].enabled = false;
			i++;
		}
	}
	
	private void Update ()
	{
		if (this.regulator.IsReady(Time.deltaTime))
		{
			// Right steps the highlight forward and Left steps it back, with the index wrapping
			// within 0 to 3, so stepping right from 3 gives 0 and stepping left from 0 gives 3.
			this.currentHighLightIndex += ((this.direction != ArrowDirection.Left) ? 1 : -1);
			if (this.currentHighLightIndex < 0)
			{
				this.currentHighLightIndex = 3;
			}
			else if (this.currentHighLightIndex > 3)
			{
				this.currentHighLightIndex = 0;
			}
			int i = 0;
			while (i < this.imgArrowGroup.Length)
			{
				// All other sprites get the normal arrow name.
				this.imgArrowGroup[i].spriteName = ((i != this.currentHighLightIndex) ? this.normalArrowSpriteName : this.highLightArrowSpriteName);
				i++;
			}
		}
	}
}
