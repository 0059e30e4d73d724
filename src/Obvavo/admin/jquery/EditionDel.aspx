<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.EditionDel" %>
<form id="form1" runat="server"></form>
