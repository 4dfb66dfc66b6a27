<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControls_PopupHeader" %>
<h2 id="hdrTitle" runat="server"><%= NewUserRegistration.TITLE_USERREGISTRATION %></h2>
