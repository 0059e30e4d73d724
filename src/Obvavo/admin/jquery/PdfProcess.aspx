<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.PdfProcess" %>
<form id="form1" runat="server"></form>
