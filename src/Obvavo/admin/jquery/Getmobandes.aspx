<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Getmobandes" %>
<form id="form1" runat="server"></form>
