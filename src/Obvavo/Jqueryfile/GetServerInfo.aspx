<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.Jqueryfile.GetServerInfo" %>
<form id="form1" runat="server"></form>
