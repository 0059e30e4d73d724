<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.Qiclass" %>
<form id="form1" runat="server"></form>
