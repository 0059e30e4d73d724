<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.cms.AddNewsGZ" %>
<%-- 文章推送到文档接口 (GZ): ?save=add/edit/del&newsid= , 显示接口的返回和返回链接 --%>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>同步新闻</title>
    <link href="../css/admin.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
    <div class="main"><asp:Literal ID="Literal1" runat="server" /></div>
    </form>
</body>
</html>
