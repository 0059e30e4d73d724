<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Editionmanage" Title="版面管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面管理 <a href="Editionadd.aspx">添加版面</a></h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 标题 <input type="text" name="key" value="<%= keyword %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table class="list">
        <tr><th><input type="checkbox" onclick="$('input[name=ids]').prop('checked', this.checked)" /></th><th>期</th><th>版面</th><th>版序号</th><th>版面标题</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
        <tr><td><input type="checkbox" name="ids" value="<%# Eval("id") %>:<%# Eval("qiid") %>" /></td><td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td><td><%# Pagename(Convert.ToInt32(Eval("pageid")), Convert.ToInt32(Eval("ismany"))) %></td>
            <td><%# Eval("numberid") %></td><td><%# leftmore(Eval("pagetitle").ToString(), 30) %></td>
            <td><a href="Editionedit.aspx?id=<%# Eval("id") %>&amp;fromurl=<%# Fromurl %>">修改</a> <a href="Editionedit.aspx?action=del&amp;id=<%# Eval("id") %>&amp;qiid=<%# Eval("qiid") %>" onclick="return confirm('确实要删除此版面吗?');">删除</a></td></tr>
        </ItemTemplate></asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><input type="button" value="删除所选" onclick="delsel()" /> <asp:Literal ID="Message" runat="server" /> 转到 <asp:TextBox ID="gopage" runat="server" Width="40" /> 页 <asp:Button ID="Submithao" runat="server" Text="确定" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        // 删除所选版面 (jquery/EditionDel.aspx, ids 为 "版面id:期id,...")
        function delsel() {
            var ids = $("input[name=ids]:checked").map(function () { return this.value; }).get().join(",");
            if (ids == "" || !confirm("确实要删除所选版面吗?")) return;
            $.post("jquery/EditionDel.aspx", { ids: ids }, function (d) { if (d == "ok") location.reload(); else alert(d); });
        }
    </script>
</asp:Content>
