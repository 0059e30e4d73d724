<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Hotedit" Title="热点编辑" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE_imgmap" Src="~/admin/controls/tinyMCE_imgmap.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p><asp:Literal ID="editionname_txt" runat="server" /> 第 <asp:Literal ID="numberid_txt" runat="server" /> 版 <asp:Literal ID="pagetitle_txt" runat="server" /></p>
    <uc:tinyMCE_imgmap ID="content_txt" runat="server" />
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="保存热点" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" ShowMessageBox="true" ShowSummary="false" />
    <script type="text/javascript">
        function checkform() { return confirm("确实要保存版面热点吗?"); }
    </script>
</asp:Content>
