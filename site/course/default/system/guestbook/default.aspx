<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.GuestBook" %>
<html>
<head><meta charset="utf-8" /><title>留言 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<asp:Repeater ID="RepeaterShow" runat="server"><ItemTemplate>
<div class="post"><b><%# Eval("Name") %></b>: <%# Eval("Content") %> <i><%# Eval("ReContent") %></i>
<%# IsAdmin ? "<a href=\"?action=update&amp;id=" + Eval("ID") + "\">回复</a> <a href=\"?action=delete&amp;id=" + Eval("ID") + "\">删除</a>" : "" %></div>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageShow" runat="server" />
姓名 <z:CTextBox ID="TB_Name" runat="server" />
内容 <z:CTextBox ID="TB_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonInsert" runat="server" Text="留言" OnClick="Insert_Click" />
</asp:Panel>
<asp:Panel ID="PanelUpdate" runat="server">
回复 <asp:TextBox ID="TB_ReContent" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonUpdate" runat="server" Text="回复" OnClick="Update_Click" />
</asp:Panel>
</form>
</body>
</html>
