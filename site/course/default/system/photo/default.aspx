<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Photo" %>
<html>
<head><meta charset="utf-8" /><title>相册 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<div class="<%= PhotoBrowse() %>">
<asp:Panel ID="PanelDefault" runat="server">
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="album"><a href="?action=class&amp;id=<%# Eval("ID") %>"><img src="imagethum.ashx?src=<%# Pic(Eval("ID").ToString()) %>&amp;w=120&amp;h=90" /> <%# Eval("Name") %></a></p>
</ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelClass" runat="server">
<asp:Repeater ID="RepeaterClass" runat="server"><ItemTemplate>
<p class="photo"><a href="../../<%# Eval("Pic") %>"><img src="imagethum.ashx?src=<%# Eval("Pic") %>&amp;w=120&amp;h=90" /> <%# Eval("Name") %></a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageClass" runat="server" />
</asp:Panel>
</div>
</form>
</body>
</html>
