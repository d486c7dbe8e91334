/*
 * Central message display. ShowMessage queues text, and after 5 seconds of scene time Update
 * places queued text in a free entry, raising the others by entryOffset. It also shows error
 * popups chosen by length and tutorial boxes chosen by size and position. Hint dots fly from a
 * point to hintDestination.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMessage : MonoBehaviour
{
	private void Awake()
	{
		for (int i = 0; i < this.messageEntryList.Length; i++)
		{
			this.messageEntryList[i].Hide();
		}
		this.messageQueue = new Queue<MessageUnion>();
		// The first entry acts as the newest one until a message is shown, so the list must not be
		// empty.
		this.bottomEntry = this.messageEntryList[0];
	}

	private void Update()
	{
		if (MonoInstance<TimeManager>.instance.sceneTime < 5f)
		{
			return;
		}
		// At most one message leaves the queue per frame, and only after the newest entry is free
		// or has finished appearing.
		if (this.messageQueue.Count > 0 && (this.bottomEntry.IsValid() || this.bottomEntry.IsShowedUp()))
		{
			UIMessageEntry uimessageEntry = null;
			for (int i = 0; i < this.messageEntryList.Length; i++)
			{
				if (this.messageEntryList[i].IsValid())
				{
					uimessageEntry = this.messageEntryList[i];
					break;
				}
			}
			if (uimessageEntry != null)
			{
				uimessageEntry.Show(this.messageQueue.Dequeue());
				for (int j = 0; j < this.messageEntryList.Length; j++)
				{
					if (this.messageEntryList[j] != uimessageEntry)
					{
						// Every other entry, shown or not, is raised to make room.
						this.messageEntryList[j].RiseUp(this.entryOffset);
					}
				}
				this.bottomEntry = uimessageEntry;
			}
		}
	}

	public void ShowMessage(string message, bool showHint = false)
	{
		this.messageQueue.Enqueue(new MessageUnion(message, showHint));
	}

	public void ShowErrorMessage(string message)
	{
		UIErrorMessage uierrorMessage = this.errorMessageEntry;
		// Texts over 24 characters use the big popup, and the other popup is hidden if showing, so
		// only one is visible.
		if (message.Length > 24)
		{
			uierrorMessage = this.bigErrorMessageEntry;
			if (!this.errorMessageEntry.IsValid())
			{
				this.errorMessageEntry.Hide();
			}
		}
		else if (!this.bigErrorMessageEntry.IsValid())
		{
			this.bigErrorMessageEntry.Hide();
		}
		uierrorMessage.Show(message);
	}

	public UITutorialMessageEntry ShowMessage(string message, UIMessage.MessageSize size, UIMessage.MessagePosition position)
	{
		// The enum value is the array index (Small 0, Medium 1, Large 2), so the arrays must
		// follow enum order.
		UITutorialMessageEntry uitutorialMessageEntry = this.tutorialMessageEntryList[(int)size];
		uitutorialMessageEntry.Show(message, this.messagePosition[(int)position]);
		return uitutorialMessageEntry;
	}

	public UITutorialMessageEntry ShowMessage(string message, string spriteName, UIMessage.MessagePosition position)
	{
		UITutorialMessageEntry uitutorialMessageEntry = this.tutorialMessageEntryWithPic;
		uitutorialMessageEntry.imgIcon.spriteName = spriteName;
		uitutorialMessageEntry.Show(message, this.messagePosition[(int)position]);
		return uitutorialMessageEntry;
	}

	public void ShowMessageHint(Vector3 startPos)
	{
		UIHintDot freeHintDot = this.GetFreeHintDot();
		if (freeHintDot == null)
		{
			return;
		}
		// Adds only the parent's local position to the destination's own; higher ancestors are not
		// included.
		Vector3 destination = this.hintDestination.parent.localPosition + this.hintDestination.localPosition;
		freeHintDot.StartBezier(startPos, destination);
	}

	private UIHintDot GetFreeHintDot()
	{
		// Returns the first idle dot; null when all are busy, in which case the hint is dropped.
		for (int i = 0; i < this.hintDotList.Length; i++)
		{
			if (!this.hintDotList[i].IsEnabled)
			{
				return this.hintDotList[i];
			}
		}
		return null;
	}

	private const int TIME_LIMIT = 5;

	public Vector3[] messagePosition;

	public UITutorialMessageEntry[] tutorialMessageEntryList;

	public UITutorialMessageEntry tutorialMessageEntryWithPic;

	public UIMessageEntry[] messageEntryList;

	public float entryOffset;

	public UIErrorMessage errorMessageEntry;

	public UIErrorMessage bigErrorMessageEntry;

	public UIHintDot[] hintDotList;

	public Transform hintDestination;

	private Queue<MessageUnion> messageQueue;

	private UIMessageEntry bottomEntry;

	public enum MessageSize
	{
		Small,
		Medium,
		Large
	}

	public enum MessagePosition
	{
		Center,
		Top,
		Right,
		Left,
		Bottom
	}
}
