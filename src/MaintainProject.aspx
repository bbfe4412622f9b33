<%@ Page Language="C#" CodeFile="MaintainProject.aspx.cs" Inherits="Project_MaintainProject" %>
<head runat="server"><meta charset="utf-8" /></head>
<form runat="server">
<asp:Label ID="lblProjectName" runat="server" />
发起人：<asp:Label ID="lblProjectEditor" runat="server" />
已筹<asp:Label ID="lblTotalBackAmount" runat="server" />元，达成<asp:Label ID="lblBackAmountPercentage" runat="server" />，支持<asp:Label ID="lblBackCount" runat="server" />次，剩余<asp:Label ID="lblDueDays" runat="server" />天
<asp:GridView ID="gvBackReport" runat="server" />
<asp:GridView ID="gvRewardReport" runat="server" />
<asp:GridView ID="gvSourceReport" runat="server" />
已支持的回报：<asp:DropDownList ID="ddlRewardList" runat="server" />
<asp:Panel ID="pnlSurveyRpt" runat="server">
调查截止日期：<asp:TextBox ID="txtDeadline" runat="server" />
<asp:RequiredFieldValidator ID="rfvDeadline" runat="server" ControlToValidate="txtDeadline" ErrorMessage="请填写截止日期" />
<asp:CompareValidator ID="rgvDeadline" runat="server" ControlToValidate="txtDeadline" Operator="DataTypeCheck" Type="Date" ErrorMessage="日期格式不正确" />
<asp:Button ID="btnCreateRpt" runat="server" Text="创建调查" OnClick="btnCreateRpt_Click" />
</asp:Panel>
<asp:Panel ID="pnlSurveyFinish" runat="server" Visible="false">
调查：<asp:Literal ID="litCreateDate" runat="server" />至<asp:Literal ID="litDeadLine" runat="server" />
<asp:Button ID="btnDownloadRpt" runat="server" Text="下载" OnClick="btnDownloadRpt_Click" />
<asp:Panel ID="panRepList" runat="server" Visible="false">
<asp:Repeater ID="repSurveyReport" runat="server"><ItemTemplate><p><%# Eval("NickName") %> <%# Eval("BackAmount") %> <%# Eval("Address") %></p></ItemTemplate></asp:Repeater>
</asp:Panel>
</asp:Panel>
<asp:Label ID="lblMessage" runat="server" />
</form>
