<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Monthqi" %>
<form id="form1" runat="server"></form>
