<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Login" %>
<html>
<head><meta charset="utf-8" /><title>登录 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelPassword" runat="server">
网站密码 <asp:TextBox ID="TB_SitePassword" runat="server" TextMode="Password" />
<asp:CheckBox ID="CB_Cookies" runat="server" Text="记住密码" />
<asp:Button ID="ButtonSite" runat="server" Text="进入" OnClick="Site_Login_Click" />
</asp:Panel>
<asp:Panel ID="PanelUser" runat="server">
用户名 <asp:TextBox ID="TB_UserName" runat="server" />
密码 <asp:TextBox ID="TB_Password" runat="server" TextMode="Password" />
<asp:Button ID="ButtonUser" runat="server" Text="登录" OnClick="User_Login_Click" />
</asp:Panel>
</form>
</body>
</html>
