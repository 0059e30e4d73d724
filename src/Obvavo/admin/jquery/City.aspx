<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.City" %>
<form id="form1" runat="server"></form>
