<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Yearselect" %>
<asp:DropDownList ID="DropDownList1" runat="server" />年
