<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Data" %>
<html>
<head><meta charset="utf-8" /><title>资料 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
<a href="?action=upload">上传</a>
<asp:Repeater ID="RepeaterDefault" runat="server"><ItemTemplate>
<p class="file"><a href="<%# Eval("Content") %>"><%# Eval("Title") %></a>
<%# IsAdmin ? "<a href=\"?action=delete&amp;id=" + Eval("ID") + "\">删除</a>" : "" %></p>
</ItemTemplate></asp:Repeater>
<z:CPageSql ID="PageDefault" runat="server" />
</asp:Panel>
<asp:Panel ID="PanelUpload" runat="server">
<asp:PlaceHolder ID="PlaceHolderInsert" runat="server">
标题 <z:CTextBox ID="TB_Title" runat="server" />
文件 <z:CTextBox ID="TB_Content" runat="server" />
</asp:PlaceHolder>
<asp:Button ID="ButtonInsert" runat="server" Text="上传" OnClick="Insert_Click" />
</asp:Panel>
<asp:Button ID="ButtonLoginout" runat="server" Text="退出" OnClick="Loginout_Click" Visible="<%# IsLogin %>" />
</form>
</body>
</html>
