<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.MakePhoto" %>
<form id="form1" runat="server"></form>
