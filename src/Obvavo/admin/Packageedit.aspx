<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Packageedit" Title="数字报套餐" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function checkform() { return typeof Page_ClientValidate != "function" || Page_ClientValidate(); }
</script>
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="Packagemanage.aspx">套餐列表</a></h3>
<table class="list">
    <tr><td>套餐名称</td><td><asp:TextBox ID="pname_txt" runat="server" Columns="40" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="pname_txt" ErrorMessage="请输入套餐名称" Text="*" /></td></tr>
    <tr><td>价格 (元)</td><td><asp:TextBox ID="pfee_txt" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="pfee_txt" ErrorMessage="请输入价格" Text="*" Display="Dynamic" />
        <asp:CompareValidator ID="comparevalidator3" runat="server" ControlToValidate="pfee_txt" Operator="DataTypeCheck" Type="Double" ErrorMessage="价格须是数字" Text="*" Display="Dynamic" /></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="pdes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td>固定期限</td><td><asp:TextBox ID="startdate_txt" runat="server" Columns="10" /> 至 <asp:TextBox ID="enddate_txt" runat="server" Columns="10" /> (yyyy-MM-dd, 都填时不按天数)</td></tr>
    <tr><td>购买日后</td><td><asp:TextBox ID="daynext_txt" runat="server" Columns="4" /> 天 <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="daynext_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="天数须是整数" Text="*" />
        说明 <input type="text" name="daynextdes_txt" value="<%= daynextdes %>" /></td></tr>
    <tr><td>购买日前</td><td><asp:TextBox ID="daypre_txt" runat="server" Columns="4" /> 天 <asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="daypre_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="天数须是整数" Text="*" />
        说明 <input type="text" name="daypredes_txt" value="<%= daypredes %>" /></td></tr>
    <tr><td>排序</td><td><asp:TextBox ID="sortid_txt" runat="server" Columns="4" Text="0" /></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></td></tr>
    <tr><td>会员</td><td><asp:Button ID="update_userdate" runat="server" Text="按本套餐重算会员的阅读期限" CausesValidation="false" OnClick="update_userdate_Click" /><asp:Literal ID="update_msg" runat="server" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
