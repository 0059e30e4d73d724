<%@ Page Language="C#" AutoEventWireup="true" Inherits="Obvavo.admin.login.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理登录</title>
    <link href="../css/admin.css" rel="stylesheet" type="text/css" />
    <script src="../js/md5.min.js" type="text/javascript"></script>
    <script type="text/javascript">
        // 密码以 32 位 MD5 提交
        function md5pass() {
            var p = document.getElementById("<%= Login1.FindControl("Password").ClientID %>");
            if (p.value.length != 32) { p.value = md5(p.value); }
            return true;
        }
    </script>
</head>
<body>
    <form id="form2" runat="server">
    <asp:Login ID="Login1" runat="server" OnAuthenticate="Login1_Authenticate" DestinationPageUrl="~/admin/Default.aspx" FailureText="">
        <LayoutTemplate>
            <div class="login">
                <h3>数字报刊系统管理登录</h3>
                <p><label>用户名</label><asp:TextBox ID="UserName" runat="server" /></p>
                <p><label>密码</label><asp:TextBox ID="Password" runat="server" TextMode="Password" /></p>
                <p><label>验证码</label><input type="text" name="verifyCode" size="6" maxlength="4" autocomplete="off" />
                    <img src="CheckCode.aspx" alt="验证码" title="看不清, 换一张" onclick="this.src='CheckCode.aspx?'+Math.random()" style="cursor:pointer;vertical-align:middle" /></p>
                <p><label></label><asp:CheckBox ID="RememberMe" runat="server" Text="记住我" /></p>
                <p><label></label><asp:Button ID="LoginButton" runat="server" CommandName="Login" Text="登 录" OnClientClick="return md5pass();" /></p>
                <asp:Literal ID="FailureText" runat="server" EnableViewState="false" />
            </div>
        </LayoutTemplate>
    </asp:Login>
    </form>
</body>
</html>
