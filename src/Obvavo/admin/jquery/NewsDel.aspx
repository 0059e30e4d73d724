<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.NewsDel" %>
<form id="form1" runat="server"></form>
