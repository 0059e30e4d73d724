<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" AutoEventWireup="true" Inherits="Obvavo.admin.Ordermanage" Title="订单管理" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript">
    function showfapiao(id) {
        $.getJSON("jquery/Showfapiao.aspx", { orderid: id }, function (d) {
            alert(d ? "单位: " + d.Companyname + "\n税号: " + (d.Shuihao || "") + "\n联系人: " + (d.Contact || "") + " " + (d.Mobile || "") + "\n地址: " + (d.Address || "") + "\n备注: " + (d.Remark || "") : "没有发票信息");
        });
    }
    function upstate(id, s) {
        if (s != "") $.post("jquery/Upstate.aspx", { id: id, paystate: s }, function (r) { if (r == "ok") location.reload(); else alert(r == "have" ? "该订单已付款!" : "设置失败!"); });
    }
    function delorder(id) {
        if (confirm("确实要删除此订单吗?")) $.post("jquery/Orderdel.aspx", { id: id }, function (r) { if (r == "ok") location.reload(); else alert("删除失败!"); });
    }
</script>
<h3>订单管理: <a href="Ordermanage.aspx">全部</a> <a href="Ordermanage.aspx?status=0">未付款</a> <a href="Ordermanage.aspx?status=1">已付款</a> <a href="Ordermanage.aspx?status=3">已开发票</a>
    <a href="Packagemanage.aspx">套餐</a> <a href="Cardmanage.aspx">充值卡</a> <asp:Button ID="Search1" runat="server" Text="刷新" OnClick="Search1_Click" /></h3>
<table class="list">
    <tr><th>订单号</th><th>会员</th><th>金额</th><th>付款方式</th><th>状态</th><th>下单时间</th><th>付款时间</th><th>操作</th></tr>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
    <tr><td><%# Eval("Ordernum") %></td><td><%# Userstr(Eval("Userid")) %></td><td><%# Eval("Zonger") %></td><td><%# Paywaystr(Eval("Payway")) %></td>
        <td><%# (int)Eval("Status") == 0 ? "未付款" : "" %><%# Statusstr2(Eval("Status"), Eval("Isfapiao"), Eval("Id")) %></td><td><%# Eval("Addtime") %></td><td><%# Eval("Paytime") %></td>
        <td><select onchange="upstate(<%# Eval("Id") %>, this.value)"><option value="">设置状态</option><option value="1">已付款</option><option value="3">已开发票</option><option value="0">未付款</option></select>
            <a href="javascript:delorder(<%# Eval("Id") %>);">删除</a></td></tr>
    </ItemTemplate></asp:Repeater>
    <asp:Literal ID="noms" runat="server" />
</table>
<p><asp:Literal ID="Message" runat="server" /> 转到第 <asp:TextBox ID="gopage" runat="server" Columns="3" /> 页 <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>

</asp:Content>
