<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Title="CMS 推送设置" %>
<%-- 新闻网站 CMS 的推送设置 (e_cmsset): 文章添加和修改页要求栏目列表网址 (至少 15 个字符), 推送页 CmsIntime 提交到接收网址 --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Mvcmode.E_cmsset cmsset = new Mvcbll.E_cmssetbll().Cmsset;
            if (cmsset != null)
            {
                cataurl_txt.Text = cmsset.Cataurl;
                posturl_txt.Text = cmsset.Posturl;
            }
        }
    }

    protected void Edit_Click(object sender, EventArgs e)
    {
        Mvcbll.Mvc_adminjbbll.Verifi("haoedit");
        new Mvcbll.E_cmssetbll().Update(cataurl_txt.Text.Trim(), posturl_txt.Text.Trim());
        Response.Write("<script>alert('已保存！');window.location.href='CmsSetup.aspx';</" + "script>");
        Response.End();
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3>CMS 推送设置</h3>
<table class="list">
    <tr><td>栏目列表网址</td><td><asp:TextBox ID="cataurl_txt" runat="server" Columns="60" /> (至少 15 个字符)</td></tr>
    <tr><td>文章接收网址</td><td><asp:TextBox ID="posturl_txt" runat="server" Columns="60" /></td></tr>
    <tr><td></td><td><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></td></tr>
</table>
</asp:Content>
