<%@ Page Language="C#" AutoEventWireup="true" Inherits="NewUserRegistration" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/UserControls/PopupHeader.ascx" %>
<%@ Register TagPrefix="uc" TagName="UserDetails" Src="~/UserControls/UserDetails.ascx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>New User Registration</title>
    <meta id="RegeneratePeriod" runat="server" name="RegeneratePeriod" content="" />
</head>
<body>
<form id="frmNewUserRegistration" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <input type="hidden" id="hidUserIDAvail" runat="server" />
    <input type="hidden" id="hidMobileNoAvail" runat="server" />
    <uc:PopupHeader ID="PopupHeader1" runat="server" />

    <div id="divSuccessMsg" runat="server" visible="false">
        <table>
            <tr><td id="Vts_Tnx" runat="server"></td></tr>
            <tr><td><asp:Label ID="lblLogonMsg" runat="server" /></td></tr>
            <tr><td><asp:Button ID="Vts_Login_btn" runat="server" Text="Login" CausesValidation="false" OnClick="btnLoginVts_Click" /></td></tr>
            <tr><th id="Th2" runat="server"><div id="VtpSucess_header" runat="server"></div><div id="VtpSucess_msg" runat="server"></div></th></tr>
        </table>
    </div>

    <div id="divActivated" runat="server" visible="false">
        <asp:Label ID="lblActivationMessage" runat="server" />
        <asp:HyperLink ID="hlkLogin" runat="server" Text="Login" Visible="false" />
    </div>

    <div id="divOTP" runat="server" visible="false">
        <table>
            <tr><td id="Vts_header2" runat="server"></td></tr>
            <tr><td><asp:Label ID="lblOTPHeaderMessage" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="lblEnterOTP" runat="server" /> <asp:TextBox ID="txtOPT" runat="server" autocomplete="off" /></td></tr>
            <tr><td>
                <asp:Button ID="btnBack" runat="server" Text="Back" CausesValidation="false" OnClick="btnBack_Click" />
                <asp:Button ID="btnRegister" runat="server" Text="Register" CausesValidation="false" OnClick="btnRegister_Click" />
            </td></tr>
            <tr><td><asp:Label ID="lblOTPMessage" runat="server" ForeColor="#c60303" /></td></tr>
            <tr><th id="Th1" runat="server"><div id="Otp_header" runat="server"></div><div id="Otp_msg" runat="server"></div></th></tr>
        </table>
    </div>

    <div id="divLoginRegistration" runat="server">
        <table>
            <tr><td id="Vts_header1" runat="server"></td></tr>
            <tr><td>
                <asp:ValidationSummary ID="LoginUserValidationSummary" runat="server" />
                <asp:Label ID="lblErrorMsg" runat="server" ForeColor="#c60303" />
            </td></tr>
            <tr><td><uc:UserDetails ID="ucUserRegister" runat="server" /></td></tr>
            <tr><td>Password * <input type="password" id="txtRegPassword" runat="server" />
                <asp:Image ID="imgHelp" runat="server" ImageUrl="~/Images/help.png" AlternateText="Password policy" onclick="var d = document.getElementById('dialogform'); d.style.display = d.style.display == 'none' ? '' : 'none';" /></td></tr>
            <tr><td>Confirm Password * <input type="password" id="txtConfirmPwd" runat="server" /></td></tr>
            <tr><td>
                <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                    <ContentTemplate>
                        <div id="captcha" runat="server">
                            <img src="<%= strJpegImagePath %>" alt="captcha" />
                            <asp:ImageButton ID="imgbtn_RefreshCaptcha" runat="server" ImageUrl="~/Images/refresh.png" AlternateText="Refresh" CausesValidation="false" OnClick="imgbtn_RefreshCaptcha_Click" />
                        </div>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </td></tr>
            <tr><td><asp:Literal ID="Literal1" runat="server" Text="Enter the code shown *" /> <asp:TextBox ID="txtCode" runat="server" autocomplete="off" /> <asp:Label ID="lblCaptchaError" runat="server" ForeColor="#c60303" /></td></tr>
            <tr><td><asp:Literal ID="FTWebLiteral9" runat="server" Text="I agree to the" /> <asp:CheckBox ID="cbAgree" runat="server" /> <a href="<%= strTnC %>" target="_blank">terms and conditions</a></td></tr>
            <tr><td>
                <asp:Button ID="btnSubmit" runat="server" />
                <asp:Button ID="Reset1" runat="server" Text="Reset" CausesValidation="false" OnClick="btnclear_Click" />
            </td></tr>
            <tr><td id="VTS_Declaration" runat="server"><div id="Disclaimer_Hd" runat="server"></div><div id="Disclaimer_msg" runat="server"></div></td></tr>
        </table>
        <asp:RequiredFieldValidator ID="rfvRegPwd" runat="server" ControlToValidate="txtRegPassword" ErrorMessage="Enter the password" Display="None" />
        <asp:RegularExpressionValidator ID="revPassword" runat="server" ControlToValidate="txtRegPassword" ErrorMessage="The password does not follow the password policy" Display="None" />
        <asp:RequiredFieldValidator ID="rfvCnfrmPwd" runat="server" ControlToValidate="txtConfirmPwd" ErrorMessage="Confirm the password" Display="None" />
        <asp:RegularExpressionValidator ID="revConfPwd" runat="server" ControlToValidate="txtConfirmPwd" ErrorMessage="The confirmed password does not follow the password policy" Display="None" />
        <asp:CompareValidator ID="CompareNewConfirmPassword" runat="server" ControlToValidate="txtConfirmPwd" ControlToCompare="txtRegPassword" ErrorMessage="The passwords do not match" Display="None" />
        <asp:RequiredFieldValidator ID="rfvCaptcha" runat="server" ControlToValidate="txtCode" ErrorMessage="Enter the code shown" Display="None" />
    </div>

    <div id="dialogform" runat="server" style="display: none"></div>
</form>
</body>
</html>
