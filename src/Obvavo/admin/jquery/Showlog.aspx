<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Showlog" %>
<form id="form1" runat="server"></form>
