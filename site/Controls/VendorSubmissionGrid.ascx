<%@ Control Language="C#" AutoEventWireup="true" Inherits="SharedControls.VendorSubmissionGrid" %>
<%-- The vendor's submissions to a document, one row per response (headings without paragraphs as plain rows). The mail icon
     opens the messenger of the heading (ShowMessenger); changed values are sent through RadAjaxPanel1 as
     "ACTION|responseID|FIELD|value" (RadAjaxPanel1_AjaxRequest); RadEditor1 edits a response's text (SAVEEDITOR). --%>
<telerik:RadCodeBlock ID="RadCodeBlock1" runat="server"><script type="text/javascript">
    var VendorSubmissionGrid = {
        send: function (action, id, field, value) { $find('<%= RadAjaxPanel1.ClientID %>').ajaxRequest(action + '|' + id + '|' + field + '|' + value); return false; },
        onHeadingItemClientClicking: function (projectId, headingId, vendorId, what, responseId) {
            if (what == 'MESSENGER')
                window.open('ShowMessenger.aspx?ProjectID=' + projectId + '&HeadingID=' + headingId + '&SelectedVendorID=' + vendorId, 'MESSENGER', 'width=900,height=700,resizable=yes,scrollbars=yes');
            return false;
        },
        Save: function (id, field, value) { return this.send('SAVERESPONSE', id, field, value); },
        ResponseCurrencyUpdated: function (id, list) { return this.send('UPDATECURRENCY', id, 'CURRENCY', list.value); },
        CompliantChecking: function (id, list) { return this.send('UPDATECOMPLIANT', id, 'COMPLIANCE', list.value); },
        ShowEditor: function (id) {
            document.getElementById('vsgEditorID').value = id;
            $find('<%= RadEditor1.ClientID %>').set_html(document.getElementById('Content_' + id).innerHTML);
            document.getElementById('vsgEditor').style.display = '';
            return false;
        },
        SaveEditor: function () { return this.send('SAVEEDITOR', document.getElementById('vsgEditorID').value, 'TEXT', ''); }
    };
