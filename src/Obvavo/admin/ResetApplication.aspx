<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.ResetApplication" Title="重启应用" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>重启应用</h3>
    <p>修改网站设置后, 重启网站应用程序使设置生效 (缓存将被清空)。</p>
    <asp:Button ID="Button1" runat="server" Text="重启应用" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="location.href='Default.aspx';return false;" />
</asp:Content>
