<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.Update_60" %>
<html><head><title>数据库升级</title></head><body><form id="form1" runat="server">数据库已升级到 6.0 版!</form></body></html>
