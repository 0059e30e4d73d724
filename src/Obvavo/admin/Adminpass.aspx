<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adminpass" Title="修改密码" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script src="js/md5.min.js" type="text/javascript"></script>
    <script type="text/javascript">
        // 密码 6-12 个字符 (已转为 32 位 MD5 的也通过), 两次输入相同; 提交前转为 32 位 MD5
        function passlen(s, a) { a.IsValid = a.Value.length == 32 || (a.Value.length >= 6 && a.Value.length <= 12); }
        function passsame(s, a) { a.IsValid = $("#<%= adminpass_txt.ClientID %>").val() == $("#<%= adminpassI_txt.ClientID %>").val(); }
        function md5pass() {
            if (typeof (Page_ClientValidate) == "function" && !Page_ClientValidate()) return false;
            $("#<%= adminpass_txt.ClientID %>,#<%= adminpassI_txt.ClientID %>").each(function () { if (this.value.length != 32) this.value = md5(this.value); });
            return true;
        }
    </script>
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <table class="list">
        <tr><td>用户名</td><td><asp:TextBox ID="adminuser_txt" runat="server" ReadOnly="true" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="adminuser_txt" ErrorMessage="请输入用户名" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
        <tr><td>新密码</td><td><asp:TextBox ID="adminpass_txt" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adminpass_txt" ErrorMessage="请输入新密码" Display="Dynamic">*</asp:RequiredFieldValidator>
            <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="adminpass_txt" ClientValidationFunction="passlen" ErrorMessage="密码为6-12个字符" Display="Dynamic">*</asp:CustomValidator></td></tr>
        <tr><td>确认密码</td><td><asp:TextBox ID="adminpassI_txt" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="adminpassI_txt" ErrorMessage="请再次输入新密码" Display="Dynamic">*</asp:RequiredFieldValidator>
            <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="adminpassI_txt" ClientValidationFunction="passsame" ErrorMessage="两次输入的密码不一致" Display="Dynamic">*</asp:CustomValidator></td></tr>
        <tr><td></td><td><asp:HiddenField ID="id_txt" runat="server" /><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" OnClientClick="return md5pass();" /></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
