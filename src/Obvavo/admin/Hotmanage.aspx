<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Hotmanage" Title="热区管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面热区管理</h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 标题 <input type="text" name="key" value="<%= keyword %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th>期</th><th>版面</th><th>版序号</th><th>版面标题</th><th>热区</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td><td><%# Pagename(Convert.ToInt32(Eval("pageid")), Convert.ToInt32(Eval("ismany"))) %></td><td><%# Eval("numberid") %></td>
            <td><%# leftmore(Eval("pagetitle").ToString(), 30) %></td><td><%# Pagemap_status(Eval("pagemap").ToString()) %></td>
            <td><a href="Hotedit.aspx?id=<%# Eval("id") %>&amp;fromurl=<%# Fromurl %>">编辑热区</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页 <asp:Button ID="Submithao" runat="server" Text="确定" OnClick="Submithao_Click" /></p>
</asp:Content>
