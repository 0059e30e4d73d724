<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Cityidclass" %>
<form id="form1" runat="server"></form>
