<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.jquery.CorpDelpic" %>
<form id="form1" runat="server"></form>
