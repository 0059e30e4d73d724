<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.FileBrowse" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择文件</title><link href="css/admin.css" rel="stylesheet" type="text/css" /><style>.th{background:#f0f3f7;font-weight:bold}</style></head>
<body style="padding:10px">
<%-- 上传目录的文件浏览: 打开目录, 选择后写入打开本窗口的页面中 id 为 ?n 的输入框 --%>
<form id="form1" runat="server">
<p>当前目录: <asp:Label ID="Label2" runat="server" /> <% if (Curpath.TrimEnd('/') != Imgroot) { %><a href="FileBrowse.aspx?fpath=<%= Server.UrlEncode(Curpath) %>&amp;n=<%= Server.UrlEncode(Inputname) %>&amp;r=1">上一级</a><% } %></p>
<asp:Table ID="Table1" runat="server" CssClass="list" />
</form>
</body>
</html>
