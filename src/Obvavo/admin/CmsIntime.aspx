<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.CmsIntime" Title="同步新闻" %>
<%-- 文章保存后推送到新闻网站 CMS (e_cmsset.posturl): 页面用 ?save=1 推送, 成功后由 CmsIntimeUpdate.aspx 记下已推送 --%>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Literal ID="Literal1" runat="server" />
<% if (Isajax == 1) { %>
<script type="text/javascript">
    $.get("CmsIntime.aspx?save=1&newsid=<%= Newsid %>", function (d) {
        if (d.indexOf("success") < 0) { $("#intimesmsg").text("同步新闻失败：" + d); return; }
        $.get("CmsIntimeUpdate.aspx?newsid=<%= Newsid %>", function () { $("#intimesmsg").text("同步新闻成功！"); });
    }, "text").fail(function () { $("#intimesmsg").text("同步新闻失败：CMS 没有应答"); });
</script>
<% } %>
</asp:Content>
