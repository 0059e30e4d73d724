<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Plupdate" %>
<form id="form1" runat="server"></form>
