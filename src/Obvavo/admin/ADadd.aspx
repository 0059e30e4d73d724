<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.ADadd" Title="广告" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<h3><asp:Literal ID="Literal1" runat="server" /> <a href="ADmanage.aspx">广告列表</a></h3>
<table class="list">
    <tr><td>标题</td><td><asp:TextBox ID="adtitle_txt" runat="server" Columns="50" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="adtitle_txt" ErrorMessage="请输入广告标题" Text="*" /></td></tr>
    <tr><td>广告位置</td><td><asp:DropDownList ID="typeid_txt" runat="server" /> <span id="typedes"><asp:Literal ID="typedes_txt" runat="server" /></span></td></tr>
    <tr><td>图片或动画</td><td><uc:Upsmall ID="Upsmall1" runat="server" /></td></tr>
    <tr><td>链接</td><td><asp:TextBox ID="adlink_txt" runat="server" Columns="50" Text="http://" /></td></tr>
    <tr><td>宽度</td><td><asp:TextBox ID="adwidth_txt" runat="server" />px<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="adwidth_txt" ErrorMessage="请输入宽度" Text="*" /><asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="adwidth_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="宽度须是整数" Text="*" /></td></tr>
    <tr><td>高度</td><td><asp:TextBox ID="adheight_txt" runat="server" />px<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adheight_txt" ErrorMessage="请输入高度" Text="*" /><asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="adheight_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="高度须是整数" Text="*" /></td></tr>
    <tr><td>说明</td><td><asp:TextBox ID="addes_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="50" /></td></tr>
    <tr><td><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /></td>
        <td><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /><asp:Button ID="Edit" runat="server" Text="修改" /></td></tr>
</table>
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
<script type="text/javascript">
    var typeid = $("#<%= typeid_txt.ClientID %>");
    typeid.change(function () {
        $.post("jquery/Getadtypewidth.aspx", { type: this.value }, function (d) {
            d = d.split(",");
            $("#<%= adwidth_txt.ClientID %>").val(d[0]);
            $("#<%= adheight_txt.ClientID %>").val(d[1]);
            $("#typedes").text("（宽：" + d[0] + "px，高：" + d[1] + "px）");
        });
    });
    function checkform() {
        if (typeid.val() == "") { alert("请选择广告位置!"); return false; }
        return typeof Page_ClientValidate != "function" || Page_ClientValidate();
    }
</script>
</asp:Content>
