<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Editionedit" Title="修改版面" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Pageclass" Src="~/admin/controls/Pageclass.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upzoompic" Src="~/admin/controls/Upzoompic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="~/admin/controls/Uponenopostpic.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <table class="list">
        <tr><td>所属期</td><td><uc:Date_Qi ID="Date_Qi1" runat="server" /></td></tr>
        <tr><td>版面</td><td><uc:Pageclass ID="Pageclass1" runat="server" /></td></tr>
        <tr><td>版序号</td><td><asp:TextBox ID="numberid_txt" runat="server" Width="60" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="numberid_txt" ErrorMessage="请输入版序号" Display="None" />
            <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="numberid_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="版序号须为数字" Display="None" /></td></tr>
        <tr><td>版面标题</td><td><asp:TextBox ID="pagetitle_txt" runat="server" Width="300" /> <asp:CheckBox ID="ismany_txt" runat="server" Text="跨版" /></td></tr>
        <tr><td>版面 PDF</td><td><label><input type="radio" name="forpdf" value="0"<%= isurl ? "" : " checked=\"checked\"" %> />上传</label> <uc:Uponenopostpic ID="Uponenopostpic1" runat="server" />
            <input type="button" value="从 PDF 生成版面图" onclick="makephoto()" />
            <label><input type="radio" name="forpdf" value="1" />PDF 地址</label> <input type="text" name="pagepdf_txt2" id="pagepdf_txt2" /> <a href="javascript:void(0);" onclick="window.open('FileBrowse.aspx?n=pagepdf_txt2','filebrowse','width=760,height=500,scrollbars=yes');">选择</a>
            <label><input type="radio" name="forpdf" value="2"<%= isurl ? " checked=\"checked\"" : "" %> />外部网址</label> <input type="text" name="pdfurl_txt" value="<%= pdfurl %>" /></td></tr>
        <tr><td>版面图 (宽 <%= pwidth %>, 高 <%= pheight %>)</td><td><uc:Upmappic ID="Upmappic1" runat="server" /></td></tr>
        <tr><td>缩略图 (宽 <%= mwidth %>)</td><td><uc:Upzoompic ID="Upzoompic1" runat="server" /></td></tr>
    </table>
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="old_qiid" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
    <script type="text/javascript">
        function checkform() {
            if (!$("#qi_sel").val()) { alert("请选择期!"); return false; }
            if (!$("select[name^=selpage]").filter(function () { return this.value != ""; }).length) { alert("请选择版面!"); return false; }
            return true;
        }
        // 上传的 PDF 由 jquery/MakePhoto.aspx 转成版面图和缩略图
        function makephoto() {
            $.post("jquery/MakePhoto.aspx", { p: $("[id$=picurl_txt]").val() }, function (d) {
                var o = d.classtable[0];
                if (o.success != 1) { alert("PDF 转图片失败!"); return; }
                parentcfmmap(o.pcpath);
                if (<%= Ismobile %> == 1) parentcfmzoompic(o.mobilepath);
                $("[id$=ismany_txt]").prop("checked", o.ismany == 1);
            }, "json");
        }
    </script>
</asp:Content>
