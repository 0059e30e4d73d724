<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Commentmanage" Title="评论管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>评论管理</h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 评论人 <input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th>评论</th><th>期 / 版面 / 文章 ID</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><strong><%# HttpUtility.HtmlEncode(Eval("plsign")) %></strong> <%# Eval("addtime") %> <%# Eval("plip") %><br /><%# FeiShareLibrary.Fun.Textout(Eval("pldetail").ToString()) %><%# showreply(Convert.ToInt32(Eval("id"))) %></td>
            <td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %> <%# Pagename(Convert.ToInt32(Eval("editionid"))) %> <%# Eval("newsid") %></td>
            <td><select id="statustxt_<%# Eval("id") %>"><%# Plstate(Eval("isshen")) %></select> <input type="button" value="更新" onclick="pingstate(<%# Eval("id") %>);" /></td>
            <td><a href="Commentp.aspx?id=<%# Eval("id") %>&amp;action=del" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        // 评论和回复的审核状态 (jquery/Plupdate.aspx)
        function pingstate(id) {
            $.post("jquery/Plupdate.aspx", { id: id, isshen: $("#statustxt_" + id).val() }, function (d) { alert(d == "ok" ? "状态已更新!" : d); });
        }
    </script>
</asp:Content>
