<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.SiteSetting" Title="网站设置" %>
<%@ Register TagPrefix="uc" TagName="Oneselect" Src="~/admin/controls/Oneselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /></h3>
<table class="list">
    <tr><td>网站名称</td><td><asp:TextBox ID="sitename_txt" runat="server" ReadOnly="true" /> (授权的报刊名称)</td></tr>
    <tr><td>网站域名</td><td>http://<asp:TextBox ID="sitedom_txt" runat="server" Columns="40" /></td></tr>
    <tr><td>刊物类型</td><td><asp:DropDownList ID="e_type_txt" runat="server"><asp:ListItem Value="0" Text="报纸 (第N版)" /><asp:ListItem Value="1" Text="期刊 (第N面)" /></asp:DropDownList></td></tr>
    <tr><td>电脑版模板</td><td><uc:Oneselect ID="e_style_txt" runat="server" /> <span id="mobandes"><asp:Literal ID="mobandes_txt" runat="server" /></span> <a href="Mobanmanage.aspx">模板管理</a></td></tr>
    <tr><td>手机版模板</td><td><uc:Oneselect ID="m_style_txt" runat="server" /> <asp:CheckBox ID="isuserstyle_txt" runat="server" Text="允许会员查看和设置模板样式" /></td></tr>
    <tr><td>LOGO</td><td><asp:DropDownList ID="logotype_txt" runat="server"><asp:ListItem Value="0" Text="文字" /><asp:ListItem Value="1" Text="图片" /></asp:DropDownList><uc:Upmappic ID="Upmappic1" runat="server" /></td></tr>
    <tr><td>版面图</td><td>电脑版宽 <asp:TextBox ID="pwidth_txt" runat="server" Columns="5" />px 高 <asp:TextBox ID="pheight_txt" runat="server" Columns="5" />px, 手机版宽 <asp:TextBox ID="mwidth_txt" runat="server" Columns="5" />px, 图片质量 <asp:TextBox ID="qualitynum_txt" runat="server" Columns="3" /> (1-100)</td></tr>
    <tr><td>首页</td><td><asp:TextBox ID="defaultpage_txt" runat="server" Columns="40" /> (空为默认首页)</td></tr>
    <tr><td>备案号</td><td><asp:TextBox ID="icp_txt" runat="server" /></td></tr>
    <tr><td>版权声明</td><td><asp:TextBox ID="declaration_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
    <tr><td>编辑器</td><td><asp:DropDownList ID="editor_txt" runat="server"><asp:ListItem Value="tinymce" Text="TinyMCE" /><asp:ListItem Value="ueditor" Text="UEditor" /></asp:DropDownList></td></tr>
    <tr><td>期数排序</td><td><input type="radio" name="issort_txt" id="issort0" value="0" /><label for="issort0">按期号</label> <input type="radio" name="issort_txt" id="issort1" value="1" /><label for="issort1">按日期</label></td></tr>
    <tr><td>功能</td><td>
        <asp:CheckBox ID="iscopy_txt" runat="server" Text="禁止复制" /> <asp:CheckBox ID="isping_txt" runat="server" Text="开启评论" /> <asp:CheckBox ID="isshen_txt" runat="server" Text="评论须审核" />
        <asp:CheckBox ID="isdatesort_txt" runat="server" Text="按时间排序" /> <asp:CheckBox ID="ismobile_txt" runat="server" Text="开启手机版" /><br />
        <asp:CheckBox ID="isfee_txt" runat="server" Text="收费阅读" /> <asp:CheckBox ID="ispage_txt" runat="server" Text="点翻页才扣费" /> <asp:CheckBox ID="isuserlogin_txt" runat="server" Text="允许会员自助注册登录" />
        <asp:CheckBox ID="ismaster_txt" runat="server" Text="主站地址控制不收费" /><br />
        <asp:CheckBox ID="isintime_txt" runat="server" Text="数据同步到新闻网站" /> <asp:CheckBox ID="iscms_txt" runat="server" Text="跨域CMS模式" />
        <asp:CheckBox ID="isCC_txt" runat="server" Text="抗CC采集" /> <asp:CheckBox ID="isAllowIP_txt" runat="server" Text="IP访问控制" /> <asp:CheckBox ID="isNoAgent_txt" runat="server" Text="反代理屏蔽" /></td></tr>
    <tr><td><asp:HiddenField ID="id_txt" runat="server" /></td><td><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
<script type="text/javascript">
    $("#<%= e_style_txt.ClientID %>").change(function () { $.post("jquery/Getmobandes.aspx", { p: this.value }, function (d) { $("#mobandes").text(d); }); });
</script>
</asp:Content>
