<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Tougaoedit" Title="投稿" %>
<%-- 查看投稿 (标为已阅), 修改, ?action=del 删除 --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <table class="list">
        <tr><td>标题</td><td><asp:TextBox ID="title_txt" runat="server" Width="400" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title_txt" ErrorMessage="请输入标题" Text="*" /></td></tr>
        <tr><td>联系人</td><td><asp:TextBox ID="contact_txt" runat="server" /></td></tr>
        <tr><td>内容</td><td><textarea id="content_txt" runat="server" rows="15" style="width:99%"></textarea></td></tr>
        <tr><td>稿件文件</td><td><asp:Literal ID="fordoc_show" runat="server" /> <asp:Literal ID="fordoc_down" runat="server" /></td></tr>
        <tr><td>电话</td><td><asp:TextBox ID="tel_txt" runat="server" /></td></tr>
        <tr><td>邮箱</td><td><asp:TextBox ID="email_txt" runat="server" /></td></tr>
        <tr><td>投稿时间</td><td><asp:Literal ID="addtime_txt" runat="server" /></td></tr>
    </table>
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="fordoc_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
    <script type="text/javascript">function checkform() { return typeof Page_ClientValidate != "function" || Page_ClientValidate(); }</script>
</asp:Content>
