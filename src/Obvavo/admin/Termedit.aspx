<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Termedit" Title="修改期数" %>
<%@ Register TagPrefix="uc" TagName="Yearselect" Src="~/admin/controls/Yearselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Monthselect" Src="~/admin/controls/Monthselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Dayselect" Src="~/admin/controls/Dayselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upqipdf" Src="~/admin/controls/Upqipdf.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <table class="list">
        <tr><td>出版日期</td><td><uc:Yearselect ID="year_txt" runat="server" /> <uc:Monthselect ID="month_txt" runat="server" /> <uc:Dayselect ID="day_txt" runat="server" /></td></tr>
        <tr><td>总期号</td><td>第 <asp:TextBox ID="totalqi_txt" runat="server" Width="60" /> 期
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="totalqi_txt" ErrorMessage="请输入总期号" Display="None" />
            <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="totalqi_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="总期号须为数字" Display="None" />
            年内期号 <asp:TextBox ID="y_qi_txt" runat="server" Width="60" /></td></tr>
        <tr><td>起止日期</td><td><asp:TextBox ID="startdate_txt" runat="server" /> 至 <asp:TextBox ID="enddate_txt" runat="server" /></td></tr>
        <tr><td>期名称</td><td><asp:TextBox ID="qiname_txt" runat="server" Width="300" /> <asp:CheckBox ID="isshow_txt" runat="server" Text="前台显示" /></td></tr>
        <tr><td>期目录</td><td><asp:Literal ID="Literal2" runat="server" /></td></tr>
        <tr><td>封面图片</td><td><uc:Upmappic ID="Upmappic1" runat="server" /></td></tr>
        <tr><td>下载图片</td><td><label><input type="radio" name="downpic" value="0"<%= ispicurl ? "" : " checked=\"checked\"" %> />原图片</label> <asp:HiddenField ID="downpic_txt" runat="server" /><%= downpic_txt.Value %>
            <label><input type="radio" name="downpic" value="1" />图片地址</label> <input type="text" name="downpic_txt2" />
            <label><input type="radio" name="downpic" value="2"<%= ispicurl ? " checked=\"checked\"" : "" %> />外部网址</label> <input type="text" name="downpicurl_txt" value="<%= downpicurl %>" /></td></tr>
        <tr><td>本期 PDF</td><td><label><input type="radio" name="downpdf" value="0"<%= ispdfurl ? "" : " checked=\"checked\"" %> />上传</label> <uc:Upqipdf ID="downpdf_txt" runat="server" />
            <label><input type="radio" name="downpdf" value="1" />PDF 地址</label> <input type="text" name="downpdf_txt2" />
            <label><input type="radio" name="downpdf" value="2"<%= ispdfurl ? " checked=\"checked\"" : "" %> />外部网址</label> <input type="text" name="downpdfurl_txt" value="<%= downpdfurl %>" /></td></tr>
        <tr><td>按本期 PDF 生成版面</td><td>版面分类 <select name="bigpageid" id="bigpageid"><option value="0">一级分类</option></select> 之下按顺序
            <label><input type="checkbox" id="qipdf_page" />每版另存 PDF</label> <input type="button" value="生成版面" onclick="makeqiphoto(this)" /></td></tr>
        <tr><td>期链接</td><td><asp:TextBox ID="qilink_txt" runat="server" Width="300" /></td></tr>
    </table>
    <asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
    <script type="text/javascript">
        // 整期 PDF 每页生成一个版面 (jquery/MakeqiPhoto.aspx), 版面名称取所选分类下的分类
        $(function () { $.post("jquery/Pageclass.aspx", { p: 0 }, function (d) { $.each(d.classtable, function (i, o) { $("#bigpageid").append($("<option/>").val(o.id).text(o.classname)); }); }, "json"); });
        function makeqiphoto(b) {
            b.disabled = true;
            $.post("jquery/MakeqiPhoto.aspx", { p: $("[id$=qipdf_txt]").val(), id: <%= Qiid %>, bigpageid: $("#bigpageid").val(), pdf: $("#qipdf_page").prop("checked") ? 1 : 0 }, function (d) { alert(d.msg); b.disabled = false; }, "json");
        }
    </script>
</asp:Content>
