<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Class_elecbak" %>
<%-- 新闻分类逐级选择: csel0 为一级, 选中后载入下一级 (jquery/Class_elecbak.aspx); 回发时取最后一个选了的 cselN --%>
<span id="classsels"><% for (int i = 0; i <= Depth; i++) { %><select id="csel<%= i %>" name="csel<%= i %>" style="display:none"></select><% } %></span>
<script type="text/javascript">
    var classpath = "<%= Cpath() %>".split(",");
    function classsel(i, p, v) {
        var s = $("#csel" + i);
        $("#classsels select").slice(i).hide().empty();
        if (!s.length || p == "") return;
        $.post("<%= ResolveUrl("~/admin/jquery/Class_elecbak.aspx") %>", { p: p }, function (d) {
            if (!d.classtable.length) return;
            s.append("<option value=\"\">请选择</option>");
            $.each(d.classtable, function (k, o) { s.append($("<option/>").val(o.id).text(o.classname)); });
            s.val(v || "").show();
            if (v) classsel(i + 1, v, classpath[i + 1]);
        }, "json");
    }
    $("#classsels select").change(function () { classsel(parseInt(this.id.substr(4)) + 1, this.value); });
    classsel(0, "0", classpath[0]);
</script>
