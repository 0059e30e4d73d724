<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Areaclass" %>
<%-- 地区逐级选择: sel0 为一级, 选中后载入下一级 (jquery/Areaclass.aspx); 回发时取最后一个选了的 selN --%>
<span id="areaclass"><% for (int i = 0; i <= Depth; i++) { %><select id="sel<%= i %>" name="sel<%= i %>" style="display:none"></select><% } %></span>
<script type="text/javascript">
    var areapath = "<% string path = Cpath(); %><%= path == "" ? "" : path + "," + Areaid %>".split(",").slice(1);
    function areasel(i, p, v) {
        var s = $("#sel" + i);
        $("#areaclass select").slice(i).hide().empty();
        if (!s.length || p == "") return;
        $.post("<%= ResolveUrl("~/admin/jquery/Areaclass.aspx") %>", { p: p }, function (d) {
            if (!d.classtable.length) return;
            s.append("<option value=\"\">请选择</option>");
            $.each(d.classtable, function (k, o) { s.append($("<option/>").val(o.id).text(o.classname)); });
            s.val(v || "").show();
            if (v) areasel(i + 1, v, areapath[i + 1]);
        }, "json");
    }
    $("#areaclass select").change(function () { areasel(parseInt(this.id.substr(3)) + 1, this.value); });
    areasel(0, "0", areapath[0]);
</script>
