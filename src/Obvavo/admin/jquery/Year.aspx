<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Year" %>
<form id="form1" runat="server"></form>
