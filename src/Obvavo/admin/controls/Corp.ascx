<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Corp" %>
<%-- 栏目逐级选择: corpsel0 为一级, 选中后载入下一级 (jquery/Corp.aspx); 回发时取最后一个选了的 corpselN --%>
<span id="corpsels"><% for (int i = 0; i <= Depth; i++) { %><select id="corpsel<%= i %>" name="corpsel<%= i %>" style="display:none"></select><% } %></span>
<script type="text/javascript">
    var corppath = "<%= Corpid > 0 ? Cpath() : "" %>".split(",");
    function corpsel(i, p, v) {
        var s = $("#corpsel" + i);
        $("#corpsels select").slice(i).hide().empty();
        if (!s.length || p == "") return;
        $.post("<%= ResolveUrl("~/admin/jquery/Corp.aspx") %>", { p: p }, function (d) {
            if (!d.classtable.length) return;
            s.append("<option value=\"\">请选择</option>");
            $.each(d.classtable, function (k, o) { s.append($("<option/>").val(o.id).text(o.classname)); });
            s.val(v || "").show();
            if (v) corpsel(i + 1, v, corppath[i + 1]);
        }, "json");
    }
    $("#corpsels select").change(function () { corpsel(parseInt(this.id.substr(7)) + 1, this.value); });
    corpsel(0, "0", corppath[0]);
</script>
