<%@ Page Language="C#" AutoEventWireup="true" Inherits="NormeLin.SetupWizard" MasterPageFile="~/App_Master/Admin.master" Title="Setup wizard" meta:resourcekey="PageResource1" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<h1><asp:Label ID="LabelMyNormeLinsHeading" runat="server" meta:resourcekey="LabelMyNormeLinsHeadingResource1" Text="Setup wizard" /> <uc:HelpControl ID="HelpControl1" runat="server" /></h1>
<telerik:RadToolTip ID="rttDesc" runat="server" TargetControlID="RadTabStrip1" Position="BottomCenter" />
<telerik:RadTabStrip ID="RadTabStrip1" runat="server" MultiPageID="RadMultiPage1" SelectedIndex="0">
    <Tabs>
        <telerik:RadTab Text="Company" PageViewID="RadPageView1" />
        <telerik:RadTab Text="Security" PageViewID="RadPageView5" />
        <telerik:RadTab Text="Approvals" PageViewID="RadPageView2" />
        <telerik:RadTab Text="Summary" PageViewID="RadPageView3" />
        <telerik:RadTab Text="Finish" PageViewID="RadPageView4" />
    </Tabs>
</telerik:RadTabStrip>
<telerik:RadMultiPage ID="RadMultiPage1" runat="server" SelectedIndex="0">
    <telerik:RadPageView ID="RadPageView1" runat="server">
        <p><asp:Label ID="labelPageView1" runat="server" meta:resourcekey="labelPageView1Resource1" Text="Welcome to elreNo. These steps set up the company, security and approval settings." /></p>
        <p><asp:Label ID="elreNo" runat="server" /> <asp:Label ID="Compare" runat="server" /></p>
        <table class="Form">
            <tr><td><asp:Label ID="LabelCompanyName" runat="server" meta:resourcekey="LabelCompanyNameResource1" Text="Company name" /></td><td><asp:TextBox ID="txtCompanyName" runat="server" MaxLength="200" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCompanyName" ValidationGroup="Setup" Text="*" /></td></tr>
            <tr><td><asp:Label ID="Label11" runat="server" meta:resourcekey="Label11Resource1" Text="Administrator e-mail address" /></td><td><asp:TextBox ID="txtAdminEmailAddress" runat="server" MaxLength="200" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtAdminEmailAddress" ValidationGroup="Setup" Text="*" /></td></tr>
            <tr><td><asp:Label ID="lblCurrency" runat="server" meta:resourcekey="lblCurrencyResource1" Text="Default currency" /></td><td><asp:DropDownList ID="ddlCurrency" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ddlCurrency" ValidationGroup="Setup" Text="*" /></td></tr>
            <tr><td><asp:Label ID="lblLanguage" runat="server" meta:resourcekey="lblLanguageResource1" Text="Default language" /></td><td><asp:DropDownList ID="ddlLanguage" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="ddlLanguage" ValidationGroup="Setup" Text="*" /></td></tr>
            <tr><td><asp:Label ID="lblTimeZone" runat="server" meta:resourcekey="lblTimeZoneResource1" Text="Time zone" /></td><td><asp:DropDownList ID="ddlTimeZone" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="ddlTimeZone" ValidationGroup="Setup" Text="*" /></td></tr>
        </table>
        <p><asp:Label ID="LabelCompulsoryText" runat="server" meta:resourcekey="LabelCompulsoryTextResource1" Text="* required" /></p>
        <asp:Button ID="ButtonNext" runat="server" OnClick="ButtonNext_Click" ValidationGroup="Setup" meta:resourcekey="ButtonNextResource1" Text="Next &gt;" />
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView5" runat="server">
        <p><asp:Label ID="labelPageView5" runat="server" meta:resourcekey="labelPageView5Resource1" Text="Security" /></p>
        <table class="Form">
            <tr><td><asp:Label ID="Label2" runat="server" meta:resourcekey="Label2Resource1" Text="Vendors may register themselves" /></td><td><asp:CheckBox ID="ckAllowVendor" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label6" runat="server" meta:resourcekey="Label6Resource1" Text="Passwords expire after" /></td><td><asp:TextBox ID="txtPasswordExpiry" runat="server" Columns="5" /> <asp:Label ID="Label7" runat="server" meta:resourcekey="Label7Resource1" Text="days (0: never)" /></td></tr>
            <tr><td><asp:Label ID="Label8" runat="server" meta:resourcekey="Label8Resource1" Text="Enforce a minimum password length" /></td><td><asp:CheckBox ID="ckMinimumLength" runat="server" AutoPostBack="true" OnCheckedChanged="ckMinimumLength_CheckedChanged" /> <asp:TextBox ID="txtPasswordLength" runat="server" Columns="5" /></td></tr>
            <tr><td><asp:Label ID="Label9" runat="server" meta:resourcekey="Label9Resource1" Text="Require upper and lower case letters" /></td><td><asp:CheckBox ID="ckRequireUpperLowercase" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label10" runat="server" meta:resourcekey="Label10Resource1" Text="Require non-alphabetic characters" /></td><td><asp:CheckBox ID="ckRequireNonAlphabetic" runat="server" /></td></tr>
        </table>
        <asp:Button ID="Button8" runat="server" OnClick="ButtonBack_Click" CausesValidation="false" meta:resourcekey="Button8Resource1" Text="&lt; Back" /> <asp:Button ID="Button9" runat="server" OnClick="ButtonNext_Click" CausesValidation="false" meta:resourcekey="Button9Resource1" Text="Next &gt;" />
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView2" runat="server">
        <p><asp:Label ID="labelPageView2" runat="server" meta:resourcekey="labelPageView2Resource1" Text="Approvals" /></p>
        <p><asp:Literal ID="Literal1" runat="server" Text="Choose the approvals a new tender needs by default." /></p>
        <table class="Form">
            <tr><td><asp:Literal ID="Literal2" runat="server" Text="Publication approval by the project team" /></td><td id="Td6" runat="server"><asp:CheckBox ID="CheckBoxTeamApproval" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="Literal3" runat="server" Text="Publication approval by purchasing" /></td><td><asp:CheckBox ID="CheckBoxPurchasingApproval" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="Literal4" runat="server" Text="AFE approval" /></td><td><asp:CheckBox ID="CheckBoxAFEApproval" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="Literal5" runat="server" Text="Bid opening approval" /></td><td><asp:CheckBox ID="CheckBoxBidOpeningApproval" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="Literal6" runat="server" Text="Award approval" /></td><td><asp:CheckBox ID="CheckBoxAwardApproval" runat="server" /></td></tr>
        </table>
        <asp:Button ID="Button2" runat="server" OnClick="ButtonBack_Click" CausesValidation="false" meta:resourcekey="Button2Resource1" Text="&lt; Back" /> <asp:Button ID="Button1" runat="server" OnClick="ButtonNext_Click" CausesValidation="false" meta:resourcekey="Button1Resource1" Text="Next &gt;" />
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView3" runat="server">
        <p><asp:Label ID="labelPageView3" runat="server" meta:resourcekey="labelPageView3Resource1" Text="Summary: save the settings below." /></p>
        <table class="Form">
            <tr><td><asp:Label ID="Label1" runat="server" meta:resourcekey="Label1Resource1" Text="Company name" /></td><td><asp:Label ID="lblCompanyName" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label12" runat="server" meta:resourcekey="Label12Resource1" Text="Administrator" /></td><td><asp:Label ID="lblAdministrator" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label3" runat="server" meta:resourcekey="Label3Resource1" Text="Currency" /></td><td><asp:Label ID="lblSelectedCurrency" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label4" runat="server" meta:resourcekey="Label4Resource1" Text="Language" /></td><td><asp:Label ID="lblSelectedLanguage" runat="server" /></td></tr>
            <tr><td><asp:Label ID="Label5" runat="server" meta:resourcekey="Label5Resource1" Text="Time zone" /></td><td><asp:Label ID="lblSelectedTimeZone" runat="server" /></td></tr>
        </table>
        <asp:Button ID="Button3" runat="server" OnClick="ButtonBack_Click" CausesValidation="false" meta:resourcekey="Button3Resource1" Text="&lt; Back" /> <asp:Button ID="Button7" runat="server" OnClick="Button7_Click" CausesValidation="false" meta:resourcekey="Button7Resource1" Text="Save" /> <asp:Button ID="Button4" runat="server" OnClick="ButtonNext_Click" CausesValidation="false" meta:resourcekey="Button4Resource1" Text="Next &gt;" />
    </telerik:RadPageView>
    <telerik:RadPageView ID="RadPageView4" runat="server">
        <p><asp:Label ID="labelPageView4" runat="server" meta:resourcekey="labelPageView4Resource1" Text="The setup is complete. Next steps:" /></p>
        <ul>
            <li><asp:Literal ID="Literal7" runat="server" Text="Add users: " /><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/ManageUsers.aspx" Text="Users" /></li>
            <li><asp:Literal ID="Literal8" runat="server" Text="Company settings: " /><asp:HyperLink ID="btnSubcribeMgr0" runat="server" NavigateUrl="~/ShowCompanySetting.aspx" Text="Settings" /></li>
            <li><asp:Literal ID="Literal9" runat="server" Text="Your profile: " /><asp:HyperLink ID="btnSubcribeMgr1" runat="server" NavigateUrl="~/UserProfile.aspx" Text="Profile" /></li>
            <li><asp:Literal ID="Literal10" runat="server" Text="Tenders: " /><asp:HyperLink ID="btnSubcribeMgr" runat="server" NavigateUrl="~/Tenderlist.aspx?TenderType=1" Text="Tenders" /></li>
        </ul>
        <asp:Button ID="Button5" runat="server" OnClick="ButtonBack_Click" CausesValidation="false" meta:resourcekey="Button5Resource1" Text="&lt; Back" /> <asp:Button ID="Button6" runat="server" OnClick="Button6_Click" CausesValidation="false" meta:resourcekey="Button6Resource1" Text="Finish" />
    </telerik:RadPageView>
</telerik:RadMultiPage>
</asp:Content>
