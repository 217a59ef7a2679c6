<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Vocabulary" %>
<html>
<head><meta charset="utf-8" /><title>词汇 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="word"><b><%# Eval("Title2") %></b> <%# Eval("Title1") %>: <%# Eval("Content") %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</form>
<form action="default.aspx"><input name="keyword" /><input type="submit" value="查找" /></form>
</body>
</html>
