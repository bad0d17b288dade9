/*
 * Exercises the cost database pages end to end. Parameters and a tree of locations, equipment and
 * items are built through tree postbacks, jobs are added through the job list, and results are
 * checked in the page HTML and with direct SQL. The helpers find generated IDs and tree paths by
 * matching the returned HTML, so each step depends on the page the previous postback left the
 * client on. A six-character GUID tag makes every name unique, which lets Option and LastChild
 * pick the right entries among rows left by earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>The cost database job: parameters, cost items, jobs with equipment and costs, the list's filter and the report.</summary>
    public class CostDbTests
    {
        /// <summary>
        /// Builds a form-field map from alternating names and values. For example,
        /// ("a","1","b","2") gives a=1 and b=2. A repeated name keeps its last value, and an odd
        /// count throws on the missing value.
        /// </summary>
        static Dictionary<string, string> Fields(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>
        /// Returns the numeric value of the option whose visible text is exactly text; the text is
        /// escaped so dots or brackets match literally. With no such option the failed match gives
        /// an empty string, and that string is then posted as the field's value.
        /// </summary>
        static string Option(SiteClient site, string text)
        {
            return Regex.Match(site.Html, "<option[^>]*value=\"(\\d+)\">" + Regex.Escape(text) + "</option>").Groups[1].Value;
        }

        /// <summary>The path of the last child the tree shows under a node (a node added last).</summary>
        static string LastChild(SiteClient site, string parent)
        {
            // Children are ordered by the number after "parent_", not as strings, so "0_10" sorts
            // after "0_9". With no child at all, Last() throws and the test fails.
            return Regex.Matches(site.Html, "data-path=\"(" + Regex.Escape(parent) + "_\\d+)\"").Cast<Match>()
                .Select(m => m.Groups[1].Value).OrderBy(p => int.Parse(p.Substring(parent.Length + 1))).Last();
        }

        static void Tree(SiteClient site, string argument)
        {
            site.PostBack("TreeView1", null, argument);
        }

        /// <summary>Adds a job through the job list (with a new supplier) and returns its ID.</summary>
        static int AddJob(SiteClient site, string name, string currency)
        {
            // The supplier is saved before the job, so the job's save postback comes from page
            // state that already holds the new supplier.
            site.Get("JobList.aspx");
            site.PostBack("BtnAddNew");
            site.PostBack("LinkButtonAddSupplier");
            site.PostBack("LinkButtonSaveSupplier", Fields("TextBoxSupplier", "Supplier " + name));
            site.PostBack("BtnSaveChanges", Fields("RTBJobNumber", "N-" + name, "RTBJobName", name, "RTBSite", "Site " + name, "DDLCurrency", currency, "DropDownListJobCountry", "1"));
            // A job the page refuses leaves no JobID in the URL, and 0 is returned.
            // JobWithoutCurrencyIsRefused relies on that.
            Match id = Regex.Match(site.Url, "JobID=(\\d+)");
            return id.Success ? int.Parse(id.Groups[1].Value) : 0;
        }

        /// <summary>On the job's page, opens a new equipment row and chooses the location's equipment in it.</summary>
        static void ChooseEquipment(SiteClient site, string location, string equipment)
        {
            site.PostBack("LBtnAddNewEquipment");
            // The location is posted before the equipment. Option then reads the equipment list
            // from the page that the location postback returned.
            site.PostBack("DDLLocationList", Fields("DDLLocationList", Option(site, location)));
            site.PostBack("DDLEquipmentList", Fields("DDLEquipmentList", Option(site, equipment)));
        }

        [Fact]
        public void JobWithEquipmentAndCostShowsInReport()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");

            site.Get("ShowManageCostDBItemParams.aspx");
            site.PostBack("btnAdd");
            site.PostBack("btnSaveChanges", Fields("txtName", "Capacity " + tag));

            site.Get("ShowManageCostDBItems.aspx");
            // An "m:" call followed by LastChild picks the node just added under the given path.
            // The "r:" call that follows gives it the name the later Option lookups search for.
            Tree(site, "m:0:CT|0");
            string location = LastChild(site, "0");
            Tree(site, "r:" + location + ":Loc " + tag);
            Tree(site, "m:" + location + ":CL|0");
            string equipment = LastChild(site, location);
            Tree(site, "r:" + equipment + ":Tank " + tag);
            Tree(site, "m:" + equipment + ":CE|0");
            Tree(site, "r:" + LastChild(site, equipment) + ":Valve " + tag);
            Tree(site, "c:" + equipment);
            site.PostBack("LinkButtonSave", Fields("DropDownListParameter", Option(site, "Capacity " + tag)));

            int job = AddJob(site, "Job " + tag, "1");
            Assert.True(job > 0, site.Url);
            ChooseEquipment(site, "Loc " + tag, "Tank " + tag);
            site.PostBack("LBtnEquipmentSaveChanges", Fields("RNTBParameterValue", "50", "RNTBQty", "1"));
            Assert.Contains("Tank " + tag, site.Html);

            // open the equipment's cost items and price the valve: 2 x 150
            string row = "ctl00$Content$GridViewEquipmentList$ctl02$";
            // ctl02 is the grid's first data row. An image button sends its click as name.x and
            // name.y, so these two fields alone stand for the expand click, and no event target is
            // passed.
            site.PostBack(null, Fields(row + "imgExpand.x", "1", row + "imgExpand.y", "1"));
            string item = row + "GridViewEquipmentItems$ctl02$";
            site.PostBack(item + "LBtnEISaveChanges", Fields(item + "RNTBQty", "2", item + "RNTBUnitPrice", "150"));
            site.Get("ShowJobDetail.aspx?JobID=" + job);
            // Traced: 2 units at 150 each give 300.00 on the job's total.
            Assert.Contains("300.00", site.Text("_TotalCost"));

            site.Get("ShowCostDatabaseReports.aspx");
            site.PostBack("DropDownListLocation", Fields("DropDownListLocation", Option(site, "Loc " + tag)));
            site.PostBack("DropDownListEquipment", Fields("DropDownListEquipment", Option(site, "Tank " + tag)));
            site.PostBack("LinkButtonShoReport");
            Assert.Contains("Job " + tag, site.Html);
            Assert.Contains("6.00", site.Html); // price ratio 300 / 50
            Assert.Contains("data:image/png;base64,", site.Html);
        }

        [Fact]
        public void EquipmentDeletedBeforeItsAddChangesNoJobEquipment()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            site.Get("ShowManageCostDBItems.aspx");
            Tree(site, "m:0:CT|0");
            string location = LastChild(site, "0");
            Tree(site, "r:" + location + ":Loc " + tag);
            foreach (string name in new[] { "Tank ", "Pump " })
            {
                Tree(site, "m:" + location + ":CL|0");
                Tree(site, "r:" + LastChild(site, location) + ":" + name + tag);
            }

            int job = AddJob(site, "Gone " + tag, "1");
            ChooseEquipment(site, "Loc " + tag, "Tank " + tag);
            site.PostBack("LBtnEquipmentSaveChanges", Fields("RNTBParameterValue", "50", "RNTBQty", "1"));

            // another user deletes the pump while this one adds it to the job
            ChooseEquipment(site, "Loc " + tag, "Pump " + tag);
            // The pump is deleted between choosing it and saving, so the save runs against
            // equipment that no longer exists.
            SiteClient.Sql("DELETE FROM CDB_EQUIPMENT WHERE NAME = @n", "@n", "Pump " + tag);
            site.PostBack("LBtnEquipmentSaveChanges", Fields("RNTBParameterValue", "70", "RNTBQty", "3"));
            // MAX(NAME) equal to the tank, together with a pump count of zero, shows that the
            // second save added nothing and left the earlier tank row in place.
            Assert.Equal("Tank " + tag, SiteClient.Sql("SELECT MAX(NAME) FROM CDB_JOB_EQUIPMENT WHERE CDB_JOB_ID = @j", "@j", job));
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM CDB_JOB_EQUIPMENT WHERE NAME = @n", "@n", "Pump " + tag)));
        }

        [Fact]
        public void JobWithoutCurrencyIsRefused()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            // Currency "0" is posted as no choice, so AddJob finds no JobID and returns 0.
            Assert.Equal(0, AddJob(site, "NoCur " + tag, "0"));
            Assert.Contains("Please select a currency.", site.Html);
            Assert.Equal(0, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM CDB_JOB WHERE NAME = @n", "@n", "NoCur " + tag)));
        }

        [Fact]
        public void WrongPasswordDoesNotDeleteJob()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            int job = AddJob(site, "Keep " + tag, "1");
            site.PostBack("BtnDelete");
            site.PostBack("LBtnConfirm", Fields("TBPassword", "not-the-password"));
            Assert.Contains("The password is not correct.", site.Html);
            Assert.Equal(1, Convert.ToInt32(SiteClient.Sql("SELECT COUNT(*) FROM CDB_JOB WHERE CDB_JOB_ID = @id", "@id", job)));
        }

        [Fact]
        public void KeywordFilterNarrowsJobList()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            SiteClient site = new SiteClient();
            site.Login("admin", "admin");
            AddJob(site, "Alpha" + tag, "1");
            AddJob(site, "Beta" + tag, "1");
            site.Get("JobList.aspx");
            site.PostBack("LBtnJobSearch", Fields("TextBoxKeywords", "Beta" + tag));
            // Only the Beta job contains the unique keyword, so the count label reads one of one.
            Assert.Equal("Jobs 1 to 1 of 1", site.Text("LabelDisplayCount"));
            Assert.DoesNotContain(">Alpha" + tag + "</a>", site.Html);
            Assert.Contains(">Beta" + tag + "</a>", site.Html);
            site.PostBack("LinkButtonClearFilter");
        }
    }
}
