<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.news.Eachqiselect" %>
<asp:DropDownList ID="DropDownList1" runat="server" />
