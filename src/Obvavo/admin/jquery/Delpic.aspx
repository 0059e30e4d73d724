<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Delpic" %>
<form id="form1" runat="server"></form>
