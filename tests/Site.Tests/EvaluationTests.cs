using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The evaluation job: two vendors' priced responses compared in the evaluation reports, and the cheapest awarded
    /// per item, through the running site.</summary>
    public class EvaluationTests
    {
        const string Accepted = "SELECT COUNT(*) FROM RESPONSE WHERE HEADING_ID = @h AND VENDOR_ID = @v AND ACCEPT > 0";

        /// <summary>A tender in preparation made on the site (EditProject's save); its id.</summary>
        static int NewTender(SiteClient site, string name)
        {
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            Dictionary<string, string> tender = new Dictionary<string, string> {
                { "TextRFTName", name }, { "DropDownListRFTType", rfx.ToString() }, { "DropDownListCurrency", "1" },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } };
            site.AsAdmin(() => { site.Get("EditProject.aspx"); site.PostBack("LinkButtonSaveChanges", tender); });
            return Convert.ToInt32(Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value);
        }

        /// <summary>A tender made on the site, its bids open (being evaluated); vendors Alpha and Beta and a document with two
        /// priced headings are rows the bid pages would write: Alpha is cheaper on steel (10 to 20), Beta on concrete (15 to 30).
        /// ids: tender, document, steel, concrete, Alpha, Beta.</summary>
        static int[] EvaluatedTender(SiteClient site, string name)
        {
            int p = NewTender(site, name);

            const string unit = "INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)";
            int alpha = Convert.ToInt32(SiteClient.Sql(unit, "@n", "Alpha " + name));
            int beta = Convert.ToInt32(SiteClient.Sql(unit, "@n", "Beta " + name));
            foreach (int u in new[] { alpha, beta })
                SiteClient.Sql("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, SUBMISSION_STATUS, INCLUDE, INSPECT) VALUES (@p, @u, 0, 1, 0)", "@p", p, "@u", u);
            const string heading = "INSERT INTO HEADING (NAME, PARENT_ID, PROJECT_ID, SORT_ORDER, HEADING_TYPE_ID, VENDOR_PRICE_REQ) VALUES (@n, @parent, @p, @s, @t, @req); SELECT CAST(SCOPE_IDENTITY() AS int)";
            int doc = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Price schedule", "@parent", 0, "@p", p, "@s", 1, "@t", 13, "@req", 0));
            int steel = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Steel", "@parent", doc, "@p", p, "@s", 1, "@t", 2, "@req", 1));
            int concrete = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Concrete", "@parent", doc, "@p", p, "@s", 2, "@t", 2, "@req", 1));
            const string price = "INSERT INTO RESPONSE (PROJECT_ID, HEADING_ID, VENDOR_ID, PRICE, LOCAL_PRICE, UNITS, INCLUDE, ACCEPT, CURRENCY_ID, RESPONSE_OPTION) VALUES (@p, @h, @v, @price, @price, 10, 1, 0, 1, N'Default')";
            SiteClient.Sql(price, "@p", p, "@h", steel, "@v", alpha, "@price", 10m);
            SiteClient.Sql(price, "@p", p, "@h", concrete, "@v", alpha, "@price", 30m);
            SiteClient.Sql(price, "@p", p, "@h", steel, "@v", beta, "@price", 20m);
            SiteClient.Sql(price, "@p", p, "@h", concrete, "@v", beta, "@price", 15m);
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 8 WHERE PROJECT_ID = @p", "@p", p);
            return new[] { p, doc, steel, concrete, alpha, beta };
        }

        /// <summary>Awards the document's cheapest responses from its detail page. The page asks for no login, so a session another
        /// admin login took over would award as nobody: sign in again until the given response is accepted.</summary>
        static void AwardCheapest(SiteClient site, int doc, bool onlyShortlisted, int heading, int vendor)
        {
            for (int i = 0; i < 3 && Convert.ToInt32(SiteClient.Sql(Accepted, "@h", heading, "@v", vendor)) == 0; i++)
            {
                site.Login("admin", "admin");
                site.Get("ShowEvaluationReportDetail.aspx?DocumentID=" + doc + "&EvaluationReportType=1&OnlyShortlisted=" + onlyShortlisted + "&EFAincluded=false");
                site.PostBack("btnAwardCheapest");
            }
        }

        static int AcceptedCount(int heading, int vendor)
        {
            return Convert.ToInt32(SiteClient.Sql(Accepted, "@h", heading, "@v", vendor));
        }

        [Fact]
        public void EvaluationReportsShowBothVendorsAndTheCheapestIsAwarded()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            string name = "Evaluated " + Guid.NewGuid().ToString("N").Substring(0, 8);
            int[] t = EvaluatedTender(site, name);

            // the pricing comparison lists both vendors' totals: Alpha 100 + 300, Beta 200 + 150
            site.AsAdmin(() => site.Get("ShowEvaluationCombine.aspx?ProjectID=" + t[0] + "&ReportType=1"));
            Assert.Matches("Alpha " + name + "(?s).*Beta " + name + ".*USD400.00.*USD350.00", site.Html);

            // its document row opens the report detail; the evaluation factor setting is at its default (no factor box): EFAincluded=false
            Match row = Regex.Match(site.Html, "onDocumentClientClicking\\((\\d+),(\\d+), &#39;(\\w+)&#39;\\)");
            site.AsAdmin(() => site.Get("ShowEvaluationReportDetail.aspx?DocumentID=" + row.Groups[1].Value + "&EvaluationReportType=" + row.Groups[2].Value
                + "&OnlyShortlisted=" + row.Groups[3].Value + "&EFAincluded=false"));
            Assert.Equal(200, site.Status);
            Assert.Contains("Steel", site.Html);

            // award the cheapest per item: Alpha's steel and Beta's concrete are accepted, the others not
            AwardCheapest(site, t[1], false, t[2], t[4]);
            Assert.Equal(1, AcceptedCount(t[2], t[4]));
            Assert.Equal(0, AcceptedCount(t[2], t[5]));
            Assert.Equal(1, AcceptedCount(t[3], t[5]));
            Assert.Equal(0, AcceptedCount(t[3], t[4]));
        }

        [Fact]
        public void OnlyShortlistedVendorsAreAwarded()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            int[] t = EvaluatedTender(site, "Shortlisted " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // the buyer shortlists both on the tender's page, then unticks Alpha: Alpha's bid stands as submitted (0), Beta alone is shortlisted (2)
            const string link = "SELECT UNIT_PROJECT_LINK_ID FROM UNIT_PROJECT_LINK WHERE PROJECT_ID = @p AND UNIT_ID = @u";
            object alpha = SiteClient.Sql(link, "@p", t[0], "@u", t[4]), beta = SiteClient.Sql(link, "@p", t[0], "@u", t[5]);
            site.AsAdmin(() =>
            {
                site.Get("ShowProject.aspx?ProjectID=" + t[0]);
                site.PostBack("LinkButtonShortListVendor");
                foreach (string change in new[] { "UPDATE|" + alpha, "UPDATE|" + beta, "DELETE|" + alpha })
                    site.PostBack("ProjectStatusManager1$RadAjaxPanel1", null, change);
            });
            const string status = "SELECT SUBMISSION_STATUS FROM UNIT_PROJECT_LINK WHERE UNIT_PROJECT_LINK_ID = @l";
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql(status, "@l", alpha)));
            Assert.Equal(2, Convert.ToInt32(SiteClient.Sql(status, "@l", beta)));
            site.AsAdmin(() => site.Get("ShowVendorBidEvaluation.aspx?ProjectID=" + t[0]));
            Assert.Matches("Alpha [^<]*</td><td><span[^>]*><input[^>]*chkShortList\" disabled=\"disabled\" />(?s).*Beta [^<]*</td><td><span[^>]*><input[^>]*chkShortList\" disabled=\"disabled\" checked", site.Html);

            // Beta alone is shortlisted: it gets the steel too, though Alpha's is cheaper
            AwardCheapest(site, t[1], true, t[2], t[5]);
            Assert.Equal(1, AcceptedCount(t[2], t[5]));
            Assert.Equal(0, AcceptedCount(t[2], t[4]));
        }

        [Fact]
        public void AVendorThatBidNothingIsNotAwardedOnceTheCommitteeApproves()
        {
            SiteClient site = SiteClient.Admin();
            int[] t = EvaluatedTender(site, "Declined " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // Alpha, cheaper on steel, submitted no bid here and inspects for another tender; the committee approves the winning bid
            int other = NewTender(site, "Inspected " + Guid.NewGuid().ToString("N").Substring(0, 8));
            SiteClient.Sql("UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = 1 WHERE PROJECT_ID = @p AND UNIT_ID = @u", "@p", t[0], "@u", t[4]);
            SiteClient.Sql("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, SUBMISSION_STATUS, INCLUDE, INSPECT) VALUES (@p, @u, -1, 0, 1)", "@p", other, "@u", t[4]);
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 9 WHERE PROJECT_ID = @p", "@p", t[0]);
            AwardCheapest(site, t[1], false, t[2], t[5]);
            Assert.Equal(1, AcceptedCount(t[2], t[5]));
            Assert.Equal(0, AcceptedCount(t[2], t[4]));
        }

        [Fact]
        public void ScoreGivenOnAnAwardedResponseShowsInTheScoreDetails()
        {
            SiteClient site = SiteClient.Admin();
            int[] t = EvaluatedTender(site, "Scored " + Guid.NewGuid().ToString("N").Substring(0, 8));
            // a closed tender whose steel asks for a response and carries 10 commercial points, both vendors shortlisted, Alpha's cheaper steel awarded
            SiteClient.Sql("UPDATE HEADING SET POINTS = 10, RESPONSE_REQUIRED = 1 WHERE HEADING_ID = @h", "@h", t[2]);
            object paragraph = SiteClient.Sql("INSERT INTO PARAGRAPH (NAME, PROJECT_ID) VALUES (N'Supply as specified', @p); SELECT CAST(SCOPE_IDENTITY() AS int)", "@p", t[0]);
            SiteClient.Sql("INSERT INTO PARAGRAPH_HEADING_LINK (HEADING_ID, PARAGRAPH_ID, SORT_ORDER, ORDER_OF, PARAGRAPH_SELECTED) VALUES (@h, @par, 1, 1, 1)", "@h", t[2], "@par", paragraph);
            SiteClient.Sql("UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = 2 WHERE PROJECT_ID = @p", "@p", t[0]);
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = 7 WHERE PROJECT_ID = @p", "@p", t[0]);
            AwardCheapest(site, t[1], true, t[2], t[4]);
            string response = "ShowNegotiation.aspx?ProjectID=" + t[0] + "&HeadingID=" + t[2] + "&SelectedVendorID=" + t[4];
            const string Scored = "SELECT COUNT(*) FROM USER_RESPONSE_LINK l INNER JOIN RESPONSE r ON r.RESPONSE_ID = l.RESPONSE_ID WHERE r.HEADING_ID = @h AND l.C_SCORE = @s";

            // more than the item's points is refused
            site.AsAdmin(() => { site.Get(response); site.PostBack("btnUpdateScore", new Dictionary<string, string> { { "txtScore", "11" } }); });
            Assert.Contains("The score must be between 0 and 10.", site.Html);
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql(Scored, "@h", t[2], "@s", 11)));

            site.AsAdmin(() => { site.Get(response); site.PostBack("btnUpdateScore", new Dictionary<string, string> { { "txtScore", "8" } }); });
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql(Scored, "@h", t[2], "@s", 8)));
            site.AsAdmin(() => site.Get("ShowScoreDetailPage.aspx?ProjectID=" + t[0]));
            Assert.Contains("8/10", site.Html);
            Assert.Contains("'SUBMISSION'", site.Html);
        }

        /// <summary>The bid evaluation's score charts take a vendor with two options on a scored item, neither accepted nor
        /// named Default (its first option is scored).</summary>
        [Fact]
        public void BidEvaluationShowsAVendorWithTwoOptionsNeitherAcceptedNorDefault()
        {
            SiteClient site = SiteClient.Admin();
            string name = "Options " + Guid.NewGuid().ToString("N").Substring(0, 8);
            int[] t = EvaluatedTender(site, name);
            SiteClient.Sql("UPDATE HEADING SET POINTS = 10 WHERE HEADING_ID = @h", "@h", t[2]);
            SiteClient.Sql("UPDATE RESPONSE SET RESPONSE_OPTION = N'Option 1' WHERE HEADING_ID = @h AND VENDOR_ID = @v", "@h", t[2], "@v", t[4]);
            SiteClient.Sql("INSERT INTO RESPONSE (PROJECT_ID, HEADING_ID, VENDOR_ID, PRICE, LOCAL_PRICE, UNITS, INCLUDE, ACCEPT, CURRENCY_ID, RESPONSE_OPTION) VALUES (@p, @h, @v, 12, 12, 10, 1, 0, 1, N'Option 2')", "@p", t[0], "@h", t[2], "@v", t[4]);
            site.AsAdmin(() => site.Get("ShowVendorBidEvaluation.aspx?ProjectID=" + t[0]));
            Assert.Equal(200, site.Status);
            Assert.Contains("Alpha " + name, site.Html);
        }

        [Fact]
        public void VendorReadsItsOwnBidReport()
        {
            SiteClient site = SiteClient.Admin();
            string name = "Reported " + Guid.NewGuid().ToString("N").Substring(0, 8);
            int[] t = EvaluatedTender(site, name);
            string login = "ada" + name.Substring(9);
            int user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Ada', N'Alpha', @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", login, "@u", t[4]));
            try
            {
                string hash = BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(user + "secret"))).Replace("-", "");
                SiteClient.Sql("UPDATE [USER] SET PASSWORD = @pw WHERE USER_ID = @id", "@pw", hash, "@id", user);
                SiteClient.Sql("INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING) VALUES (@u, @p, 7, @s)", "@u", user, "@p", t[0], "@s", DateTime.Today.AddDays(-1));
                SiteClient vendor = new SiteClient();
                vendor.Login(login, "secret");
                vendor.Get("VendorReports.aspx?ProjectID=" + t[0]);
                // its own total under its name, the other vendor's under a number only, dearest first
                Assert.Matches("<td>Alpha " + name + "</td><td>USD 400.00</td></tr><tr><td>V\\d</td><td>USD 350.00</td>", vendor.Html);
                Assert.DoesNotContain("Beta " + name, vendor.Html);

                // its bid report charts the steel it priced, which a paragraph makes an item to answer: priced, no compliance asked
                object paragraph = SiteClient.Sql("INSERT INTO PARAGRAPH (NAME, PROJECT_ID) VALUES (N'Supply as specified', @p); SELECT CAST(SCOPE_IDENTITY() AS int)", "@p", t[0]);
                SiteClient.Sql("INSERT INTO PARAGRAPH_HEADING_LINK (HEADING_ID, PARAGRAPH_ID, SORT_ORDER, ORDER_OF, PARAGRAPH_SELECTED) VALUES (@h, @par, 1, 1, 1)", "@h", t[2], "@par", paragraph);
                vendor.Get("ShowVendorBidReport.aspx?ProjectID=" + t[0]);
                Assert.Equal(200, vendor.Status);
                Assert.Contains("No compliant specified", vendor.Html);
            }
            finally
            {
                SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @u", "@u", user);
            }
        }

        /// <summary>The Reports page's phase overview counts a team member's tenders per phase, one in preparation and one
        /// awarded with "Select winning bid"; its preparation view lists the one in preparation. The team member is siteadmin, put
        /// on both teams on the tenders' page (a role without an end date).</summary>
        [Fact]
        public void ReportsCountATeamMembersTendersPerPhase()
        {
            SiteClient site = SiteClient.Admin();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            int prepared = NewTender(site, "Prepared " + tag);
            int[] t = EvaluatedTender(site, "Won " + tag);
            try
            {
                // published (no page of this job publishes it); Alpha alone shortlisted and given the cheapest prices, then picked as the winner
                SiteClient.Sql("UPDATE PROJECT SET PROJECT_STATUS_ID = 2 WHERE PROJECT_ID = @p; UPDATE UNIT_PROJECT_LINK SET SUBMISSION_STATUS = 2 WHERE PROJECT_ID = @p AND UNIT_ID = @u", "@p", t[0], "@u", t[4]);
                AwardCheapest(site, t[1], true, t[2], t[4]);
                Dictionary<string, string> winner = new Dictionary<string, string> { { "DropDownListSelectWinningBid", t[4].ToString() }, { "TextBox1", "admin" } };
                site.AsAdmin(() =>
                {
                    site.Get("ShowProject.aspx?ProjectID=" + t[0]);
                    foreach (string step in new[] { "LinkButtonSelectWinningBid", "DropDownListSelectWinningBid", "LinkButtonSelectBidConfirm", "btnWinningBidConfirm" })
                        site.PostBack(step, winner);
                });
                Assert.Equal(10, Convert.ToInt32(SiteClient.Sql("SELECT APPROVAL_STATUS_ID FROM PROJECT WHERE PROJECT_ID = @p", "@p", t[0])));
                foreach (int p in new[] { prepared, t[0] })
                    site.AsAdmin(() => { site.Get("ShowProject.aspx?ProjectID=" + p); site.PostBack("ProjectUserRole1$ddlUsers", new Dictionary<string, string> { { "ProjectUserRole1$ddlUsers", "3" } }); });

                SiteClient member = new SiteClient();
                member.Login("siteadmin", "siteadmin");
                member.Get("ProjectSummary.aspx?PStatus=ALL");
                int from = member.Html.IndexOf("Tenders per phase");
                string perPhase = member.Html.Substring(from, member.Html.IndexOf("Total value") - from);
                Assert.Matches("In preparation</td><td[^>]*><div[^>]*><span[^>]*></span> 1</div>", perPhase);
                Assert.Matches("Awarded</td><td[^>]*><div[^>]*><span[^>]*></span> 1</div>", perPhase);
                member.Get("ProjectSummary.aspx?PStatus=PREPARATION");
                Assert.Contains("Prepared " + tag, member.Html);
                Assert.DoesNotContain("Won " + tag, member.Html);
            }
            finally
            {
                SiteClient.Sql("DELETE FROM USER_PROJECT_ROLE_LINK WHERE USER_ID = 3 AND PROJECT_ID IN (@a, @b)", "@a", prepared, "@b", t[0]);
            }
        }

        /// <summary>A tender in preparation given an item type, units ordered and an estimated cost on its edit page adds that
        /// cost to the Reports page's PREPARATION view's costs by item type.</summary>
        [Fact]
        public void PreparationViewChartsTheCostOfATenderInPreparation()
        {
            SiteClient site = SiteClient.Admin();
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            object type = SiteClient.Sql("INSERT INTO ITEM_TYPE (NAME) VALUES (@n); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", "Pumps " + tag);
            int p = NewTender(site, "Costed " + tag);
            Dictionary<string, string> cost = new Dictionary<string, string> {
                { "DropDownListItemType", type.ToString() }, { "TextBoxEstimatedCost", "1234.50" }, { "TextBoxUnitsOrdered", "3" } };
            site.AsAdmin(() => { site.Get("EditProject.aspx?ProjectID=" + p); site.PostBack("LinkButtonShowHideCost"); site.PostBack("LinkButtonSaveChanges", cost); });
            site.AsAdmin(() => site.Get("ProjectSummary.aspx?PStatus=PREPARATION"));
            Assert.Matches("Pumps " + tag + "</td><td[^>]*><div[^>]*><span[^>]*></span> USD1,234.50</div>", site.Html);
        }
    }
}
