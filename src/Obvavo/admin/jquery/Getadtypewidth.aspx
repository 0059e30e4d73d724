<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Getadtypewidth" %>
<form id="form1" runat="server"></form>
