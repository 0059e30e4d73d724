<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Usermanage" Title="会员管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>会员管理 <a href="Useradd.aspx">添加会员</a></h3>
<p>用户名或昵称 <input type="text" name="key" /> <asp:Button ID="Search1" runat="server" Text="搜索" OnClick="Search1_Click" /></p>
<table class="list">
    <tr><th>ID</th><th>用户名 (昵称)</th><th>地区</th><th>注册时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("userid") %></td><td><%# Eval("user_en") %><%# Usernick(Eval("usernick").ToString()) %></td><td><%# Cnnames(Convert.ToInt32(Eval("cityid")), Convert.ToInt32(Eval("userid"))) %></td><td><%# Eval("addtime") %></td>
        <td><a href="Useredit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Useredit.aspx?action=del&amp;userid=<%# Eval("userid") %>" onclick="return confirm('确实要删除此会员吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
