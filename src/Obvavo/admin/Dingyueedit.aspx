<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Dingyueedit" Title="订阅修改" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function checkform() { return typeof Page_ClientValidate != "function" || Page_ClientValidate(); }
</script>
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Dingyuemanage.aspx">订阅读者</a></h3>
<table class="list">
    <tr><td>邮箱</td><td><asp:TextBox ID="email_txt" runat="server" Columns="40" /></td></tr>
    <tr><td>状态</td><td><asp:CheckBox ID="isding_txt" runat="server" Text="订阅" /> <asp:CheckBox ID="isvalid_txt" runat="server" Text="有效" /> <asp:CheckBox ID="isdui_txt" runat="server" Text="待发送" /> <asp:CheckBox ID="issend_txt" runat="server" Text="已发送" /></td></tr>
    <tr><td>订阅时间</td><td><asp:Literal ID="addtime_txt" runat="server" /></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
