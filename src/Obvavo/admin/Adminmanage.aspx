<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adminmanage" Title="管理员管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script src="js/md5.min.js" type="text/javascript"></script>
    <script type="text/javascript">
        // 密码 6-12 个字符 (已转为 32 位 MD5 的也通过), 两次输入相同; 提交前转为 32 位 MD5
        function passlen(s, a) { a.IsValid = a.Value.length == 32 || (a.Value.length >= 6 && a.Value.length <= 12); }
        function passsame(s, a) { a.IsValid = $("#<%= adminpass_txt.ClientID %>").val() == $("#<%= adminpassI_txt.ClientID %>").val(); }
        function md5pass() {
            if (typeof (Page_ClientValidate) == "function" && !Page_ClientValidate()) return false;
            $("#<%= adminpass_txt.ClientID %>,#<%= adminpassI_txt.ClientID %>").each(function () { if (this.value != "" && this.value.length != 32) this.value = md5(this.value); });
            return true;
        }
    </script>
    <h3>管理员管理</h3>
    <asp:GridView ID="GridView1" runat="server" CssClass="list" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="ID" />
            <asp:BoundField DataField="adminuser" HeaderText="用户名" />
            <asp:BoundField DataField="adminname" HeaderText="姓名" />
            <asp:BoundField DataField="jbid" HeaderText="级别" />
            <asp:BoundField DataField="inputdate" HeaderText="添加时间" />
            <asp:BoundField DataField="lasttime" HeaderText="最后登录" />
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="修改" DeleteText="删除" CausesValidation="false" HeaderText="操作" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页
        <asp:Button ID="Submithao" runat="server" Text="GO" CausesValidation="false" OnClick="Submithao_Click" /></p>
    <h3><span id="Label1" runat="server">添加管理员</span><span id="Label2" runat="server">修改管理员</span></h3>
    <table class="list">
        <tr><td>用户名</td><td><asp:TextBox ID="adminuser_txt" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="adminuser_txt" ErrorMessage="请输入用户名" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
        <tr><td>姓名</td><td><asp:TextBox ID="adminname_txt" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="adminname_txt" ErrorMessage="请输入姓名" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
        <tr><td>管理级别</td><td><asp:DropDownList ID="jbid_txt" runat="server" /></td></tr>
        <tr><td>密码</td><td><asp:TextBox ID="adminpass_txt" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adminpass_txt" ErrorMessage="请输入密码" Display="Dynamic">*</asp:RequiredFieldValidator>
            <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="adminpass_txt" ClientValidationFunction="passlen" ErrorMessage="密码为6-12个字符" Display="Dynamic">*</asp:CustomValidator>
            <asp:CustomValidator ID="CustomValidatoredit" runat="server" ControlToValidate="adminpass_txt" ClientValidationFunction="passlen" ErrorMessage="密码为6-12个字符, 不修改密码请留空" Display="Dynamic">*</asp:CustomValidator></td></tr>
        <tr><td>确认密码</td><td><asp:TextBox ID="adminpassI_txt" runat="server" TextMode="Password" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="adminpassI_txt" ErrorMessage="请再次输入密码" Display="Dynamic">*</asp:RequiredFieldValidator>
            <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="adminpassI_txt" ClientValidationFunction="passsame" ValidateEmptyText="true" ErrorMessage="两次输入的密码不一致" Display="Dynamic">*</asp:CustomValidator></td></tr>
        <tr><td></td><td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" OnClientClick="return md5pass();" />
            <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" OnClientClick="return md5pass();" /></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
