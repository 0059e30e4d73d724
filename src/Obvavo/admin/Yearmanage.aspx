<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Yearmanage" Title="年份管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>年份管理</h3>
    <asp:GridView ID="GridView1" runat="server" CssClass="list" AutoGenerateColumns="false" DataKeyNames="years" AllowPaging="true" PageSize="50"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="years" HeaderText="年份" />
            <asp:CommandField HeaderText="操作" ShowEditButton="true" EditText="修改" ShowDeleteButton="true" DeleteText="删除" CausesValidation="false" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页 <asp:Button ID="Submithao" runat="server" Text="确定" OnClick="Submithao_Click" CausesValidation="false" /></p>
    <h3><span id="Label1" runat="server">添加年份</span><span id="Label2" runat="server">修改年份</span></h3>
    <p>年份: <asp:TextBox ID="years_txt" runat="server" Width="80" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="years_txt" ErrorMessage="请输入年份" Display="None" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="years_txt" ValidationExpression="\d{4}" ErrorMessage="年份为 4 位数字" Display="None" />
        <asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
</asp:Content>
