<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Pageclass" %>
<form id="form1" runat="server"></form>
