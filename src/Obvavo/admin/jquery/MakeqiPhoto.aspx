<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.MakeqiPhoto" %>
<form id="form1" runat="server"></form>
