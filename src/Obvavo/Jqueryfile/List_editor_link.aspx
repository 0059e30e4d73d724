<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.Jqueryfile.List_editor_link" %>
<form id="form1" runat="server"></form>