</script></telerik:RadCodeBlock>
<telerik:RadToolTipManager ID="RadToolTipManager1" runat="server" OnAjaxUpdate="RadToolTipManager1_AjaxUpdate" />
<telerik:RadAjaxPanel ID="RadAjaxPanel1" runat="server" OnAjaxRequest="RadAjaxPanel1_AjaxRequest">
<telerik:RadGrid ID="RadGrid1" runat="server" AutoGenerateColumns="false" OnItemDataBound="RadGrid1_ItemDataBound">
  <MasterTableView DataKeyNames="ResponseID" AutoGenerateColumns="false">
    <Columns>
      <telerik:GridTemplateColumn UniqueName="Heading" HeaderText="Heading"><ItemTemplate>
        <span id="Heading_<%# Eval("ResponseID") %>"><%# Eval("HeadingName") %></span>
        <%# (bool)Eval("HasRequirement") ? GetButtons((int)Eval("ResponseID")) : "" %>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="Requirement" HeaderText="Requirement"><ItemTemplate>
        <asp:Panel ID="PanelRequirement" runat="server"><asp:Image ID="imgPreview" runat="server" AlternateText="Requirement" /></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="Compliance" HeaderText="Compliance"><ItemTemplate>
        <asp:DropDownList ID="DropDownListCompliance" runat="server"><asp:ListItem Value="0" Text="Select compliance" /><asp:ListItem Value="1" Text="Comply fully" /><asp:ListItem Value="2" Text="Cannot comply" /></asp:DropDownList>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="Response" HeaderText="Response"><ItemTemplate>
        <asp:Panel ID="PanelResponse" runat="server">
          <div id="ViewContent_<%# Eval("ResponseID") %>" class="<%# (bool)Eval("HasRequirement") ? GetVisibilityClass((int)Eval("ResponseID")) : "" %>"><span id="Content_<%# Eval("ResponseID") %>"><%# Eval("ResponseText") %></span></div>
          <asp:Image ID="imgResponse" runat="server" AlternateText="Response" />
        </asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="LocalComponent" HeaderText="Local component"><ItemTemplate>
        <asp:Panel ID="PanelLocalComponent" runat="server"><input type="text" size="8" value="<%# Eval("LocalCost") %>" onchange="VendorSubmissionGrid.Save(<%# Eval("ResponseID") %>, 'LOCALCOSTCOMPONENT', this.value);" /></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="ForeignComponent" HeaderText="Foreign component"><ItemTemplate>
        <asp:Panel ID="PanelForeignComponent" runat="server">
          <asp:DropDownList ID="DropDownListForex" runat="server" DataTextField="Symbol" DataValueField="ID" />
          <input type="text" size="8" value="<%# Eval("ForeignCost") %>" onchange="VendorSubmissionGrid.Save(<%# Eval("ResponseID") %>, 'LOCALPRICE', this.value);" />
        </asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="Units" HeaderText="Units"><ItemTemplate>
        <asp:Panel ID="PanelUnits" runat="server">
          <asp:Panel ID="PanelEditUnits" runat="server"><input type="text" size="5" value="<%# Eval("Units") %>" onchange="VendorSubmissionGrid.Save(<%# Eval("ResponseID") %>, 'UNIT', this.value);" /> <%# Eval("UomName") %></asp:Panel>
          <asp:Panel ID="PanelShowUnits" runat="server"><%# Eval("Units") %> <%# Eval("UomName") %></asp:Panel>
        </asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="Price" HeaderText="Price"><ItemTemplate>
        <div id="divPricing" runat="server"><div id="totalDiv_<%# Eval("ResponseID") %>"><%# (bool)Eval("PriceRequired") ? GetPrice((int)Eval("ResponseID")) : "" %></div></div>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="DeliveryDate" HeaderText="Delivery date"><ItemTemplate>
        <asp:Panel ID="PanelDeliveryDate" runat="server"><%# (bool)Eval("DeliveryRequired") ? GetDeliveryRequirement((int)Eval("ResponseID")) + "<br />" : "" %><span id="DeliveryContent_<%# Eval("ResponseID") %>"><%# (bool)Eval("DeliveryRequired") ? GetDeliveryDateString((int)Eval("ResponseID")) : "" %></span></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="RelativeDelivery" HeaderText="Delivery (days)"><ItemTemplate>
        <asp:Panel ID="PanelRelativeDelivery" runat="server"><input type="text" size="4" id="DeliveryDays_<%# Eval("ResponseID") %>" value="<%# Eval("DeliveryDays") %>" onchange="VendorSubmissionGrid.Save(<%# Eval("ResponseID") %>, 'DELIVERYDAYS', this.value);" /></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="CommissioningDate" HeaderText="Commissioning date"><ItemTemplate>
        <asp:Panel ID="PanelCommissioningDate" runat="server"><%# (bool)Eval("CommissioningRequired") ? GetCommissioningRequirement((int)Eval("ResponseID")) + "<br />" : "" %><span id="CommissioningContent_<%# Eval("ResponseID") %>"><%# (bool)Eval("CommissioningRequired") ? GetCommissioningDateString((int)Eval("ResponseID")) : "" %></span></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
      <telerik:GridTemplateColumn UniqueName="RelativeCommissioning" HeaderText="Commissioning (days)"><ItemTemplate>
        <asp:Panel ID="PanelRelativeCommissioning" runat="server"><input type="text" size="4" id="CommissioningDays_<%# Eval("ResponseID") %>" value="<%# Eval("CommissioningDays") %>" onchange="VendorSubmissionGrid.Save(<%# Eval("ResponseID") %>, 'COMMISSIONINGDAYS', this.value);" /></asp:Panel>
      </ItemTemplate></telerik:GridTemplateColumn>
    </Columns>
  </MasterTableView>
</telerik:RadGrid>
<div id="vsgEditor" style="display:none">
  <input type="hidden" id="vsgEditorID" value="0" />
  <telerik:RadEditor ID="RadEditor1" runat="server" Height="200px" />
  <a href="javascript:void(0);" onclick="return VendorSubmissionGrid.SaveEditor();">Save</a>
</div>
<telerik:RadCalendar ID="RadCalendar1" runat="server" Visible="false" />
</telerik:RadAjaxPanel>
