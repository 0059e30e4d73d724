<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.MakePagemap" %>
<form id="form1" runat="server"></form>
