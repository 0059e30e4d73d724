<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Class" %>
<form id="form1" runat="server"></form>
