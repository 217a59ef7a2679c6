<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Common.User" %>
<html>
<head><meta charset="utf-8" /><title>用户 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="user"><a href="?action=show&amp;id=<%# Eval("ID") %>"><%# Eval("Name") %></a></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelShow" runat="server">
<asp:Repeater ID="RepeaterShow" runat="server"><ItemTemplate>
<h2><%# Eval("Name") %> (<%# Eval("UserName") %>)</h2>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="RepeaterLog" runat="server"><ItemTemplate>
<p class="log"><%# Eval("Type") %> <%# Eval("TableName") %> <%# Eval("InputDate") %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageLog" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelUpdate" runat="server">
姓名 <z:CTextBox ID="TB_Name" runat="server" />
密码 <z:CTextBox ID="TB_Password" runat="server" ControlType="Password" />
<asp:Button ID="ButtonUpdate" runat="server" Text="修改" OnClick="Update_Click" />
</asp:Panel>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" />
</form>
</body>
</html>
