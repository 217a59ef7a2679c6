<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Rater.UserPwd" %>
<html>
<head><meta charset="utf-8" /><title>修改密码 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
新密码 <z:CTextBox ID="TB_PassWord" runat="server" ControlType="Password" />
<asp:Button ID="ButtonInput" runat="server" Text="修改" OnClick="Input_Click" />
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" />
</form>
</body>
</html>
