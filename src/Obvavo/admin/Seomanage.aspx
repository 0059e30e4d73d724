<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Seomanage" Title="网站标题设置" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>网站标题设置</h3>
<asp:Literal ID="msg1" runat="server" EnableViewState="false" />
<asp:GridView ID="GridView1" runat="server" CssClass="list" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="10"
    OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
    <Columns>
        <asp:BoundField DataField="id" HeaderText="ID" />
        <asp:TemplateField HeaderText="页面"><ItemTemplate><%# Classn(Eval("classid").ToString()) %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="标题"><ItemTemplate><%# leftmore(Eval("title").ToString(), 40) %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="关键字"><ItemTemplate><%# leftmore(Eval("keywords").ToString(), 30) %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="描述"><ItemTemplate><%# leftmore(Eval("description").ToString(), 30) %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="操作"><ItemTemplate><asp:LinkButton ID="editbtn" runat="server" CommandName="Edit" Text="修改" CausesValidation="false" />
            <asp:LinkButton ID="delbtn" runat="server" CommandName="Delete" Text="删除" CausesValidation="false" OnClientClick="return confirm('确实要删除吗?');" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
<p><asp:Label ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" CausesValidation="false" /></p>
<h3><span id="Label1" runat="server">添加标题信息</span><span id="Label2" runat="server">修改标题信息</span></h3>
<table class="list">
    <tr><td>页面</td><td><asp:DropDownList ID="classid_txt" runat="server"><asp:ListItem Value="1" Text="首页信息" /><asp:ListItem Value="2" Text="内页信息" /></asp:DropDownList></td></tr>
    <tr><td>标题</td><td><asp:TextBox ID="title_txt" runat="server" Columns="60" /> (须含有报刊名称)</td></tr>
    <tr><td>关键字</td><td><asp:TextBox ID="keywords_txt" runat="server" Columns="60" /></td></tr>
    <tr><td>描述</td><td><asp:TextBox ID="description_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
    <tr><td></td><td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
