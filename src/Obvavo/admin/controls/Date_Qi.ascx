<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Date_Qi" %>
<%-- 选择刊期: 年份 qi_year, 月份 qi_month, 期 qi_sel (jquery/Year, Month, Monthqi); Editionid 不为空或选文章的期 (Isnews 为 1) 时再选版面 eachpage (jquery/Eachqipage) --%>
<select name="qi_year" id="qi_year"><option value="">选择年份</option></select>
<select name="qi_month" id="qi_month"><option value="">选择月份</option></select>
<select name="qi_sel" id="qi_sel"><option value="">选择期</option></select>
<% if (Editionid != "" || Isnews == 1) { %><select name="eachpage" id="eachpage"><option value="">选择版面</option></select><% } %>
<script type="text/javascript">
    $(function () {
        var y = $("#qi_year"), m = $("#qi_month"), q = $("#qi_sel"), p = $("#eachpage");
        function fill(s, list, f, t, v) { s.find("option:gt(0)").remove(); $.each(list, function (i, o) { s.append($("<option/>").val(o[f]).text(o[t]).prop("selected", o[f] == v)); }); }
        function pages() { if (p.length) $.post("jquery/Eachqipage.aspx", { qiid: q.val() || 0 }, function (d) { fill(p, d.classtable, "id", "classname", "<%= Editionid %>"); }, "json"); }
        function qis(v) { $.post("jquery/Monthqi.aspx", { year: y.val(), month: m.val(), nowqi: "<%= Qi %>", isadd: "<%= Isadd %>", isnews: "<%= Isnews %>" }, function (d) { fill(q, d.classtable, "id", "classname", v); pages(); }, "json"); }
        function months(v, qv) { $.post("jquery/Month.aspx", { year: y.val() }, function (d) { fill(m, d.classtable, "month", "month", v); qis(qv); }, "json"); }
        $.post("jquery/Year.aspx", {}, function (d) { fill(y, d.classtable, "year", "year", "<%= Year %>"); months("<%= Month %>", "<%= Qi %>"); }, "json");
        y.change(function () { months("", ""); });
        m.change(function () { qis(""); });
        q.change(pages);
    });
</script>
