using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The pricing job: two vendors' prices for the priced headings of a tender, compared side by side, in the tender's
    /// currency and a second one, and printed, through the running site.</summary>
    public class PricingTests
    {
        /// <summary>The page's text: its HTML without scripts and tags, each run of white space one space.</summary>
        static string Text(SiteClient site)
        {
            return Regex.Replace(Regex.Replace(Regex.Replace(site.Html, "(?s)<script.*?</script>", ""), "<[^>]+>", " "), @"\s+", " ");
        }

        /// <summary>A tender made on the site; its vendors (units without users), document, priced headings and prices are rows the
        /// bid pages would write: Alpha 10 and 11 USD, Beta 20 USD and 15 EUR at 2 USD a euro, 10 units each.
        /// The tender is then set to the given phase (awarded unless told), with the comparison shown after the award (OPTION2).</summary>
        static string PricedTender(SiteClient site, out int alpha, out int beta, int phase = 10)
        {
            string name = "Priced " + Guid.NewGuid().ToString("N").Substring(0, 8);
            object rfx = SiteClient.Sql("SELECT MIN(RFX_TYPE_ID) FROM RFX_TYPE");
            if (rfx == DBNull.Value)
                rfx = SiteClient.Sql("INSERT INTO RFX_TYPE (NAME, PROJECT_TYPE_ID) VALUES (N'Request for tender', 1); SELECT CAST(SCOPE_IDENTITY() AS int)");
            Dictionary<string, string> tender = new Dictionary<string, string> {
                { "TextRFTName", name }, { "DropDownListRFTType", rfx.ToString() }, { "DropDownListCurrency", "1" },
                { "CalPublicationDate", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd 09:00") },
                { "CalClosingDate", DateTime.Today.AddDays(8).ToString("yyyy-MM-dd 17:00") } };
            site.AsAdmin(() => { site.Get("EditProject.aspx"); site.PostBack("LinkButtonSaveChanges", tender); });
            string p = Regex.Match(site.Url, @"ProjectID=(\d+)").Groups[1].Value;
            Assert.NotEqual("", p);

            int[] units = new int[2];
            string[] vendors = { "Alpha", "Beta" };
            for (int i = 0; i < 2; i++)
            {
                units[i] = Convert.ToInt32(SiteClient.Sql("INSERT INTO UNIT (NAME, PARENT_UNIT_ID, UNIT_TYPE_ID, STATUS_ID) VALUES (@n, 2, 2, 1); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", vendors[i] + " " + name));
                SiteClient.Sql("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, SUBMISSION_STATUS, INCLUDE) VALUES (@p, @u, 0, 1)", "@p", p, "@u", units[i]);
            }
            const string heading = "INSERT INTO HEADING (NAME, PARENT_ID, PROJECT_ID, SORT_ORDER, HEADING_TYPE_ID, VENDOR_PRICE_REQ) VALUES (@n, @parent, @p, @s, @t, 1); SELECT CAST(SCOPE_IDENTITY() AS int)";
            int doc = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Price schedule", "@parent", 0, "@p", p, "@s", 1, "@t", 1));
            int steel = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Steel", "@parent", doc, "@p", p, "@s", 1, "@t", 2));
            int concrete = Convert.ToInt32(SiteClient.Sql(heading, "@n", "Concrete", "@parent", doc, "@p", p, "@s", 2, "@t", 2));
            SiteClient.Sql("INSERT INTO PROJECT_CURRENCY (PROJECT_ID, CURRENCY_ID, EXCHANGERATE) VALUES (@p, 2, 2)", "@p", p);
            const string price = "INSERT INTO RESPONSE (PROJECT_ID, HEADING_ID, VENDOR_ID, PRICE, LOCAL_PRICE, UNITS, INCLUDE, ACCEPT, CURRENCY_ID, RESPONSE_OPTION) VALUES (@p, @h, @v, @price, @local, 10, 1, 0, @c, N'Default')";
            SiteClient.Sql(price, "@p", p, "@h", steel, "@v", units[0], "@price", 10m, "@local", 10m, "@c", 1);
            SiteClient.Sql(price, "@p", p, "@h", concrete, "@v", units[0], "@price", 11m, "@local", 11m, "@c", 1);
            SiteClient.Sql(price, "@p", p, "@h", steel, "@v", units[1], "@price", 20m, "@local", 20m, "@c", 1);
            SiteClient.Sql(price, "@p", p, "@h", concrete, "@v", units[1], "@price", 30m, "@local", 15m, "@c", 2);
            SiteClient.Sql("UPDATE PROJECT SET APPROVAL_STATUS_ID = @s, OPTION2 = 1 WHERE PROJECT_ID = @p", "@s", phase, "@p", p);
            alpha = units[0];
            beta = units[1];
            return p;
        }

        [Fact]
        public void VendorsPricesAreComparedInBothCurrenciesAndPrinted()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            int alpha, beta;
            string p = PricedTender(site, out alpha, out beta);

            // the pricing page offers the tender's currency and the second one, and the comparison of all vendors for print
            site.AsAdmin(() => site.Get("ShowPricing.aspx?ProjectID=" + p));
            Assert.Contains("US Dollar (tender currency)", site.Html);
            Assert.Contains("<option value=\"2\">Euro</option>", site.Html);

            // vendor comparison: both vendors' prices per heading and their totals in dollars (Beta's 15 EUR at 2 = 30 USD)
            site.AsAdmin(() => { site.Get("ShowPricing.aspx?ProjectID=" + p); site.PostBack("RadTabStrip1", null, "1"); });
            string text = Text(site);
            Assert.Contains("PricingPreview(" + p + ",0,1)", site.Html);
            Assert.Contains("Steel", text);
            Assert.Contains("USD10.00 10.0000 USD100.00", text);
            Assert.Contains("USD20.00 10.0000 USD200.00", text);
            Assert.Contains("Total &nbsp; USD210.00 &nbsp; USD500.00", text);

            // the pricing comparison report agrees
            site.AsAdmin(() => site.Get("ShowPricingComparisonReport.aspx?ProjectID=" + p));
            Assert.Contains("Total USD210.00 USD500.00", Text(site));

            // printed: all vendors in dollars; Beta alone in euros shows only what it priced in euros
            site.AsAdmin(() => site.Get("PricingPrintPreview.aspx?ProjectID=" + p + "&VendorID=0&CurrencyID=1"));
            Assert.Contains("Total USD210.00", Text(site));
            Assert.Contains("Total USD500.00", Text(site));
            site.AsAdmin(() => site.Get("PricingPrintPreview.aspx?ProjectID=" + p + "&VendorID=" + beta + "&CurrencyID=2"));
            text = Text(site);
            Assert.Contains("Concrete Default EUR 15.00 10.0000 Units EUR 150.00", text);
            Assert.DoesNotContain("Steel", text);
            Assert.Contains("Total EUR 150.00", text);

            // two sub-tenders: Alpha declined the first, Beta bid on the second; the comparison shows the second
            string[] subs = { "A sub " + p, "B sub " + p };
            for (int i = 0; i < 2; i++)
            {
                object sub = SiteClient.Sql("INSERT INTO PROJECT (NAME, PARENT_ID, CURRENCY_ID, APPROVAL_STATUS_ID) VALUES (@n, @p, 1, 10); SELECT CAST(SCOPE_IDENTITY() AS int)", "@n", subs[i], "@p", p);
                SiteClient.Sql("INSERT INTO UNIT_PROJECT_LINK (PROJECT_ID, UNIT_ID, SUBMISSION_STATUS, INCLUDE) VALUES (@p, @u, @s, 1)", "@p", sub, "@u", i == 0 ? alpha : beta, "@s", 1 - i);
            }
            site.AsAdmin(() => { site.Get("ShowPricing.aspx?ProjectID=" + p); site.PostBack("RadTabStrip1", null, "1"); });
            Assert.Contains("Sub tenders B sub " + p, Text(site));
        }

        [Fact]
        public void WhileBidsAreEvaluatedTheBuyerPicksAVendorForTheSummary()
        {
            SiteClient site = SiteClient.Admin();
            int alpha, beta;
            string p = PricedTender(site, out alpha, out beta, 8);

            // bids open (8): the summary lists the bidders; Beta's prices in dollars, then only what it priced in euros
            Action pickBeta = () => { site.Get("ShowPricing.aspx?ProjectID=" + p); site.PostBack("dlVendor", new Dictionary<string, string> { { "dlVendor", beta.ToString() } }); };
            site.AsAdmin(pickBeta);
            Assert.Contains("<option value=\"" + alpha + "\">Alpha ", site.Html);
            Assert.Contains("Default USD30.00 (EUR 15.00) 10.0000 units Include USD300.00 (EUR 150.00)", Text(site));
            Assert.Contains("Total &nbsp; USD500.00", Text(site));
            site.AsAdmin(() => { pickBeta(); site.PostBack("DropDownListCurrency", new Dictionary<string, string> { { "DropDownListCurrency", "2" } }); });
            Assert.Contains("Total &nbsp; EUR 150.00", Text(site));
            Assert.DoesNotContain("Steel", Text(site));

            // the vendor comparison is open to the buyer from this phase on
            site.AsAdmin(() => { site.Get("ShowPricing.aspx?ProjectID=" + p); site.PostBack("RadTabStrip1", null, "1"); });
            Assert.Contains("Total &nbsp; USD210.00 &nbsp; USD500.00", Text(site));

            // unticking the Include box of Beta's euro price (Refresh posts REFRESH|response,0) takes it out of Beta's total
            object concrete = SiteClient.Sql("SELECT RESPONSE_ID FROM RESPONSE WHERE PROJECT_ID = @p AND VENDOR_ID = @v AND CURRENCY_ID = 2", "@p", p, "@v", beta);
            site.AsAdmin(() => { pickBeta(); site.PostBack("PricingSummaryTable1$ButtonAction", new Dictionary<string, string> { { "PricingSummaryTable1$hdButtonAction", "REFRESH|" + concrete + ",0" } }); });
            Assert.Contains("Total &nbsp; USD200.00", Text(site));
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT INCLUDE FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", concrete)));
        }

        /// <summary>A new user of the vendor unit alpha (login "alpha" and the tender's ID, password "secret"), signed in, in the
        /// SubmissionEditor of the response; user is its ID, for the test to make it inactive again.</summary>
        static SiteClient AlphaInSubmissionEditor(string p, int alpha, object response, out int user)
        {
            string login = "alpha" + p;
            user = Convert.ToInt32(SiteClient.Sql("INSERT INTO [USER] (LOGIN, FIRSTNAME, LASTNAME, UNIT_ID, USER_TYPE_ID, STATUS_ID, PARENT_USER_ID) VALUES (@l, N'Al', N'Pha', @u, 4, 1, 0); SELECT CAST(SCOPE_IDENTITY() AS int)", "@l", login, "@u", alpha));
            byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(user + "secret"));
            SiteClient.Sql("UPDATE [USER] SET PASSWORD = @pw WHERE USER_ID = @id", "@pw", BitConverter.ToString(hash).Replace("-", ""), "@id", user);
            SiteClient vendor = new SiteClient();
            vendor.Login(login, "secret");
            vendor.Get("SubmissionEditor.aspx?SubmissionID=" + response);
            return vendor;
        }

        [Fact]
        public void VendorMustPriceAHeadingItCompliesWith()
        {
            SiteClient site = SiteClient.Admin();
            int alpha, beta;
            string p = PricedTender(site, out alpha, out beta, 6);
            object response = SiteClient.Sql("SELECT MIN(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID = @p AND VENDOR_ID = @v", "@p", p, "@v", alpha);
            SiteClient.Sql("UPDATE HEADING SET COMPLIANCE_SELECT_REQUIRED = 1 WHERE HEADING_ID = (SELECT HEADING_ID FROM RESPONSE WHERE RESPONSE_ID = @r)", "@r", response);
            int user = 0;
            try
            {
                SiteClient vendor = AlphaInSubmissionEditor(p, alpha, response, out user);
                Dictionary<string, string> answer = new Dictionary<string, string> { { "drpCompliance", "1" }, { "txtPrice", "" } };
                vendor.PostBack("drpCompliance", answer);
                vendor.PostBack("btnPostSubmission", answer);
                Assert.Contains("alert('Please enter a price.')", vendor.Html);
                answer["txtPrice"] = "12.5";
                vendor.PostBack("btnPostSubmission", answer);
                Assert.Equal(25m, Convert.ToDecimal(SiteClient.Sql("SELECT PRICE FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", response)));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", user); }
        }

        [Fact]
        public void VendorIsToldWhenAPriceIsNotANumber()
        {
            SiteClient site = SiteClient.Admin();
            int alpha, beta;
            string p = PricedTender(site, out alpha, out beta, 6);
            object response = SiteClient.Sql("SELECT MIN(RESPONSE_ID) FROM RESPONSE WHERE PROJECT_ID = @p AND VENDOR_ID = @v", "@p", p, "@v", alpha);
            int user = 0;
            try
            {
                SiteClient vendor = AlphaInSubmissionEditor(p, alpha, response, out user);
                // a price that is not a number: the vendor is told, and the rest of the answer (its comment) is not saved
                vendor.PostBack("btnPostSubmission", new Dictionary<string, string> { { "txtPrice", "twelve" }, { "txtcomment", "By sea" } });
                Assert.Contains("alert('Please enter a price.')", vendor.Html);
                Assert.Equal(DBNull.Value, SiteClient.Sql("SELECT COMMENTS FROM RESPONSE WHERE RESPONSE_ID = @r", "@r", response));
            }
            finally { SiteClient.Sql("UPDATE [USER] SET STATUS_ID = 2 WHERE USER_ID = @id", "@id", user); }
        }

        [Fact]
        public void PrintPreviewWithoutCurrencyOrVendorShowsNoPrices()
        {
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            int alpha, beta;
            string p = PricedTender(site, out alpha, out beta);

            // no vendor chosen on the summary: only the all-vendors print is offered
            site.AsAdmin(() => site.Get("ShowPricing.aspx?ProjectID=" + p));
            Assert.DoesNotContain("LinkButtonPrintPreview\"", site.Html);

            // a preview address without its currency prints nothing
            site.AsAdmin(() => site.Get("PricingPrintPreview.aspx?ProjectID=" + p + "&VendorID=" + alpha));
            Assert.Equal(200, site.Status);
            Assert.DoesNotContain("USD", Text(site));
        }
    }
}
