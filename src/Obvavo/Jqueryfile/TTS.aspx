<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.Jqueryfile.TTS" %>
<form id="form1" runat="server"></form>
