<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Admin.RaterTable" %>
<html>
<head><meta charset="utf-8" /><title>评审指标 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=insert">添加</a>
<table class="tree"><%= Tree() %></table>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="row"><%# Eval("ID") %> <%# Eval("Name") %>
<a href="?action=show&amp;id=<%# Eval("ID") %>">查看</a> <a href="?action=update&amp;id=<%# Eval("ID") %>">修改</a> <a href="?action=copy&amp;id=<%# Eval("ID") %>">复制</a> <a href="?action=delete&amp;id=<%# Eval("ID") %>">删除</a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelManage" runat="server">
ParentID <z:CTextBox ID="TB_ParentID" runat="server" />
Name <z:CTextBox ID="TB_Name" runat="server" />
Recommend <z:CTextBox ID="TB_Recommend" runat="server" />
Content1 <z:CTextBox ID="TB_Content1" runat="server" />
Content2 <z:CTextBox ID="TB_Content2" runat="server" />
Num <z:CTextBox ID="TB_Num" runat="server" />
OrderNum <z:CTextBox ID="TB_OrderNum" runat="server" />
InputDate <z:CTextBox ID="TB_InputDate" runat="server" />
<asp:Button ID="ButtonManage" runat="server" Text="保存" OnClick="Manage_Click" />
</asp:Panel>
</form>
</body>
</html>
