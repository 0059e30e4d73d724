<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adminmenuadd" Title="后台菜单" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /> <a href="Adminmenumanage.aspx">返回菜单</a></h3>
    <table class="list">
        <tr><td>上级分类</td><td><asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></td></tr>
        <tr><td>名称</td><td><asp:TextBox ID="classname_txt" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="请输入名称" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
        <tr><td>链接</td><td><asp:CheckBox ID="isrefer_txt" runat="server" Text="链接到页面" /> <input type="text" id="referurl_txt" runat="server" size="40" /> (相对后台目录, 如 Adminmanage.aspx)</td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Width="60" /></td></tr>
        <tr><td>英文名</td><td><asp:TextBox ID="classen_txt" runat="server" /></td></tr>
        <tr><td>说明</td><td><asp:TextBox ID="classdes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
        <tr><td></td><td><asp:HiddenField ID="depth_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" />
            <asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
