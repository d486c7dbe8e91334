/// <summary>
/// The backpack window and its tabs.
/// </summary>
public class NewUIPackage : NewUIBase
{
	public NewUITabMount uiTabMount;
}
