<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Rater.Main" %>
<html>
<head><meta charset="utf-8" /><title>评审课程 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<a href="userpwd.aspx">修改密码</a>
<asp:Repeater ID="RepeaterShowCourse" runat="server"><ItemTemplate>
<p class="course"><a href="<%# CourseSite(Eval("IsGuqiu").ToString(), Eval("DirName").ToString(), Eval("SiteWWW").ToString()) %>"><%# Eval("Name") %></a> <%# IsRater(Eval("ID").ToString()) %></p>
</ItemTemplate></asp:Repeater>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" />
</form>
</body>
</html>
