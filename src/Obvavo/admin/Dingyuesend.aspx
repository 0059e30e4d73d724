<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.Dingyuesend" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>批量发送邮件</title>
    <link href="~/admin/css/admin.css" rel="stylesheet" type="text/css" />
</head>
<body>
<%-- 群发: 选一封未群发的邮件, 发给待发送 (新订阅) 或所有有效的订阅读者; 续发时从上次群发到的读者之后开始 --%>
<form id="form1" runat="server">
<div class="main" style="margin:0">
<h3><asp:Literal ID="Literal1" runat="server" /></h3>
<asp:DataGrid ID="DataGrid1" runat="server" CssClass="list" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" OnPageIndexChanged="haopage">
    <Columns>
        <asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="radio" name="mainbody" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateColumn>
        <asp:BoundColumn DataField="title" HeaderText="标题" />
        <asp:BoundColumn DataField="addtime" HeaderText="时间" />
    </Columns>
</asp:DataGrid>
<p>发给 <label><input type="radio" name="mailselect" value="0"<%= isall == 0 ? " checked" : "" %> />待发送的读者</label> <label><input type="radio" name="mailselect" value="1"<%= isall == 0 ? "" : " checked" %> />所有读者</label>
    <label><input type="checkbox" name="send" value="1" />续发 (从上次中断处开始)</label></p>
<p><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="smtpemail_txt" runat="server" /><asp:HiddenField ID="smtppass_txt" runat="server" /><asp:HiddenField ID="smtpserver_txt" runat="server" />
    <asp:Button ID="Add" runat="server" Text="开始发送" OnClick="Edit_Click" /></p>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</div>
</form>
</body>
</html>
