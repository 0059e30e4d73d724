<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Showfapiao" %>
<form id="form1" runat="server"></form>
