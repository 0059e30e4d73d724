<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.Update_Olddata" %>
<html><head><title>数据更新</title></head><body><form id="form1" runat="server"></form></body></html>
