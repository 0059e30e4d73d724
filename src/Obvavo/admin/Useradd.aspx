<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Useradd" Title="会员" %>
<%@ Register TagPrefix="uc" TagName="Areaclass" Src="~/admin/controls/Areaclass.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function checkform() { return typeof Page_ClientValidate != "function" || Page_ClientValidate(); }
    function pwdlen(s, a) { a.IsValid = a.Value.length >= 6; }
    function pwdsame(s, a) { a.IsValid = a.Value == $("#<%= user_pwd_txt.ClientID %>").val(); }
</script>
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Usermanage.aspx">会员列表</a></h3>
<table class="list">
    <tr><td>用户名</td><td><asp:TextBox ID="user_en_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="user_en_txt" ErrorMessage="请输入用户名" Text="*" /></td></tr>
    <tr><td>密码</td><td><asp:TextBox ID="user_pwd_txt" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="user_pwd_txt" ErrorMessage="请输入密码" Text="*" Display="Dynamic" />
        <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="user_pwd_txt" ClientValidationFunction="pwdlen" ErrorMessage="密码至少 6 位" Text="*" Display="Dynamic" /></td></tr>
    <tr><td>确认密码</td><td><asp:TextBox ID="user_pwdI_txt" runat="server" TextMode="Password" /><asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="user_pwdI_txt" ErrorMessage="请再输入密码" Text="*" Display="Dynamic" />
        <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="user_pwdI_txt" ClientValidationFunction="pwdsame" ErrorMessage="两次输入的密码不一致" Text="*" Display="Dynamic" /></td></tr>
    <tr><td>密码问题</td><td><asp:TextBox ID="user_que_txt" runat="server" /> 答案 <asp:TextBox ID="user_ans_txt" runat="server" /></td></tr>
    <tr><td>会员级别</td><td><asp:DropDownList ID="jbid_txt" runat="server" /></td></tr>
    <tr><td>昵称</td><td><asp:TextBox ID="usernick_txt" runat="server" /> 真实姓名 <asp:TextBox ID="realname_txt" runat="server" /></td></tr>
    <tr><td>地区</td><td><uc:Areaclass ID="Areaclass1" runat="server" /></td></tr>
    <tr><td>性别</td><td><label><input type="radio" name="sex" value="1" checked="checked" />男</label> <label><input type="radio" name="sex" value="2" />女</label>
        生日 <input type="text" name="birthday" size="10" /></td></tr>
    <tr><td>行业</td><td><select name="industry"><% string[] hy = { "请选择", "IT/互联网", "金融", "教育", "政府机关", "媒体出版", "其他" }; for (int i = 0; i < hy.Length; i++) { %><option value="<%= i %>"><%= hy[i] %></option><% } %></select>
        职务 <input type="text" name="post" /> 学历 <input type="text" name="degree" /></td></tr>
    <tr><td>身份证</td><td><asp:TextBox ID="usersfz_txt" runat="server" /> 联系人 <asp:TextBox ID="contact_txt" runat="server" /></td></tr>
    <tr><td>邮箱</td><td><asp:TextBox ID="email_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="email_txt" ErrorMessage="请输入邮箱" Text="*" /></td></tr>
    <tr><td>电话</td><td><asp:TextBox ID="tel_txt" runat="server" /> 传真 <asp:TextBox ID="fax_txt" runat="server" /> 手机 <asp:TextBox ID="mobile_txt" runat="server" /></td></tr>
    <tr><td>地址</td><td><asp:TextBox ID="address_txt" runat="server" Columns="40" /> 邮编 <asp:TextBox ID="postcode_txt" runat="server" Columns="8" /></td></tr>
    <tr><td>QQ</td><td><asp:TextBox ID="userqq_txt" runat="server" /> 网址 <asp:TextBox ID="userweb_txt" runat="server" Columns="30" /></td></tr>
    <tr><td>头像</td><td><uc:Upsmall ID="Upsmall1" runat="server" /></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
