/// <summary>
/// Holds one queued message's text and its showHint flag, as stored in UIMessage's queue.
/// </summary>
public class MessageUnion
{
	public MessageUnion(string message, bool showHint)
	{
		this.message = message;
		this.showHint = showHint;
	}

	public string message;

	public bool showHint;
}
