<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.Update_55" %>
<html><head><title>数据库升级</title></head><body><form id="form1" runat="server">数据库已升级到 5.5 版!</form></body></html>
