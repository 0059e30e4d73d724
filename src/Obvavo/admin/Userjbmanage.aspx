<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Userjbmanage" Title="会员级别" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>会员级别</h3>
    <asp:GridView ID="GridView1" runat="server" CssClass="list" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="ID" />
            <asp:BoundField DataField="jbname" HeaderText="级别名称" />
            <asp:CheckBoxField DataField="haoadd" HeaderText="添加" />
            <asp:CheckBoxField DataField="haoedit" HeaderText="修改" />
            <asp:CheckBoxField DataField="haodel" HeaderText="删除" />
            <asp:CheckBoxField DataField="haomove" HeaderText="移动" />
            <asp:CheckBoxField DataField="haofp" HeaderText="发布" />
            <asp:CheckBoxField DataField="ismanage" HeaderText="管理" />
            <asp:CheckBoxField DataField="delmanage" HeaderText="删除管理" />
            <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" EditText="修改" DeleteText="删除" CausesValidation="false" HeaderText="操作" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页
        <asp:Button ID="Submithao" runat="server" Text="GO" CausesValidation="false" OnClick="Submithao_Click" /></p>
    <h3><span id="Label1" runat="server">添加会员级别</span><span id="Label2" runat="server">修改会员级别</span></h3>
    <table class="list">
        <tr><td>级别名称</td><td><asp:TextBox ID="jbname_txt" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="jbname_txt" ErrorMessage="请输入级别名称" Display="Dynamic">*</asp:RequiredFieldValidator></td></tr>
        <tr><td>权限</td><td><asp:CheckBox ID="haoadd_txt" runat="server" Text="添加" /> <asp:CheckBox ID="haoedit_txt" runat="server" Text="修改" />
            <asp:CheckBox ID="haodel_txt" runat="server" Text="删除" /> <asp:CheckBox ID="haomove_txt" runat="server" Text="移动" /> <asp:CheckBox ID="haofp_txt" runat="server" Text="发布" />
            <asp:CheckBox ID="ismanage_txt" runat="server" Text="管理" /> <asp:CheckBox ID="delmanage_txt" runat="server" Text="删除管理" /></td></tr>
        <tr><td></td><td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
