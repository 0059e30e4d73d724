<%@ Control Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.controls.Date_Month" %>
<%-- 选择年份 qi_year 和月份 qi_month (有刊期的年月: jquery/Year.aspx, jquery/Month.aspx) --%>
<select name="qi_year" id="qi_year"><option value="">选择年份</option></select>
<select name="qi_month" id="qi_month"><option value="">选择月份</option></select>
<script type="text/javascript">
    $(function () {
        var y = $("#qi_year"), m = $("#qi_month");
        function fill(s, list, f, v) { s.find("option:gt(0)").remove(); $.each(list, function (i, o) { s.append($("<option/>").val(o[f]).text(o[f]).prop("selected", o[f] == v)); }); }
        function months(v) { $.post("jquery/Month.aspx", { year: y.val() }, function (d) { fill(m, d.classtable, "month", v); }, "json"); }
        $.post("jquery/Year.aspx", {}, function (d) { fill(y, d.classtable, "year", "<%= Year %>"); months("<%= Month %>"); }, "json");
        y.change(function () { months(""); });
    });
</script>
