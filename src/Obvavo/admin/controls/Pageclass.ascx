<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Pageclass" %>
<%-- 版面分类逐级选择 selpage0, selpage1 ... (jquery/Pageclass.aspx); 选中版面时编号框 Number_id 取版面的排序号 --%>
<span id="pageclass_sel"></span>
<script type="text/javascript">
    $(function () {
        var box = $("#pageclass_sel"), path = $.grep("<%= Cpath() %>,<%= Pageid %>".split(","), function (v) { return v > 0; });
        function load(level, p) {
            box.find("select").slice(level).remove();
            $.post("jquery/Pageclass.aspx", { p: p }, function (d) {
                if (d.classtable.length == 0) return;
                var s = $("<select name='selpage" + level + "'><option value=''>选择版面</option></select>").appendTo(box);
                $.each(d.classtable, function (i, o) { s.append($("<option/>").val(o.id).text(o.classname).attr("data-sortid", o.sortid).prop("selected", o.id == path[level])); });
                s.change(function () {
                    if (s.val()) { $("[id='<%= Number_id %>']").val(s.find(":selected").attr("data-sortid")); load(level + 1, s.val()); }
                    else box.find("select").slice(level + 1).remove();
                });
                if (path[level]) load(level + 1, path[level]);
            }, "json");
        }
        load(0, 0);
    });
</script>
