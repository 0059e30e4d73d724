<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.Jqueryfile.SessionEmpty" %>
<form id="form1" runat="server"></form>
