using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using FT.GenericBL;

/// <summary>
/// The new user's details, with live availability of the user ID and the mobile number
/// </summary>
public class UserControls_UserDetails : System.Web.UI.UserControl
{
    protected TextBox txtUserId;
    protected Label lblUserID;
    protected TextBox txtFirstName;
    protected TextBox txtLastName;
    protected TextBox txtDob;
    protected TextBox txtAddress1;
    protected TextBox txtAddress2;
    protected TextBox txtAddress3;
    protected DropDownList ddlState;
    protected DropDownList ddlCity;
    protected TextBox txtMobile;
    protected Label lblMobileNoAvail;
    protected TextBox txtEmail;

    public string getDob()
    {
        return txtDob.Text.Trim();
    }

    public void clearDob()
    {
        txtDob.Text = "";
    }

    protected void txtUserId_TextChanged(object sender, EventArgs e)
    {
        GenericResponse response = FT.UserBL.User.CheckNewUserRegsIdAvailability(txtUserId.Text.Trim().ToUpper());
        ShowAvailability(lblUserID, "hidUserIDAvail", response.ResponseStatus ? "WAVTS1" : "WAVTS2");
    }

    protected void txtMobile_TextChanged(object sender, EventArgs e)
    {
        GenericResponse response = FT.UserBL.User.CheckNewUserMobileNoAvailability(GenericMethods.Compress(txtMobile.Text.Trim()));
        ShowAvailability(lblMobileNoAvail, "hidMobileNoAvail", response.ResponseStatus ? "WAVTS4" : "WAVTS5");
    }

    /// <summary>
    /// Puts the message into the label and into the page's hidden field, from which the page restores the label
    /// </summary>
    private void ShowAvailability(Label label, string hiddenFieldId, string msgCode)
    {
        label.Text = MsgManager.GetMsgCodeValue(msgCode);
        label.Style.Add("color", msgCode == "WAVTS1" || msgCode == "WAVTS4" ? "#064aae" : "#c60303");
        ((HtmlInputHidden)Page.FindControl(hiddenFieldId)).Value = label.Text;
    }
}
