/// <summary>
/// The portal window: lists the portals of the PortalController it is given, or the dungeons.
/// </summary>
public class UIPortal : NewUIBase
{
	public PortalController portalController;

	public PortalType currentTab;

	public void Initialize(PortalController portalController)
	{
		this.portalController = portalController;
	}

	public void SwitchTab(PortalType type)
	{
		this.currentTab = type;
	}
}
