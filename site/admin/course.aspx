<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Admin.Course" %>
<html>
<head><meta charset="utf-8" /><title>课程管理 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=insert">添加</a>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="row"><%# Eval("ID") %> <%# Eval("Name") %> <%# Eval("DirName") %> <%# Eval("DataBase") %>
<a href="?action=show&amp;id=<%# Eval("ID") %>">查看</a> <a href="?action=update&amp;id=<%# Eval("ID") %>">修改</a> <a href="?action=copy&amp;id=<%# Eval("ID") %>">复制</a> <a href="?action=delete&amp;id=<%# Eval("ID") %>">删除</a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelManage" runat="server">
Name <z:CTextBox ID="TB_Name" runat="server" />
DirName <z:CTextBox ID="TB_DirName" runat="server" />
Email <z:CTextBox ID="TB_Email" runat="server" />
DataBase <z:CTextBox ID="TB_DataBase" runat="server" />
SiteWWW <z:CTextBox ID="TB_SiteWWW" runat="server" />
类型 <z:CRadioButtonList ID="DDL_IsGuqiu" runat="server" RepeatLayout="Flow"><asp:ListItem Value="0" Selected="True">托管</asp:ListItem><asp:ListItem Value="1">外部</asp:ListItem></z:CRadioButtonList>
<asp:Panel ID="PanelAccount" runat="server">
Name1 <z:CTextBox ID="TB_Name1" runat="server" />
UserName <z:CTextBox ID="TB_UserName" runat="server" />
UserPassword <z:CTextBox ID="TB_UserPassword" runat="server" />
</asp:Panel>
<asp:Button ID="ButtonManage" runat="server" Text="保存" OnClick="Manage_Click" />
</asp:Panel>
</form>
</body>
</html>
