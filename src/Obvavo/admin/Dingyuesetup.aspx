<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Dingyuesetup" Title="发送邮箱设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function checkform() { return typeof Page_ClientValidate != "function" || Page_ClientValidate(); }
</script>
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Dingyueemail.aspx">写邮件</a></h3>
<table class="list">
    <tr><td>发件人名称</td><td><asp:TextBox ID="smtpchen_txt" runat="server" /></td></tr>
    <tr><td>邮箱</td><td><asp:TextBox ID="smtpemail_txt" runat="server" Columns="40" /></td></tr>
    <tr><td>密码</td><td><asp:TextBox ID="smtppass_txt" runat="server" /></td></tr>
    <tr><td>SMTP 服务器</td><td><asp:TextBox ID="smtpserver_txt" runat="server" Columns="40" /> (端口 587)</td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="保存并发送测试邮件" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
