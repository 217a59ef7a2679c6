<%@ Page Language="C#" Inherits="Zalmetec.Gongxiang.UI.Admin.GuestBook" %>
<html>
<head><meta charset="utf-8" /><title>留言管理 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=insert">添加</a>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="row"><%# Eval("ID") %> <%# Eval("Name") %>: <%# Eval("Content") %> / <%# Eval("ReContent") %>
<a href="?action=show&amp;id=<%# Eval("ID") %>">查看</a> <a href="?action=update&amp;id=<%# Eval("ID") %>">修改</a> <a href="?action=copy&amp;id=<%# Eval("ID") %>">复制</a> <a href="?action=delete&amp;id=<%# Eval("ID") %>">删除</a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelManage" runat="server">
Name <z:CTextBox ID="TB_Name" runat="server" />
Content <z:CTextBox ID="TB_Content" runat="server" />
ReContent <z:CTextBox ID="TB_ReContent" runat="server" />
<asp:Button ID="ButtonManage" runat="server" Text="保存" OnClick="Manage_Click" />
</asp:Panel>
</form>
</body>
</html>
