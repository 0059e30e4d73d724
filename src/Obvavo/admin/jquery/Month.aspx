<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Month" %>
<form id="form1" runat="server"></form>
