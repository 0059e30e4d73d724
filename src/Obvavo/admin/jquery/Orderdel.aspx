<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Orderdel" %>
<form id="form1" runat="server"></form>
