<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Adtypeadd" Title="广告位置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Adtypemanage.aspx">返回</a></h3>
<table class="list">
    <tr><td>位置名称</td><td><asp:TextBox ID="classname_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="请输入位置名称" Text="*" /></td></tr>
    <tr><td>位置代码</td><td><asp:TextBox ID="classen_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="classen_txt" ErrorMessage="请输入位置代码" Text="*" /> 英文, 前台按代码调用, 如 sideleft</td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="classdes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td>宽度</td><td><asp:TextBox ID="adwidth_txt" runat="server" />px<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="adwidth_txt" ErrorMessage="请输入宽度" Text="*" /><asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="adwidth_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="宽度须是整数" Text="*" /></td></tr>
    <tr><td>高度</td><td><asp:TextBox ID="adheight_txt" runat="server" />px<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adheight_txt" ErrorMessage="请输入高度" Text="*" /><asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="adheight_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="高度须是整数" Text="*" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Text="0" /></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
