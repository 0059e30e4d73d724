<%@ Control Language="C#" AutoEventWireup="true" Inherits="tinyMCE_imgmap" %>
<%-- 版面热点: 热点图的 HTML (版面图 editionimg 和 <map id="usemap"> 中的 <area shape="rect" coords="x1,y1,x2,y2" href="...">), 下面显示效果; 在图上点两下得到矩形坐标 --%>
<asp:TextBox ID="content" runat="server" TextMode="MultiLine" />
<p>坐标 <input type="text" id="imgmap_xy" size="24" /></p>
<div id="imgmap_view"></div>
<script type="text/javascript">
    $(function () {
        var t = $("#<%= content.ClientID %>"), v = $("#imgmap_view"), xy = $("#imgmap_xy");
        function show() { v.html(t.val()); v.find("img").attr("usemap", "#usemap"); }
        t.on("input", show); show();
        v.on("click", "img", function (e) {
            var o = $(this).offset(), a = xy.val().split(",").length == 2 ? [xy.val()] : [];
            xy.val(a.concat([Math.round(e.pageX - o.left) + "," + Math.round(e.pageY - o.top)]).join(","));
        });
    });
</script>
