using UnityEngine;

/// <summary>
/// One portal or dungeon of the portal window: its name on a button that selects it.
/// </summary>
public class UIPortalEntry : MonoBehaviour
{
    public UISprite imgBack;

    public UILabel txtName;

    public string normalSpriteName;

    public string selectSpriteName;

    public PortalInfo portalInfo;

    public void SetPortal(PortalInfo portalInfo)
    {
        this.portalInfo = portalInfo;
        this.txtName.text = portalInfo.name.ToString();
    }

    public void SetSelected(bool selected)
    {
        this.imgBack.spriteName = selected ? this.selectSpriteName : this.normalSpriteName;
    }

    public void SetDepthUp()
    {
        this.imgBack.depth += NewUIItemPackageEntry.DEPTH_UP;
        this.txtName.depth += NewUIItemPackageEntry.DEPTH_UP;
    }

    public void ResetDepth()
    {
        this.imgBack.depth -= NewUIItemPackageEntry.DEPTH_UP;
        this.txtName.depth -= NewUIItemPackageEntry.DEPTH_UP;
    }
}
