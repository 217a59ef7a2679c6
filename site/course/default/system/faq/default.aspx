<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Faq" %>
<html>
<head><meta charset="utf-8" /><title>答疑 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=insert">提问</a>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="question"><a href="?action=show&amp;id=<%# Eval("ID") %>"><%# Eval("Title") %></a>
<%# IsAdmin ? "<a href=\"?action=update&amp;id=" + Eval("ID") + "\">回答</a> <a href=\"?action=delete&amp;id=" + Eval("ID") + "\">删除</a>" : "" %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageShow" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelInsert" runat="server">
标题 <z:CTextBox ID="TB_Title" runat="server" />
内容 <z:CTextBox ID="TB_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonInsert" runat="server" Text="提问" OnClick="Insert_Click" />
</asp:Panel>
<asp:Panel ID="PanelShow" runat="server">
<h2><%= Dr["Title"] %></h2><p><%= Dr["Content"] %></p><p class="answer"><%= Dr["ReContent"] %></p>
</asp:Panel>
<asp:Panel ID="PanelUpdate" runat="server">
回答 <asp:TextBox ID="TB_ReContent" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonUpdate" runat="server" Text="回答" OnClick="Update_Click" />
</asp:Panel>
</form>
</body>
</html>
