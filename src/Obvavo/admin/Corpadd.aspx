<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Corpadd" Title="单页栏目" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE" Src="~/admin/controls/tinyMCE.ascx" %>
<%@ Register TagPrefix="uc" TagName="CorpUpcon" Src="~/admin/controls/CorpUpcon.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="~/admin/controls/Uponenopostpic.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Corpmanage.aspx">返回</a></h3>
<table class="list">
    <tr><td>上级栏目</td><td><asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></td></tr>
    <tr><td>栏目名称</td><td><asp:TextBox ID="classname_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="请输入栏目名称" Text="*" /></td></tr>
    <tr><td>英文名称</td><td><asp:TextBox ID="classen_txt" runat="server" /> (网址中的名称)</td></tr>
    <tr><td>关键字</td><td><asp:TextBox ID="classkey_txt" runat="server" Columns="50" /></td></tr>
    <tr><td>描述</td><td><asp:TextBox ID="classdes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td>内容</td><td><uc:tinyMCE ID="content_txt" runat="server" /></td></tr>
    <tr><td>内容图片</td><td><uc:CorpUpcon ID="Up1" runat="server" /></td></tr>
    <tr><td>外部链接</td><td><asp:CheckBox ID="isrefer_txt" runat="server" Text="使用" /> <input type="text" id="referurl_txt" runat="server" size="50" /></td></tr>
    <tr><td>大图</td><td><uc:Upmappic ID="Upmappic1" runat="server" /></td></tr>
    <tr><td>小图</td><td><uc:Uponenopostpic ID="Uponepic1" runat="server" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Text="0" /></td></tr>
    <tr><td><asp:HiddenField ID="depth_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
