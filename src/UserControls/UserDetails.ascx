<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControls_UserDetails" %>
<table>
    <tr><td>User ID *</td><td><asp:TextBox ID="txtUserId" runat="server" AutoPostBack="true" OnTextChanged="txtUserId_TextChanged" /> <asp:Label ID="lblUserID" runat="server" /></td></tr>
    <tr><td>First Name *</td><td><asp:TextBox ID="txtFirstName" runat="server" /></td></tr>
    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" /></td></tr>
    <tr><td>Date of Birth (dd/mm/yyyy)</td><td><asp:TextBox ID="txtDob" runat="server" /></td></tr>
    <tr><td>Address</td><td><asp:TextBox ID="txtAddress1" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
    <tr><td></td><td><asp:TextBox ID="txtAddress2" runat="server" /></td></tr>
    <tr><td></td><td><asp:TextBox ID="txtAddress3" runat="server" /></td></tr>
    <tr><td>State</td><td><asp:DropDownList ID="ddlState" runat="server">
        <asp:ListItem>Select</asp:ListItem><asp:ListItem>Delhi</asp:ListItem><asp:ListItem>Karnataka</asp:ListItem><asp:ListItem>Maharashtra</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>City</td><td><asp:DropDownList ID="ddlCity" runat="server">
        <asp:ListItem>Select</asp:ListItem><asp:ListItem>Bengaluru</asp:ListItem><asp:ListItem>Mumbai</asp:ListItem><asp:ListItem>New Delhi</asp:ListItem>
    </asp:DropDownList></td></tr>
    <tr><td>Mobile No *</td><td><asp:TextBox ID="txtMobile" runat="server" AutoPostBack="true" OnTextChanged="txtMobile_TextChanged" /> <asp:Label ID="lblMobileNoAvail" runat="server" /></td></tr>
    <tr><td>E-mail *</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
</table>
