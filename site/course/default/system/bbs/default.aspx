<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Bbs" %>
<html>
<head><meta charset="utf-8" /><title>论坛 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="board"><a href="?action=class&amp;id=<%# Eval("ID") %>"><%# Eval("Name") %></a></p>
</ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelClass" runat="server">
<asp:Repeater ID="RepeaterList" runat="server"><ItemTemplate>
<p class="topic"><a href="?action=show&amp;id=<%# Eval("ID") %>&amp;class=<%# Eval("ClassID") %>"><%# Eval("Title") %></a> <%# UserName(Eval("UserID").ToString()) %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageShow" runat="server" />
<asp:PlaceHolder ID="PlaceHolderInsert" runat="server" Visible="<%# IsLogin %>">
标题 <z:CTextBox ID="TB_Title" runat="server" />
内容 <z:CTextBox ID="TB_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonInsert" runat="server" Text="发表" OnClick="Insert_Click" />
</asp:PlaceHolder>
</asp:Panel>
<asp:Panel ID="PanelShow" runat="server">
<asp:Repeater ID="RepeaterShow" runat="server"><ItemTemplate>
<h2><%# Eval("Title") %></h2><p class="post"><%# Eval("Content") %> - <%# UserName(Eval("UserID").ToString()) %></p>
<%# IsAdmin ? "<a href=\"?action=delete&amp;id=" + Eval("ID") + "\">删除</a>" : "" %>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="RepeaterReShow" runat="server"><ItemTemplate>
<p class="reply"><%# Eval("Content") %> - <%# UserName(Eval("UserID").ToString()) %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageReShow" runat="server" />
<asp:PlaceHolder ID="PlaceHolderRe" runat="server" Visible="<%# IsLogin %>">
回复 <z:CTextBox ID="RE_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonRe" runat="server" Text="回复" OnClick="Re_Click" />
</asp:PlaceHolder>
</asp:Panel>
<asp:Panel ID="PanelSearch" runat="server">
<asp:Repeater ID="RepeaterSearch" runat="server"><ItemTemplate>
<p class="topic"><a href="?action=show&amp;id=<%# Eval("ID") %>&amp;class=<%# Eval("ClassID") %>"><%# Eval("Title") %></a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageSearch" runat="server" />
</asp:Panel>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" Visible="<%# IsLogin %>" />
</form>
<form action="default.aspx"><input type="hidden" name="action" value="search" /><input name="keyword" /><input type="submit" value="搜索" /></form>
</body>
</html>
