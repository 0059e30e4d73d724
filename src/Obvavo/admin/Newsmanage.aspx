<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Title="文章管理" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%-- 文章列表: 按期 (qi_sel 或 ?qi) 和标题关键字 (key 或 ?q), 每页 20 篇 (?pg); 修改和删除在 Newsedit.aspx, 删除所选在 jquery/NewsDel.aspx --%>
<script runat="server">
    int qi; string key, pages; System.Data.DataTable list = new System.Data.DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        Mvcbll.Mvc_adminjbbll.Verifi("haosee");
        qi = FeiShareLibrary.Fun.Toint(Request.Form["qi_sel"] ?? Request.QueryString["qi"]);
        key = FeiShareLibrary.Fun.rep(Request.Form["key"] ?? FeiShareLibrary.Fun.Urldecode(Request.QueryString["q"]));
        int pg = IsPostBack ? 1 : Math.Max(1, FeiShareLibrary.Fun.Toint(Request.QueryString["pg"]));
        string table = "e_news as a inner join mvc_info as b on a.infoid=b.id", where = "1=1" + (qi > 0 ? " and a.qiid=" + qi : "") + (key != "" ? " and b.title like N'%" + key + "%'" : "");
        using (System.Data.SqlClient.SqlDataReader dr = FeiShareLibrary.DB.mfpagedr(table, "a.id,a.qiid,a.editionids,b.title,b.hits,b.edittime", "a.id", 20, pg, 1, where, ""))
        {
            list.Load(dr);
        }
        int total = FeiShareLibrary.DB.ExecuteScalar("select count(*) from " + table + " where " + where);
        pages = new Mvccom.Showpage().morepages("Newsmanage.aspx", (total + 19) / 20, total, pg, 20, "qi=" + qi + "&amp;q=" + HttpUtility.UrlEncode(key));
        Date_Qi1.Isadd = 0;
        Date_Qi1.Qi = qi;
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>文章管理 <a href="Newsadd.aspx">添加文章</a></h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 标题 <input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(key) %>" /> <input type="submit" value="查询" /></p>
    <table class="list">
        <tr><th><input type="checkbox" onclick="$('input[name=ids]').prop('checked', this.checked)" /></th><th>标题</th><th>期</th><th>版面</th><th>点击</th><th>时间</th><th>操作</th></tr>
        <% foreach (System.Data.DataRow dr in list.Rows) { %>
        <tr><td><input type="checkbox" name="ids" value="<%= dr["id"] %>" /></td><td><%= HttpUtility.HtmlEncode(dr["title"]) %></td><td><%= Mvcbll.E_eachqibll.Eachissuedate((int)dr["qiid"]) %></td>
            <td><%= Mvcbll.E_eacheditionbll.Pagenames(dr["editionids"].ToString()) %></td><td><%= dr["hits"] %></td><td><%= dr["edittime"] %></td>
            <td><a href="Newsedit.aspx?id=<%= dr["id"] %>">修改</a> <a href="Newsedit.aspx?action=del&amp;id=<%= dr["id"] %>" onclick="return confirm('确实要删除此文章吗?');">删除</a></td></tr>
        <% } %>
    </table>
    <p><input type="button" value="删除所选" onclick="delsel()" /> <%= pages %></p>
    <script type="text/javascript">
        function delsel() {
            var ids = $("input[name=ids]:checked").map(function () { return this.value; }).get().join(",");
            if (ids == "" || !confirm("确实要删除所选文章吗?")) return;
            $.post("jquery/NewsDel.aspx", { ids: ids }, function (d) { if (d == "ok") location.reload(); else alert(d); });
        }
    </script>
</asp:Content>
