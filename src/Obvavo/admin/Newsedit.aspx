<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Newsedit" Title="修改文章" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upcon" Src="~/admin/controls/Upcon.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="~/admin/controls/Upallfiles.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /> (点击 <asp:Literal ID="hits_txt" runat="server" />)</h3>
    <script type="text/javascript">var showtype = <%= Showtype %>;</script>
    <!-- #include file="Newsform.inc" -->
    <asp:HiddenField ID="infoid_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="classbak_txt" runat="server" />
    <asp:HiddenField ID="innewsid_txt" runat="server" /><asp:HiddenField ID="ininfoid_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
</asp:Content>
