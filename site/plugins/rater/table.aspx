<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Rater.Table" %>
<html>
<head><meta charset="utf-8" /><title>评审指标 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Repeater ID="RepeaterShowTable" runat="server"><ItemTemplate>
<div class="item"><b><%# Eval("Name") %></b> (<%# Eval("Num") %>, <%# ParentCount(Eval("ID").ToString()) %> 项)
<asp:Repeater runat="server" DataSource='<%# ShowParent(Eval("ID").ToString()) %>'><ItemTemplate>
<p class="sub"><%# Eval("Name") %> <%# Eval("Content1") %> (<%# Eval("Num") %>)</p>
</ItemTemplate></asp:Repeater></div>
</ItemTemplate></asp:Repeater>
<asp:Panel ID="PanelDefault" runat="server">
总得分 <z:CTextBox ID="TB_CountNum" runat="server" />
评分表 <z:CTextBox ID="TB_Table" runat="server" />
评语 <z:CTextBox ID="TB_Content" runat="server" TextMode="MultiLine" />
<asp:Button ID="ButtonInput" runat="server" Text="提交" OnClick="Input_Click" />
</asp:Panel>
</form>
</body>
</html>
