using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Site.Tests
{
    /// <summary>The tenders job: create a tender, give it a vendor, reach its approvers, list it and read its pages, through the running site.</summary>
    public class TendersTests
    {
        /// <summary>An RFx type (its tenders need the publication approval by the project team: OPTION9) and a currency, which a
        /// new tender must name (the site's settings pages add them).</summary>
        static Dictionary<string, string> Tender(string name, int publishInDays, int closeInDays)
        {
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE WHERE OPTION9 = 1");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID, OPTION9) VALUES (N'Request for tender', 1, 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            return new Dictionary<string, string> {
                { "TextRFTName", name }, { "DropDownListRFTType", rfx.ToString() },
                { "DropDownListCurrency", SiteClient.Sql("SELECT MIN(CURRENCY_ID) FROM CURRENCY").ToString() },
                { "CalPublicationDate", DateTime.Today.AddDays(publishInDays).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(closeInDays).ToString("yyyy-MM-dd 17:00") } };
        }

        static string Alert(SiteClient site)
        {
            // every alert the page raises (the page also defines one of its own in a function)
            List<string> all = new List<string>();
            foreach (Match m in Regex.Matches(site.Html, @"alert\('(.*?)'\)")) all.Add(m.Groups[1].Value);
            return string.Join("\n", all.ToArray());
        }

        [Fact]
        public void TenderIsCreatedGivenAVendorAndListed()
        {
            string name = "Tender " + Guid.NewGuid().ToString("N").Substring(0, 8);
            string vendorUser = "Vendor" + name.Substring(7);
            int unit = Convert.ToInt32(SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Supplier " + name));
            int user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Val', @l, @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", vendorUser, "@u", unit));

            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender(name, 1, 8));
            Assert.Contains("ShowProject.aspx?ProjectID=", site.Url);
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            Assert.Contains(name, site.Html);

            // the vendor: its unit ("by vendor", the radio button the page starts with), then its user
            Dictionary<string, string> vendor = new Dictionary<string, string> { { "ProjectVendorRole1$VendorBy", "rbtUnit" }, { "ProjectVendorRole1$ddlUnits", unit.ToString() } };
            site.PostBack("ProjectVendorRole1$ddlUnits", vendor);
            vendor["ProjectVendorRole1$ddlUsers"] = user.ToString();
            site.PostBack("ProjectVendorRole1$ddlUsers", vendor);
            Assert.Contains("Supplier " + name, site.Html);
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @p AND UNIT_ID = @u", "@p", project, "@u", unit)));

            // the tender priced (the prime vendor's pricing of its scope), a second vendor through a panel: its unit gets that pricing
            object scope = SiteClient.Sql("INSERT INTO HEADING (NAME, PARENT_ID, PROJECT_ID, SORT_ORDER, HEADING_TYPE_ID) VALUES (N'Scope', 0, @p, 1, 12); SELECT CAST(SCOPE_IDENTITY() AS int)", "@p", project);
            SiteClient.Sql("INSERT INTO PRICING (PROJECT_ID, HEADING_ID, VENDOR_UNIT_ID, TRACKID) VALUES (@p, @h, 1, 1)", "@p", project, "@h", scope);
            object unit2 = SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Panelist " + name);
            object user2 = SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Pat', @l, @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", "Panelist" + name.Substring(7), "@u", unit2);
            object panel = SiteClient.Sql("INSERT INTO PANEL (NAME) VALUES (@n); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Panel " + name);
            SiteClient.Sql("INSERT INTO VENDOR_PANEL_LINK (PANEL_ID, VENDOR_USER_ID) VALUES (@p, @u)", "@p", panel, "@u", user2);
            vendor = new Dictionary<string, string> { { "ProjectVendorRole1$VendorBy", "rbtPanel" } };
            site.PostBack("ProjectVendorRole1$rbtPanel", vendor);
            vendor["ProjectVendorRole1$ddlUnits"] = panel.ToString();
            site.PostBack("ProjectVendorRole1$ddlUnits", vendor);
            vendor["ProjectVendorRole1$ddlUsers"] = user2.ToString();
            site.PostBack("ProjectVendorRole1$ddlUsers", vendor);
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PRICING WHERE PROJECT_ID = @p AND HEADING_ID = @h AND VENDOR_UNIT_ID = @u", "@p", project, "@h", scope, "@u", unit2)));

            // the publication approvers are set from the to-do list
            site.PostBack("LinkButtonConfigureTA");
            Assert.Contains("ManageApprovals.aspx", site.Url);
            Assert.Contains("Publication approvers (project team)", site.Html);

            site.Get("Tenderlist.aspx?TenderType=1");
            site.PostBack("btnSearch", new Dictionary<string, string> { { "TextBoxSearch", name } });
            Assert.Contains(name, site.Html);
            site.Get("ShowTimeline.aspx?ProjectID=" + project);
            Assert.Contains("Tender created", site.Html);
        }

        /// <summary>A vendor user is given its own roles on a tender in preparation: one that is no vendor's role (the role list
        /// refuses it) leaves the others given, not an error page.</summary>
        [Fact]
        public void VendorWithANonVendorRoleAmongItsOwnIsGivenTheOthers()
        {
            string name = "Tender " + Guid.NewGuid().ToString("N").Substring(0, 8);
            int unit = Convert.ToInt32(SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Supplier " + name));
            int user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Val', @l, @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", "Vendor" + name.Substring(7), "@u", unit));
            SiteClient.Sql("INSERT INTO USER_ROLE_LINK (ROLE_ID, USER_ID) VALUES (7, @u)", "@u", user);   // Vendor Tender Manager
            SiteClient.Sql("INSERT INTO USER_ROLE_LINK (ROLE_ID, USER_ID) VALUES (16, @u)", "@u", user);  // Project Viewer, no vendor's role

            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender(name, 1, 8));
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            site.Invite(unit, user);
            Assert.Equal(200, site.Status);
            Assert.Contains("Supplier " + name, site.Html);
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND USER_ID = @u AND ROLE_ID = 7", "@p", project, "@u", user)));
        }

        /// <summary>A tender through its approvals (awaiting publication, 4) whose publication day has come is opened (6) when saved.</summary>
        [Fact]
        public void AwaitingTenderInsideItsPublicationWindowIsOpenedOnSave()
        {
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            Dictionary<string, string> tender = Tender("Tender " + Guid.NewGuid().ToString("N").Substring(0, 8), 0, 8);
            tender["CalPublicationDate"] = DateTime.Today.ToString("yyyy-MM-dd 00:00");
            site.PostBack("LinkButtonSaveChanges", tender);
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            SiteClient.Sql("UPDATE PROJECT SET PROJECT_STATUS_ID = 2, APPROVAL_STATUS_ID = 4, PA_STATUS = 3 WHERE PROJECT_ID = @p", "@p", project);

            site.Get("EditProject.aspx?ProjectID=" + project);
            site.PostBack("LinkButtonSaveChanges");
            Assert.Equal(6, Convert.ToInt32(SiteClient.Sql("SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = @p", "@p", project)));
        }

        [Fact]
        public void TenderWithoutNameOrWithClosingBeforePublicationIsRefused()
        {
            string name = "Bad " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            Dictionary<string, string> values = Tender("", 5, 2);
            site.PostBack("LinkButtonSaveChanges", values);
            Assert.Contains("The name must not be empty.", Alert(site));
            Assert.Contains("The closing date must be after the publication date.", Alert(site));

            values["TextRFTName"] = name;
            site.PostBack("LinkButtonSaveChanges", values);
            Assert.Contains("closing date", Alert(site));
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM PROJECT WHERE NAME = @n", "@n", name)));
        }

        [Fact]
        public void ApprovalNeedsTheApproversPassword()
        {
            string name = "Approval " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender(name, 1, 8));
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;

            site.Get("ShowApproval.aspx?ProjectID=" + project + "&ApprovalType=1");
            site.PostBack("ckConfirm", new Dictionary<string, string> { { "ckConfirm", "on" } });
            site.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "wrong" }, { "ckConfirm", "on" } });
            Assert.Equal("The password is not correct.", Alert(site));
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND APPROVE_PUBLICATION IS NOT NULL", "@p", project)));
        }

        /// <summary>A deferred tender (ShowProject's Defer) is in the Deferred list; a tender still in preparation is not.</summary>
        [Fact]
        public void DeferredTenderIsInTheDeferredList()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender("Kept " + tag, 1, 8));
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender("Deferred " + tag, 1, 8));
            site.PostBack("LinkButtonDefer");

            site.Get("Tenderlist.aspx?TenderType=14");
            site.PostBack("btnSearch", new Dictionary<string, string> { { "TextBoxSearch", tag } });
            Assert.Contains("Deferred " + tag, site.Html);
            Assert.DoesNotContain("Kept " + tag, site.Html);
        }

        /// <summary>The left menu's In preparation (admin's own tenders) lists a tender admin makes: admin is on no team and
        /// takes the tenders of its units.</summary>
        [Fact]
        public void AdminsNewTenderIsInItsPreparationList()
        {
            string name = "Mine " + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender(name, 1, 8));

            site.Get("Tenderlist.aspx?TenderType=2&MyItems=1");
            site.PostBack("btnSearch", new Dictionary<string, string> { { "TextBoxSearch", name } });
            Assert.Contains(">" + name + "</a>", site.Html);
        }

        /// <summary>A visitor's Published tenders, opened from the menu, lists an open published tender, not an invitation-only, a
        /// deferred one or one in preparation (no page of this job publishes a tender: the phase is set as CorrespondenceTender does).</summary>
        [Fact]
        public void VisitorsPublishedListShowsOpenPublishedTendersOnly()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            foreach (string name in new[] { "Preparation " + tag, "Open " + tag, "Invited " + tag, "Deferred " + tag })
            {
                Dictionary<string, string> values = Tender(name, 1, 8);
                values["DropDownListOpenClosed"] = name.StartsWith("Invited") ? "0" : "1";
                site.Get("EditProject.aspx");
                site.PostBack("LinkButtonSaveChanges", values);
                if (!name.StartsWith("Preparation"))
                    SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 6, PROJECT_STATUS_ID = 2 WHERE NAME = @n", "@n", name);
            }
            site.PostBack("LinkButtonDefer");

            SiteClient visitor = new SiteClient();
            visitor.Get("Default.aspx");
            visitor.Get(Regex.Match(visitor.Html, "<li id='liPublicTenders'><a href='([^']+)'").Groups[1].Value);
            visitor.PostBack("btnSearch", new Dictionary<string, string> { { "TextBoxSearch", tag } });
            Assert.Contains(">Open " + tag + "</a>", visitor.Html);
            Assert.DoesNotContain("Preparation " + tag, visitor.Html);
            Assert.DoesNotContain("Invited " + tag, visitor.Html);
            Assert.DoesNotContain("Deferred " + tag, visitor.Html);
        }

        /// <summary>The left menu's New template entry (listed where the licence has templates) opens the template form.</summary>
        [Fact]
        public void MenusNewTemplateEntryOpensTheTemplateForm()
        {
            XmlDocument menu = new XmlDocument();
            menu.Load(Path.Combine(Path.GetDirectoryName(new Uri(typeof(TendersTests).Assembly.CodeBase).LocalPath), "../../../site/App_Data/LeftMenu.xml"));
            SiteClient site = SiteClient.Admin();
            site.Get(menu.SelectSingleNode("LeftMenu/item[ID='liAddNewTemplate']/navigateurl").InnerText);
            Assert.Equal(200, site.Status);
            Assert.Equal("New template", site.Text("NewProjectHeading"));
        }

        /// <summary>ShowProject's add-document link, then ProjectComparison: a document of each of two tenders, side by side as trees.</summary>
        [Fact]
        public void TwoTendersAreComparedByTheirDocuments()
        {
            SiteClient site = SiteClient.Admin();
            string type = SiteClient.Sql("SELECT MIN(HEADING_TYPE_ID) FROM HEADING_TYPE WHERE NAME = N'Document'").ToString();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            string[] project = new string[2], document = new string[2];
            for (int i = 0; i < 2; i++)
            {
                site.Get("EditProject.aspx");
                site.PostBack("LinkButtonSaveChanges", Tender("Compare " + i + " " + tag, 1, 8));
                project[i] = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
                site.PostBack("LinkButtonAddDocument");
                Assert.Contains("EditDocument.aspx", site.Url);
                site.PostBack("LinkButtonSaveChanges", new Dictionary<string, string> { { "TextDocumentName", "Spec " + i + " " + tag }, { "DropDownListDocumentType", type } });
                document[i] = Regex.Match(site.Url, @"DocumentID=(\d+)").Groups[1].Value;
            }

            site.Get("ProjectComparison.aspx?ProjectID=" + project[0]);
            site.PostBack("ddlProjects", new Dictionary<string, string> { { "ddlProjects", project[1] } });
            Assert.Contains("Spec 1 " + tag, site.Html);
            site.PostBack("Content$ButtonAction", new Dictionary<string, string> { { "Content$hdButtonAction", "RADGRID1ROWSELECTED|" + project[0] + "|" + document[0] } });
            site.PostBack("Content$ButtonAction", new Dictionary<string, string> { { "Content$hdButtonAction", "RADGRID2ROWSELECTED|0|" + document[1] } });
            Assert.Contains("data-text=\"Spec 0 " + tag + "\"", site.Html);
            Assert.Contains("data-text=\"Spec 1 " + tag + "\"", site.Html);
        }

        /// <summary>A new tender whose approver in the given role (6 project team, 3 AFE approver) is admin; returns its ID.</summary>
        static string TenderApprovedByAdmin(SiteClient site, string name, int role)
        {
            site.Get("EditProject.aspx");
            site.PostBack("LinkButtonSaveChanges", Tender(name, 1, 8));
            string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER) VALUES (1, @p, @r, @s, 0)", "@p", project, "@r", role, "@s", DateTime.Today.AddDays(-1));
            return project;
        }

        /// <summary>The progress page lists the publication approvers, then who approved, when, with the comment (admin is the
        /// approver: ManageApprovals offers no user below id 3, and a further active internal user would break the demo licence).</summary>
        [Fact]
        public void PublicationApprovalIsListedOnTheProgressPage()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = TenderApprovedByAdmin(site, "Progress " + tag, 6);
            string admin = SiteClient.Sql("SELECT FIRSTNAME + ' ' + LASTNAME FROM [USER] WHERE USER_ID = 1").ToString();

            site.Get("ShowProjectProgressStatus.aspx?ProjectID=" + project);
            Assert.Contains("<td>" + admin + "</td>", site.Html);
            Assert.DoesNotContain("Approved by", site.Html);
            site.Get("ShowApproval.aspx?ProjectID=" + project + "&ApprovalType=1");
            site.PostBack("ckConfirm", new Dictionary<string, string> { { "ckConfirm", "on" } });
            site.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "admin" }, { "ckConfirm", "on" }, { "txtComment", "Agreed " + tag } });
            site.Get("ShowProjectProgressStatus.aspx?ProjectID=" + project);
            Assert.Contains("Approved by", site.Html);
            Assert.Contains("<td>Agreed " + tag + "</td>", site.Html);
        }

        /// <summary>An AFE approver is asked to approve, and has the tender in its AFE approvals, while an approver before it whose
        /// role on the tender has ended has not approved (that one is siteadmin: no further user is made, as above).</summary>
        [Fact]
        public void AFEApproverIsAskedWhileAnEndedApproverBeforeItHasNotApproved()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = TenderApprovedByAdmin(site, "AFE " + tag, 3);
            SiteClient.Sql("UPDATE USER_PROJECT_ROLE_LINK SET APPROVAL_ORDER = 2 WHERE PROJECT_ID = @p AND USER_ID = 1", "@p", project);
            SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, ENDING, APPROVAL_ORDER) VALUES (3, @p, 3, @s, @e, 1)", "@p", project, "@s", DateTime.Today.AddDays(-3), "@e", DateTime.Today.AddDays(-1));
            SiteClient.Sql("UPDATE PROJECT SET AFE_STATUS = 2, OPTION11 = 1, PROJECT_STATUS_ID = 2 WHERE PROJECT_ID = @p", "@p", project);
            try
            {
                site.Get("ShowProject.aspx?ProjectID=" + project);
                Assert.Contains("LinkButtonApproveFinance", site.Html);
                site.Get("MyNormeLin.aspx");
                Assert.Contains("AFE " + tag, site.Html);
            }
            finally
            {
                SiteClient.Sql("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = 3 AND PROJECT_ID = @p", "@p", project);
            }
        }

        /// <summary>The supplementary AFE approval (ShowApproval, type 6) lists the tender's AFE approvers and records the approval
        /// (admin is the approver, as above).</summary>
        [Fact]
        public void SupplementaryAFEApprovalListsTheAFEApprovers()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = TenderApprovedByAdmin(site, "Supplementary " + tag, 3);
            string admin = SiteClient.Sql("SELECT FIRSTNAME + ' ' + LASTNAME FROM [USER] WHERE USER_ID = 1").ToString();

            site.Get("ShowApproval.aspx?ProjectID=" + project + "&ApprovalType=6");
            Assert.Contains("<td>" + admin + "</td>", site.Html);
            site.PostBack("ckConfirm", new Dictionary<string, string> { { "ckConfirm", "on" } });
            site.PostBack("btnApprove", new Dictionary<string, string> { { "txtBPassword", "admin" }, { "ckConfirm", "on" }, { "txtComment", "Within budget " + tag } });
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND ROLE_ID = 3 AND APPROVE_FINANCE IS NOT NULL", "@p", project)));
        }

        /// <summary>After closing, a committee member (role 4) who has approved the award but not the opening leaves the
        /// approvers (ManageApprovals, type 4) while another member still has both approvals to give.</summary>
        [Fact]
        public void CommitteeMemberWhoApprovedTheAwardIsRemovedFromTheApprovers()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = TenderApprovedByAdmin(site, "Committee " + tag, 4);
            SiteClient.Sql("UPDATE PROJECT SET OPTION12 = 1, OPTION13 = 1, PUBLICATION_TO = @t WHERE PROJECT_ID = @p", "@t", DateTime.Today.AddDays(-1), "@p", project);
            SiteClient.Sql("UPDATE USER_PROJECT_ROLE_LINK SET APPROVE_AWARDING = @t WHERE PROJECT_ID = @p", "@t", DateTime.Today, "@p", project);
            SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER) VALUES (3, @p, 4, @s, 1)", "@p", project, "@s", DateTime.Today.AddDays(-1));
            string link = SiteClient.Sql("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND USER_ID = 1", "@p", project).ToString();
            try
            {
                site.Get("ManageApprovals.aspx?ProjectID=" + project + "&ApprovalType=4");
                // a browser posts no choice for the users' list, whose change would clear the approver's
                site.PostBack("ListBoxApprovers", new Dictionary<string, string> { { "ListBoxUsers", "" }, { "ListBoxApprovers", link } });
                string remove = site.NameOf("btnRemove");
                site.PostBack(null, new Dictionary<string, string> { { "ListBoxUsers", "" }, { "ListBoxApprovers", link }, { remove + ".x", "1" }, { remove + ".y", "1" } });
                Assert.Equal("", Alert(site));
                Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND ROLE_ID = 4", "@p", project)));
            }
            finally
            {
                // siteadmin's tenders are counted by the reports' tests
                SiteClient.Sql("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = 3 AND PROJECT_ID = @p", "@p", project);
            }
        }

        /// <summary>The award approval (ShowApproval, type 5) is rejected by a committee member who has still to approve it, not
        /// by one who has approved it already: the tender stays in the award approval (9) until then, then goes back to
        /// negotiation (8). The one still to approve is siteadmin, as above.</summary>
        [Fact]
        public void AwardIsRejectedOnlyByACommitteeMemberStillToApprove()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteClient site = SiteClient.Admin();
            string project = TenderApprovedByAdmin(site, "Rejected " + tag, 4);
            SiteClient.Sql("UPDATE USER_PROJECT_ROLE_LINK SET APPROVE_AWARDING = @t WHERE PROJECT_ID = @p", "@t", DateTime.Today, "@p", project);
            SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER) VALUES (3, @p, 4, @s, 1)", "@p", project, "@s", DateTime.Today.AddDays(-1));
            SiteClient.Sql("UPDATE PROJECT SET PROJECT_STATUS_ID = 2, APPROVAL_STATUS_ID = 9 WHERE PROJECT_ID = @p", "@p", project);
            const string phase = "SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = @p";
            try
            {
                site.Get("ShowApproval.aspx?ProjectID=" + project + "&ApprovalType=5");
                site.PostBack("btnReject", new Dictionary<string, string> { { "txtBPassword", "admin" }, { "txtComment", "Too dear" } });
                Assert.Equal(9, Convert.ToInt32(SiteClient.Sql(phase, "@p", project)));

                SiteClient member = new SiteClient();
                member.Login("siteadmin", "siteadmin");
                member.Get("ShowApproval.aspx?ProjectID=" + project + "&ApprovalType=5");
                member.PostBack("btnReject", new Dictionary<string, string> { { "txtBPassword", "siteadmin" }, { "txtComment", "Too dear" } });
                Assert.Equal(8, Convert.ToInt32(SiteClient.Sql(phase, "@p", project)));
            }
            finally
            {
                SiteClient.Sql("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = 3 AND PROJECT_ID = @p", "@p", project);
            }
        }

        /// <summary>ManageApprovals opened for the internal bid opening (type 39) or the award (type 5) makes the user added a
        /// committee member (role 4) and lists it (siteadmin is added, as above).</summary>
        [Fact]
        public void BidOpeningOrAwardApproverAddedIsACommitteeMember()
        {
            foreach (int type in new[] { 39, 5 })
            {
                SiteClient site = SiteClient.Admin();
                site.Get("EditProject.aspx");
                site.PostBack("LinkButtonSaveChanges", Tender("Committee " + type + " " + Guid.NewGuid().ToString("N").Substring(0, 8), 1, 8));
                string project = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
                try
                {
                    site.Get("ManageApprovals.aspx?ProjectID=" + project + "&ApprovalType=" + type);
                    site.PostBack("ListBoxUsers", new Dictionary<string, string> { { "ListBoxUsers", "3" }, { "ListBoxApprovers", "" } });
                    string add = site.NameOf("btnAdd");
                    site.PostBack(null, new Dictionary<string, string> { { "ListBoxUsers", "3" }, { "ListBoxApprovers", "" }, { add + ".x", "1" }, { add + ".y", "1" } });
                    object link = SiteClient.Sql("SELECT USER_PROJECT_ROLE_LINK_ID FROM USER_PROJECT_ROLE_LINK WHERE PROJECT_ID = @p AND USER_ID = 3 AND ROLE_ID = 4", "@p", project);
                    Assert.NotNull(link);
                    Assert.Contains("<option value=\"" + link + "\">", site.Html);
                }
                finally
                {
                    SiteClient.Sql("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = 3 AND PROJECT_ID = @p", "@p", project);
                }
            }
        }
    }
}
