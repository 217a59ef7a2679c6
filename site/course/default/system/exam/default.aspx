<%@ Page Language="C#" Inherits="Zalmetec.Jingpin.UI.Plugins.Exam" %>
<html>
<head><meta charset="utf-8" /><title>在线考试 - <%= Zalmetec.Framework.Utils.CAppSettings.SiteName %></title></head>
<body>
<form runat="server">
<asp:Panel ID="PanelDefault" runat="server">
试卷 <z:CDropDownList ID="DDL_Class" runat="server" Name="C_ExamClass" ControlType="TableName" Order="OrderNum desc" />
<asp:Button ID="ButtonShow" runat="server" Text="开始考试" OnClick="Show_Click" />
</asp:Panel>
<asp:Panel ID="PanelShow" runat="server">
<asp:Repeater ID="RepeaterDanxuanShow" runat="server"><HeaderTemplate><h3>单选题</h3></HeaderTemplate><ItemTemplate>
<p class="question"><%# Eval("Title") %> <input type="radio" name="<%# Eval("ID") %>" value="A" />A <input type="radio" name="<%# Eval("ID") %>" value="B" />B <input type="radio" name="<%# Eval("ID") %>" value="C" />C <input type="radio" name="<%# Eval("ID") %>" value="D" />D
<asp:Label ID="LabelResults" runat="server" Visible="false" Text='<%# "答案：" + Eval("Answer") %>' /></p>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="RepeaterDuoxuanShow" runat="server"><HeaderTemplate><h3>多选题</h3></HeaderTemplate><ItemTemplate>
<p class="question"><%# Eval("Title") %> <input type="checkbox" name="<%# Eval("ID") %>" value="A" />A <input type="checkbox" name="<%# Eval("ID") %>" value="B" />B <input type="checkbox" name="<%# Eval("ID") %>" value="C" />C <input type="checkbox" name="<%# Eval("ID") %>" value="D" />D
<asp:Label ID="LabelResults" runat="server" Visible="false" Text='<%# "答案：" + Eval("Answer") %>' /></p>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="RepeaterPanduanShow" runat="server"><HeaderTemplate><h3>判断题</h3></HeaderTemplate><ItemTemplate>
<p class="question"><%# Eval("Title") %> <input type="radio" name="<%# Eval("ID") %>" value="对" />对 <input type="radio" name="<%# Eval("ID") %>" value="错" />错
<asp:Label ID="LabelResults" runat="server" Visible="false" Text='<%# "答案：" + Eval("Answer") %>' /></p>
</ItemTemplate></asp:Repeater>
<asp:Repeater ID="RepeaterTiankongShow" runat="server"><HeaderTemplate><h3>填空题</h3></HeaderTemplate><ItemTemplate>
<p class="question"><%# Eval("Title") %> <input type="text" name="<%# Eval("ID") %>" />
<asp:Label ID="LabelResults" runat="server" Visible="false" Text='<%# "答案：" + Eval("Answer") %>' /></p>
</ItemTemplate></asp:Repeater>
<asp:Label ID="LabelAnswer" runat="server" CssClass="score" />
<asp:Literal ID="LiteralAnswer" runat="server" />
<asp:Button ID="ButtonAnswer" runat="server" Text="交卷" OnClick="Answer_Click" />
<asp:Button ID="ButtonReset" runat="server" Text="重新开始" OnClick="Reset_Click" />
</asp:Panel>
</form>
</body>
</html>
