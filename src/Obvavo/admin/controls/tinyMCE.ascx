<%@ Control Language="C#" AutoEventWireup="true" Inherits="tinyMCE" %>
<%-- 编辑器: 没有 TinyMCE 的脚本 (npm install) 时是普通的 textarea; 上传的图片插入编辑器 --%>
<textarea id="<%= ClientID %>" name="<%= UniqueID %>" rows="15" style="width:<%= Width %>;height:<%= Heightpx %>px"><%= HttpUtility.HtmlEncode(Text) %></textarea>
<script src="<%= ResolveUrl("~/node_modules/tinymce/tinymce.min.js") %>"></script>
<script>
    if (window.tinymce) tinymce.init({
        selector: "#<%= ClientID %>", license_key: "gpl", height: "<%= Heightpx %>px", menubar: false, convert_urls: false,
        plugins: "lists link image table code pagebreak", pagebreak_separator: "_tinymce_page_break_tag_",
        toolbar: "undo redo | bold italic underline forecolor | alignleft aligncenter alignright | bullist numlist | link image table pagebreak | code",
        images_upload_handler: function (blob) {
            var f = new FormData();
            f.append("file", blob.blob(), blob.filename());
            return fetch("<%= Upfile %>", { method: "POST", body: f }).then(function (r) { return r.text(); }).then(function (t) { return /imgstr='([^']*)'/.exec(t)[1]; });
        }
    });
</script>
