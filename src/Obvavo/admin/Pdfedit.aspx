<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Pdfedit" Title="PDF任务修改" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="~/admin/controls/Uponenopostpic.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <table class="list">
        <tr><td>期和版面</td><td><uc:Date_Qi ID="Date_Qi1" runat="server" /></td></tr>
        <tr><td>名称</td><td><asp:TextBox ID="pname_txt" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="pname_txt" ErrorMessage="请输入名称" Display="None" /></td></tr>
        <tr><td>PDF 文件</td><td><uc:Uponenopostpic ID="pdfpath_txt" runat="server" /></td></tr>
        <tr><td>状态</td><td><asp:Literal ID="isextract_txt" runat="server" /> (修改后需重新处理)</td></tr>
    </table>
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
    <script type="text/javascript">
        function checkform() {
            if (!$("#qi_sel").val()) { alert("请选择期!"); return false; }
            return true;
        }
    </script>
</asp:Content>
