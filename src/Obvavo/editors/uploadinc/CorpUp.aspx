<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.uploadinc.CorpUp" %>
<form id="form1" runat="server"></form>
