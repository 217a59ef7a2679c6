<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Task" %>
<html>
<head><meta charset="utf-8" /><title>作业 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=insert">提交作业</a>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="task"><a href="?action=show&amp;id=<%# Eval("ID") %>"><%# Eval("Title") %></a> <a href="?action=user&amp;id=<%# Eval("UserID") %>"><%# UserName(Eval("UserID").ToString()) %></a>
<%# IsAdmin ? "<a href=\"?action=update&amp;id=" + Eval("ID") + "\">批改</a> <a href=\"?action=delete&amp;id=" + Eval("ID") + "\">删除</a>" : "" %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelShow" runat="server">
<asp:Repeater ID="RepeaterShow" runat="server"><ItemTemplate>
<h2><%# Eval("Title") %></h2><p><%# Eval("Content") %></p><p class="review"><%# Eval("ReContent") %></p>
</ItemTemplate></asp:Repeater>
</asp:Panel>
<asp:Panel ID="PanelInsert" runat="server">
<asp:Repeater ID="RepeaterTaskClass" runat="server"><ItemTemplate><span class="class"><%# Eval("Name") %></span> </ItemTemplate></asp:Repeater>
分类 <z:CDropDownList ID="DDL_ClassID" runat="server" />
标题 <z:CTextBox ID="TB_Title" runat="server" />
内容 <z:CTextBox ID="TB_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonInsert" runat="server" Text="提交" OnClick="Insert_Click" />
</asp:Panel>
<asp:Panel ID="PanelUpdate" runat="server">
批改 <z:CTextBox ID="TB_ReContent" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonUpdate" runat="server" Text="保存" OnClick="Update_Click" />
</asp:Panel>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" Visible="<%# IsLogin %>" />
</form>
</body>
</html>
