<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Rater.Login" %>
<html>
<head><meta charset="utf-8" /><title>专家评审 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
用户名 <asp:TextBox ID="TB_UserName" runat="server" />
密码 <asp:TextBox ID="TB_Password" runat="server" TextMode="Password" />
<asp:Button ID="ButtonLogin" runat="server" Text="登录" OnClick="Login_Click" />
</form>
</body>
</html>
