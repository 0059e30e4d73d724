<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.ClassNews" %>
<%-- 新闻分类逐级选择: sel0 为一级, 选中后载入下一级 (jquery/Class.aspx); 提交时取最后一个选了的 selN --%>
<span id="newsclass"><% for (int i = 0; i <= Depth; i++) { %><select name="sel<%= i %>" style="display:none"></select><% } %></span>
<script type="text/javascript">
    $(function () {
        var path = "<%= Mvcbll.E_classbll.Classpath(Classid) %>".split(","), s = $("#newsclass select");
        function load(i, p, v) {
            s.slice(i).hide().empty();
            if (i >= s.length || p == "") return;
            $.post("<%= ResolveUrl("~/admin/jquery/Class.aspx") %>", { p: p }, function (d) {
                if (!d.classtable.length) return;
                var e = s.eq(i).append("<option value=\"\">请选择</option>");
                $.each(d.classtable, function (k, o) { e.append($("<option/>").val(o.id).text(o.classname)); });
                e.val(v || "").show();
                if (v) load(i + 1, v, path[i + 1]);
            }, "json");
        }
        s.change(function () { load(s.index(this) + 1, this.value); });
        load(0, "0", path[0]);
    });
</script>
