<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.editors.uploadinc.Uponepic" %>
<form id="form1" runat="server"></form>
