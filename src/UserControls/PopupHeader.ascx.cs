using System;
using System.Web.UI.HtmlControls;
using FT.GenericBL;

/// <summary>
/// Title bar of the portal's popup pages
/// </summary>
public class UserControls_PopupHeader : System.Web.UI.UserControl
{
    protected HtmlGenericControl hdrTitle;

    /// <summary>
    /// Hides the title when the VTS headers are on, as the page then shows its own
    /// </summary>
    public void CheckVTSDetails()
    {
        hdrTitle.Visible = ConfigManager.VTS_FillDetail_Header.Split('|')[0] != "ON";
    }
}
