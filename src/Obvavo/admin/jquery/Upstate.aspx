<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Upstate" %>
<form id="form1" runat="server"></form>
