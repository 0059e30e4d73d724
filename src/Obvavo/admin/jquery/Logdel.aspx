<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Logdel" %>
<form id="form1" runat="server"></form>
