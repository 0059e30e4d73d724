<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Cardmanage" Title="充值卡" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>充值卡 <a href="CardMake.aspx">生成充值卡</a> <a href="Ordermanage.aspx">订单管理</a></h3>
<p>卡号 <input type="text" name="key" value="<%= Server.HtmlEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="搜索" OnClick="Search1_Click" /></p>
<table class="list">
    <tr><th>ID</th><th>卡号</th><th>金额</th><th>状态</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("id") %></td><td><%# Eval("cardnum") %></td><td><%# Eval("cardfee") %></td><td><%# CardState(Eval("orderid")) %></td>
        <td><a href="CardMake.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除此充值卡吗?');">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
