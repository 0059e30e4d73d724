<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Packagemanage" Title="套餐管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>数字报套餐 <a href="Packageadd.aspx">添加套餐</a> <a href="Ordermanage.aspx">订单管理</a> <a href="Cardmanage.aspx">充值卡</a></h3>
<p>套餐名称 <input type="text" name="key" value="<%= Server.HtmlEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="搜索" OnClick="Search1_Click" /></p>
<table class="list">
    <tr><th>ID</th><th>套餐名称</th><th>价格</th><th>阅读期限</th><th>排序</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("id") %></td><td><%# leftmore(Eval("pname").ToString(), 30) %></td><td><%# Eval("pfee") %></td>
        <td><%# Eval("pfixed").ToString() != "" ? Eval("pfixed") : "前 " + Eval("daypre") + " 天, 后 " + Eval("daynext") + " 天" %></td><td><%# Eval("sortid") %></td>
        <td><a href="Packageedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Packageedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此套餐吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
