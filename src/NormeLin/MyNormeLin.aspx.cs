/*
 * Builds a logged-in user's start page from a set of panels, each of which is shown only when it
 * has something to list. On the first request Page_Load fills the welcome text and then calls one
 * binding method per area: administrative tasks, project approvals, library approvals, vendor
 * tasks, internal tasks and news. Each of these methods sets its own panels' visibility and binds
 * repeaters to project lists. The news path downloads an XML feed into the m_NewsItem field, and
 * the update and general news binders then read that field, so they rely on the download having
 * run first. A UserID of 0 is sent to the login page instead.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using System.Xml;
using BeldeRen.DataProvider;
using System.Net;

using BeldeRen.Utils;

namespace NormeLin
{
	public class MyNormeLin : App_Data.BasePage
	{
		#region Protected Controls
		protected System.Web.UI.WebControls.Label LabelMyNormeLinsHeading;
		protected SharedControls.HelpControl HelpControl1;
		protected System.Web.UI.WebControls.Label LabelWelcomeMessage;
		protected SharedControls.HelpControl HelpControl2;

		protected System.Web.UI.WebControls.Label LabelTWSetupWizHeading;
		protected System.Web.UI.WebControls.HyperLink HyperLinkSetupWizard;
		protected System.Web.UI.WebControls.Panel PanelTWSetupWiz;

		protected System.Web.UI.WebControls.Label LabelAdministrativeTaskHeading;
		protected System.Web.UI.WebControls.Label LabelAdminTasksInfo;
		protected System.Web.UI.WebControls.HyperLink HyperLinkEditProfile;
		protected System.Web.UI.WebControls.HyperLink HyperLinkConfigureSettings;
		protected System.Web.UI.WebControls.Panel PanelAdministrativeTasks;

		protected System.Web.UI.WebControls.Label LabelProjectApprovalsHeading;
		protected System.Web.UI.WebControls.Label LabelProjectApprovalsInfo;

		protected System.Web.UI.WebControls.Label LabelTeamApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterTeamApproval;
		protected System.Web.UI.WebControls.Panel PanelTeamApproval;

		protected System.Web.UI.WebControls.Label LabelPurchasingApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterPurchasingApproval;
		protected System.Web.UI.WebControls.Panel PanelPurchasingApproval;

		protected System.Web.UI.WebControls.Label LabelAFEApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterAFEApproval;
		protected System.Web.UI.WebControls.Panel PanelAFEApproval;

		protected System.Web.UI.WebControls.Label LabelBidOpeningApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterBidOpeningApproval;
		protected System.Web.UI.WebControls.Panel PanelBidOpeningApproval;

		protected System.Web.UI.WebControls.Label LabelWinningBidApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterWinningBidApproval;
		protected System.Web.UI.WebControls.Panel PanelWinningBidApproval;

		protected System.Web.UI.WebControls.Label LabelSupplementaryAFEApprovalHeading;
		protected System.Web.UI.WebControls.Repeater RepeaterSupplementaryAFEApproval;
		protected System.Web.UI.WebControls.Panel PanelSupplementaryAFEApproval;
		protected System.Web.UI.WebControls.Panel PanelProjectApprovals;

		protected System.Web.UI.WebControls.Label LabelLibraryApprovalsHeading;
		protected System.Web.UI.WebControls.Label LabelLibraryApprovalsInfo;

		protected System.Web.UI.WebControls.Label LabelParagraphApprovalHeading;
		protected System.Web.UI.WebControls.Label lbl1;
		protected System.Web.UI.WebControls.Panel PanelParagraphApproval;

		protected System.Web.UI.WebControls.Label LabelParagraphDetailApprovalsHeading;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Panel PanelParagraphDetailApprovals;

		protected System.Web.UI.WebControls.Label LabelScheduledLibraryReviews;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Panel PanelScheduledLibraryReviews;
		protected System.Web.UI.WebControls.Panel PanelLibraryApprovals;

		protected System.Web.UI.WebControls.Label LabelVendorTaskOverview;
		protected System.Web.UI.WebControls.Label LabelVendorTaskInfo;
		
		protected System.Web.UI.WebControls.Label LabelIncompleteResponses;
		protected System.Web.UI.WebControls.Repeater RepeaterIncompleteResponses;
		protected System.Web.UI.WebControls.Panel PanelIncompleteResponses;
		
		protected System.Web.UI.WebControls.Label LabelBidSubmissionRequired;
		protected System.Web.UI.WebControls.Repeater RepeaterBidSubmissionRequired;
		protected System.Web.UI.WebControls.Panel PanelBidSubmissionRequired;

		protected System.Web.UI.WebControls.Label LabelAwaitingResponse;
		protected System.Web.UI.WebControls.Repeater RepeaterAwaitingResponse;
		protected System.Web.UI.WebControls.Panel PanelAwaitingResponse;
		
		protected System.Web.UI.WebControls.Label LabelCorrespondence;
		protected System.Web.UI.WebControls.Repeater RepeaterCorrespondence;
		protected System.Web.UI.WebControls.Panel PanelCorrespondence;
		
		protected System.Web.UI.WebControls.Label LabelOpenInspectionsVendor;
		protected System.Web.UI.WebControls.Repeater RepeaterOpenInspectionsVendor;
		protected System.Web.UI.WebControls.Panel PanelOpenInspectionsVendor;
		
		protected System.Web.UI.WebControls.Panel PanelVendorTasks;

		protected System.Web.UI.WebControls.Label LabelInternalTaskOverview;
		protected System.Web.UI.WebControls.Label LabelInternalTaskInfo;
		
		protected System.Web.UI.WebControls.Label LabelAwaitingResponseInternal;
		protected System.Web.UI.WebControls.Repeater RepeaterAwaitingResponseInternal;
		protected System.Web.UI.WebControls.Panel PanelAwaitingResponseInternal;
		
		protected System.Web.UI.WebControls.Label LabelCorrespondenceInternal;
		protected System.Web.UI.WebControls.Repeater RepeaterCorrespondenceInternal;
		protected System.Web.UI.WebControls.Panel PanelCorrespondenceInternal;
		
		protected System.Web.UI.WebControls.Label LabelOpenInspections;
		protected System.Web.UI.WebControls.Repeater RepeaterOpenInspections;
		protected System.Web.UI.WebControls.Panel PanelOpenInspections;

		protected System.Web.UI.WebControls.Panel PanelInternalTasks;

		protected System.Web.UI.WebControls.Panel PanelNews;

		protected System.Web.UI.WebControls.Label LabelUpdateAvailableHeading;
		protected System.Web.UI.WebControls.Label LabelUpdateInfo;
		
		protected System.Web.UI.WebControls.Label LabelVersionHeading;
		protected System.Web.UI.WebControls.Label LabelVersion;
		
		protected System.Web.UI.WebControls.Label LabelReleaseDateHeading;
		protected System.Web.UI.WebControls.Label LabelReleaseDate;
		
		protected System.Web.UI.WebControls.Label LabelDescriptionHeading;
		protected System.Web.UI.WebControls.Label LabelDescription;
		
		protected System.Web.UI.WebControls.Label LabelDownloadURLHeading;
		protected System.Web.UI.WebControls.HyperLink HyperLinkDownloadURL;
		
		protected System.Web.UI.WebControls.Panel PanelUpdateAvailable;
		
		protected System.Web.UI.WebControls.Label LabelGeneralNewsHeading;
		protected System.Web.UI.WebControls.Label LabelMarketingNews;
		protected System.Web.UI.WebControls.Label LabelGeneralNews;
		protected System.Web.UI.WebControls.Panel PanelGeneralNews;
		#endregion
		
		
		#region Private Variables
		/// <summary>
		/// Filled by GetNews and read afterwards by BindUpgradeInfo and BindGeneralNews. Each page
		/// object starts with a fresh instance, so it holds only what this request downloaded.
		/// </summary>
		private NewsItem m_NewsItem = new NewsItem();
		#endregion

		#region Page Methods
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.Level = Convert.ToInt32(Security.PageLevelsEnum.LoggedInLevel);
			this.RequireLogin();
            
			if(!this.Page.IsPostBack)
			{
				HelpControl1.Initialize(false);

				HelpControl2.Initialize(false, "VideoOverview");

                // A UserID of 0 gets no dashboard; the request is redirected to Login.aspx
                // instead.
                if (this.UserID != 0)
                {
					// The localized LabelWelcomeBack resource is used as a format string, and its
					// {0} receives the user's full name.
					LabelWelcomeMessage.Text = string.Format(this.GetLocalResourceObject("LabelWelcomeBack").ToString(), BeldeRen.User.GetFullName(this.UserID));

					//Bind Administrative Tasks
					BindAdminTasks();

					//Bind Project Approvals
					BindProjectApprovals();

					//Bind Library Approvals
					BindLibraryApprovals();

					BindVendorOverview();

					BindInternalOverview();
					
					BindPanelNews();

					BeldeRen.User currentUser = new BeldeRen.User(this.UserID, "");

					// Only user types 1 and 2 can see the setup wizard panel, and then only when
					// the global ShowSetupWizard flag is on; it is hidden for every other type.
					if (currentUser.UserTypeID == 1 || currentUser.UserTypeID == 2)
						PanelTWSetupWiz.Visible = BeldeRen.Utils.Globals.ShowSetupWizard;
					else
						PanelTWSetupWiz.Visible = false;
				}
				else
					Response.Redirect("Login.aspx");
			}
		}
		#endregion

		private void BindPanelNews()
		{
			// Hidden by default. The feed is fetched only for non-vendor users whose ID is 3 or
			// lower, and only when the request's host name, compared in lower case, contains
			// localhost. The panel is then shown if GetNews found anything to display.
			this.PanelNews.Visible = false;
			if (!(BeldeRen.User.isVendorUser(this.UserID)) && this.UserID <= 3 && HttpContext.Current.Request.Url.DnsSafeHost.ToLower().Contains("localhost"))
			    this.PanelNews.Visible = GetNews();
		}

		private bool GetNews()
		{
			try
			{
				Uri serverURI = new Uri("http://updates.example/twnews/normelin.xml");
				WebRequest request = WebRequest.Create(serverURI);
				request.Timeout = 2000;
				// GetResponse with a 2000 ms timeout works as a reachability check. If the server
				// does not answer in time it throws, the catch below traces the message, and
				// parsing is skipped. The response itself is not read, because the XmlTextReader
				// below requests the same URL again.
				request.GetResponse();
				
				string newsURL = serverURI.AbsoluteUri;
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(newsURL);
				// Setting XmlResolver to null stops the reader from fetching external resources
				// that the feed refers to.
				reader.XmlResolver = null;

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load(reader);
				// Only the children of the document's second top-level node are scanned. In a feed
				// that starts with an XML declaration, that node is the root element.
				XmlNodeList Elements = doc.ChildNodes[1].ChildNodes;
				
				foreach (XmlNode node in Elements)
				{
					// Element names are matched exactly and case-sensitively, and unknown names
					// are ignored, so the feed may carry extra elements.
					switch (node.Name)
					{
						case "generalnews":
							m_NewsItem.GeneralNews = node.InnerText;
							break;
						case "marketingnews":
							m_NewsItem.MarketingNews = node.InnerText;
							break;
						case "releases":
							// Each child of releases becomes one Version. Its fields are set from
							// whichever of majorversion, minorversion, build, releasedate and
							// details appear, and the Version is added even when some of those
							// fields are missing.
							foreach (XmlNode childNode in node.ChildNodes)
							{
								Version v = new Version();
								
								foreach (XmlNode xversion in childNode.ChildNodes)
								{
									switch (xversion.Name)
									{
										case "majorversion":
											// Convert.ToInt32 throws on non-numeric text. That
											// ends the whole parse in the catch below, and the
											// items read up to that point are kept.
											v.Majorversion = Convert.ToInt32(xversion.InnerText);
											break;
										case "minorversion":
											v.MinorVersion = Convert.ToInt32(xversion.InnerText);
											break;
										case "build":
											v.Build = Convert.ToInt32(xversion.InnerText);
											break;
										case "releasedate":
											v.ReleaseDate = xversion.InnerText;
											break;
										case "details":
											foreach (XmlNode detail in xversion.ChildNodes)
											{
												VersionDetail vd = new VersionDetail();
												foreach (XmlNode xvd in detail.ChildNodes)
												{
													switch (xvd.Name)
													{
														case "type":
															vd.ProductType = xvd.InnerText;
															break;
														case "description":
															vd.Description = xvd.InnerText;
															break;
														case "downloadURL":
															// Line breaks and spaces around the URL are trimmed,
															// so a URL written on its own indented line in the
															// feed still works as a link.
															vd.DownloadURL = xvd.InnerText.Trim(new Char[] {'\n', '\r', ' '});
															break;
													}
												}
												v.VersionDetails.Add(vd);
											}
											break;
									}
								}
								m_NewsItem.Versions.Add(v);
							}
							break;
					}
				}
			}
			catch(Exception er)
			{
				// Any failure, whether a timeout, bad XML or a bad number, is only traced;
				// whatever was parsed before it stays in m_NewsItem.
				Debug.Trace(er.Message);
			}

			// Both binders run even after a failed download, and the result is true when either of
			// them made its panel visible.
			bool result = false;
			if (BindUpgradeInfo())
				result = true;

			if (BindGeneralNews())
				result = true;

			return result;
		}

		private bool BindUpgradeInfo()
		{
			this.PanelUpdateAvailable.Visible = false;
			// Update notices are considered only for user IDs of 3 or lower.
			if (this.UserID <= 3)
			{
				// The running version is taken from the executing assembly's major, minor and
				// build numbers.
				int majorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;
				int minorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor;
				int build = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
				foreach (Version v in m_NewsItem.Versions)
				{
					// A release counts as newer when it has the same major version, a minor
					// version at least as high, and a strictly higher build. For example, running
					// 3.2.100 against a release 3.2.150 shows the panel, while a release 3.2.100
					// does not. The first matching release in feed order is shown, and the loop
					// stops there.
					if (majorVersion == v.Majorversion && minorVersion <= v.MinorVersion && build < v.Build)
					{
						this.PanelUpdateAvailable.Visible = true;
						LabelVersion.Text = string.Format("{0}.{1}.{2}", v.Majorversion, v.MinorVersion, v.Build);
						LabelReleaseDate.Text = v.ReleaseDate;
						// Each detail overwrites the labels, so the description and link of the
						// release's last detail are the ones displayed.
						foreach (VersionDetail vd in v.VersionDetails)
						{
							LabelDescription.Text = vd.Description;
							HyperLinkDownloadURL.NavigateUrl = vd.DownloadURL;
						}
						break;
					}
				}
			}
			// The return value is the panel's visibility, which is true only when a matching
			// release was found.
			return this.PanelUpdateAvailable.Visible;
		}

		private bool BindGeneralNews()
		{
			this.PanelGeneralNews.Visible = false;
			bool result = false;
			if (this.UserID <= 3)
			{
				// Each news text is wrapped in a paragraph tag before it goes into its label. The
				// panel is shown when at least one of the two texts differs from the empty string.
				if (m_NewsItem.MarketingNews != "")
				{
					LabelMarketingNews.Text = string.Format("<p>{0}</p>", m_NewsItem.MarketingNews);
					result = true;
				}

				if (m_NewsItem.GeneralNews != "")
				{
					LabelGeneralNews.Text = string.Format("<p>{0}</p>", m_NewsItem.GeneralNews);
					result = true;
				}

				this.PanelGeneralNews.Visible = result;
			}
			return result;
		}

		private void BindInternalOverview()
		{
			// The internal task overview applies only to non-vendor users; for vendors the whole
			// section is hidden.
			if (!(BeldeRen.User.isVendorUser(this.UserID)))
			{
				bool pnlvisible = false;

				//Get a list of projects user has access to.
				Projects projects = new Projects(UserID);
				// One project list, sorted by name, feeds all three internal sections below, so
				// each repeater lists its projects alphabetically.
				projects.LoadTendersByUser(TypeFilter.BuyerOnly, this.UserID, false, true);
				projects.SortField = "Name";
				projects.Sort();

				ArrayList awaitingResponseInternal = new ArrayList();
				foreach (Project p in projects)
				{
					// A project awaits an internal response when its approval status is NOIBA or
					// later in the enum's order, and this user has not accepted either an option
					// or an exclusion.
					if (p.ApprovalStatus >= ApprovalStatus.NOIBA)
					{
						if (!(Project.ValidateOptionAccepted(p.ID, this.UserID)) || !(Project.ValidateExclusionAccepted(p.ID, this.UserID)))
							awaitingResponseInternal.Add(p);
					}
				}

				if (awaitingResponseInternal.Count > 0)
				{
					this.PanelAwaitingResponseInternal.Visible = true;
					pnlvisible = true;
					this.RepeaterAwaitingResponseInternal.DataSource = awaitingResponseInternal;
					this.RepeaterAwaitingResponseInternal.DataBind();
				}
				else
				{
					this.PanelAwaitingResponseInternal.Visible = false;
				}

				// Correspondance
				ArrayList correspondenceInternal = new ArrayList();
				foreach (Project p in projects)
				{
					// Correspondence has no status filter, so every project in the list is
					// checked.
					if (!(Project.ValidateCorrespondenceDone(p.ID, this.UserID)))
					{
						correspondenceInternal.Add(p);
					}
				}
				if (correspondenceInternal.Count > 0)
				{
					this.PanelCorrespondenceInternal.Visible = true;
					pnlvisible = true;
					this.RepeaterCorrespondenceInternal.DataSource = correspondenceInternal;
					this.RepeaterCorrespondenceInternal.DataBind();
				}
				else
				{
					this.PanelCorrespondenceInternal.Visible = false;
				}

				// Open inspections
				ArrayList openInspections = new ArrayList();
				foreach (Project p in projects)
				{
					// A project is listed under open inspections only when the user may view its
					// inspection items tab, the project is at Closed status or later, and the
					// open-inspection check fails for this user.
					if (RoleManager.IsEnable(this.UserID, p.ID, Function.ProjectInspectionItemsTab, Permisson.View) && (p.ApprovalStatus >= ApprovalStatus.Closed) && !(Project.ValidateOpenInspections(p.ID, this.UserID)))
					{
						openInspections.Add(p);
					}
				}

				if (openInspections.Count > 0)
				{
					this.PanelOpenInspections.Visible = true;
					pnlvisible = true;
					this.RepeaterOpenInspections.DataSource = openInspections;
					this.RepeaterOpenInspections.DataBind();
				}
				else
				{
					this.PanelOpenInspections.Visible = false;
				}

				// The section is shown when any of its three panels has entries, and hidden when
				// all three lists are empty.
				this.PanelInternalTasks.Visible = pnlvisible;
			}
			else
			{
				this.PanelInternalTasks.Visible = false;
			}
		}

		private void BindVendorOverview()
		{
			// The unit ID is read for every user, before the vendor check, and is passed to the
			// submission checks below.
			int unitID = BeldeRen.User.GetUnitID(UserID);
			if (BeldeRen.User.isVendorUser(this.UserID))
			{
                //Get a list of bids user has access to.
				bool pnlvisible = false;
                Projects bids = new Projects(UserID);
				// This is the same load call as in the internal overview. The vendor sections then
				// narrow the list, most of them to top-level projects with ParentID 0.
				bids.LoadTendersByUser(TypeFilter.BuyerOnly, this.UserID, false, true);
				
				bids.SortField = "Name";
				bids.Sort();

				ArrayList incompleteResponses = new ArrayList();
				foreach (Project b in bids)
				{
					// Open top-level projects are split between two lists by ValidateNoSubmission.
					// A false result puts a project here. A true result puts it in bid submission
					// required, but only when its unit's submission status is also Null, so no
					// project lands in both lists.
					if (b.ParentID == 0 && b.ApprovalStatus == ApprovalStatus.Open)
					{
						if (!(Project.ValidateNoSubmission(b.ID, this.UserID, unitID)))
							incompleteResponses.Add(b);
					}
				}

				if (incompleteResponses.Count > 0)
				{
					this.PanelIncompleteResponses.Visible = true;
					pnlvisible = true;
					this.RepeaterIncompleteResponses.DataSource = incompleteResponses;
					this.RepeaterIncompleteResponses.DataBind();
				}
				else
				{
					this.PanelIncompleteResponses.Visible = false;
				}


				ArrayList bidSubmissionRequired = new ArrayList();
				foreach (Project b in bids)
				{
					if (b.ParentID == 0 && b.ApprovalStatus == ApprovalStatus.Open)
					{
						if (Project.ValidateNoSubmission(b.ID, this.UserID, unitID) && (int)UnitProjectLink.GetSubmissionStatus(b.ID, unitID) == (int)BidSubmissionStatus.Null)
							bidSubmissionRequired.Add(b);
					}
				}

				if (bidSubmissionRequired.Count > 0)
				{
					this.PanelBidSubmissionRequired.Visible = true;
					pnlvisible = true;
					this.RepeaterBidSubmissionRequired.DataSource = bidSubmissionRequired;
					this.RepeaterBidSubmissionRequired.DataBind();
				}
				else
				{
					this.PanelBidSubmissionRequired.Visible = false;
				}

				ArrayList awaitingResponse = new ArrayList();
				foreach (Project b in bids)
				{
					// Compared with the internal version, awaiting response also checks revisions,
					// and it drops projects whose unit's submission status is No.
					if (b.ParentID == 0 && b.ApprovalStatus >= ApprovalStatus.NOIBA)
					{
						if (!(Project.ValidateOptionAccepted(b.ID, this.UserID)) || !(Project.ValidateExclusionAccepted(b.ID, this.UserID)) || !(Project.ValidateRevisionAccepted(b.ID, this.UserID)))
						{
							if (UnitProjectLink.GetSubmissionStatus(b.ID, unitID) != BidSubmissionStatus.No)
							{
								awaitingResponse.Add(b);
							}
						}
					}
				}

				if (awaitingResponse.Count > 0)
				{
					this.PanelAwaitingResponse.Visible = true;
					pnlvisible = true;
					this.RepeaterAwaitingResponse.DataSource = awaitingResponse;
					this.RepeaterAwaitingResponse.DataBind();
				}
				else
				{
					this.PanelAwaitingResponse.Visible = false;
				}

				// Correspondance
				ArrayList correspondence = new ArrayList();
				foreach (Project b in bids)
				{
					// Correspondence is limited to top-level projects and also skips projects
					// whose unit's submission status is No.
					if (b.ParentID == 0 && !(Project.ValidateCorrespondenceDone(b.ID, this.UserID)))
					{
						if (UnitProjectLink.GetSubmissionStatus(b.ID, unitID) != BidSubmissionStatus.No)
						{
							correspondence.Add(b);
						}
					}
				}
				if (correspondence.Count > 0)
				{
					this.PanelCorrespondence.Visible = true;
					pnlvisible = true;
					this.RepeaterCorrespondence.DataSource = correspondence;
					this.RepeaterCorrespondence.DataBind();
				}
				else
				{
					this.PanelCorrespondence.Visible = false;
				}

				// Open inspections
				ArrayList openInspections = new ArrayList();
				foreach (Project b in bids)
				{
					// Open inspections use the same test as the internal overview and, unlike the
					// other vendor lists, are not limited to top-level projects.
					if (RoleManager.IsEnable(this.UserID, b.ID, Function.ProjectInspectionItemsTab, Permisson.View) && (b.ApprovalStatus >= ApprovalStatus.Closed) && !(Project.ValidateOpenInspections(b.ID, this.UserID)))
					{
						openInspections.Add(b);
					}
				}

				if (openInspections.Count > 0)
				{
					this.PanelOpenInspectionsVendor.Visible = true;
					pnlvisible = true;
					this.RepeaterOpenInspectionsVendor.DataSource = openInspections;
					this.RepeaterOpenInspectionsVendor.DataBind();
				}
				else
				{
					this.PanelOpenInspectionsVendor.Visible = false;
				}

				// The vendor section is shown when any of its five panels has entries.
				this.PanelVendorTasks.Visible = pnlvisible;
			}
			else
			{
				this.PanelVendorTasks.Visible = false;
			}
		}

		private void BindLibraryApprovals()
		{
			bool pnlvisible = false;
			// Without the Library product feature, the individual library panels are not touched
			// and the section itself is hidden.
			if (BeldeRen.Utils.Globals.isProductFeature(ProductFeatures.Library))
			{
				ParagraphGroups pgroups = new ParagraphGroups(this.UserID, 0, ParagraphTreeFilter.ApprovalsDetailPending);
				if (pgroups.Count > 0)
				{
					// Only the first pending group's paragraph types are checked, looking for any
					// type whose Deliver flag is false; the loop stops at the first such type.
					ParagraphTypeList ptypes = new ParagraphTypeList(this.UserID, pgroups[0].ID, 0, ParagraphTreeFilter.ApprovalsDetailPending, true);
					bool hasCategory = false;
					foreach (ParagraphType pt in ptypes)
					{
						if (!pt.Deliver)
							hasCategory = true;
						if (hasCategory)
							break;
					}
					// The detail panel is hidden only when exactly one group is pending and that
					// group has no such type. For example, one group whose types all have Deliver
					// true hides it, while two pending groups show it whatever their types.
					if (pgroups.Count == 1 && !hasCategory)
					{
						this.PanelParagraphDetailApprovals.Visible = false;
					}
					else
					{
						this.PanelParagraphDetailApprovals.Visible = true;
						pnlvisible = true;
					}
				}
				else
				{
					this.PanelParagraphDetailApprovals.Visible = false;
				}
				pgroups = null;
				// The same variable is reloaded for each filter, and each count alone decides its
				// own panel.
				pgroups = new ParagraphGroups(this.UserID, 0, ParagraphTreeFilter.ApprovalsPending);
				if (pgroups.Count > 0)
				{
					this.PanelParagraphApproval.Visible = true;
					pnlvisible = true;
				}
				else
				{
					this.PanelParagraphApproval.Visible = false;
				}

				pgroups = null;
				pgroups = new ParagraphGroups(this.UserID, 0, ParagraphTreeFilter.ScheduledReviewsPending);
				if (pgroups.Count > 0)
				{
					this.PanelScheduledLibraryReviews.Visible = true;
					pnlvisible = true;
				}
				else
				{
					this.PanelScheduledLibraryReviews.Visible = false;
				}
			}
			// The library section is shown when any of its three panels was made visible.
			this.PanelLibraryApprovals.Visible = pnlvisible;
		}

		private void BindProjectApprovals()
		{
			// One Projects instance is reloaded for each approval kind. Each repeater is therefore
			// bound right after its own load, before the next load changes the collection it
			// points to.
			Projects projects = new Projects(this.UserID);
			bool visible = false;

			// Team and purchasing approvals test the count returned by the load call; the later
			// kinds test Count after loading.
			if (projects.LoadTeamApprovals(this.UserID) > 0)
			{
				this.PanelTeamApproval.Visible = true;
				this.RepeaterTeamApproval.DataSource = projects;
				this.RepeaterTeamApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelTeamApproval.Visible = false;
			}

			if (projects.LoadPurchasingApprovals(this.UserID) > 0)
			{
				this.PanelPurchasingApproval.Visible = true;
				this.RepeaterPurchasingApproval.DataSource = projects;
				this.RepeaterPurchasingApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelPurchasingApproval.Visible = false;
			}

			projects.LoadOpeningApprovals(this.UserID);
			if (projects.Count > 0)
			{
				this.PanelBidOpeningApproval.Visible = true;
				this.RepeaterBidOpeningApproval.DataSource = projects;
				this.RepeaterBidOpeningApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelBidOpeningApproval.Visible = false;
			}

			projects.LoadWinningBidApprovals(this.UserID);
			if (projects.Count > 0)
			{
				this.PanelWinningBidApproval.Visible = true;
				this.RepeaterWinningBidApproval.DataSource = projects;
				this.RepeaterWinningBidApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelWinningBidApproval.Visible = false;
			}

			projects.LoadAFEApprovals(this.UserID);
			// Only the AFE and supplementary AFE lists are sorted by name before binding.
			projects.SortField = "Name";
			projects.Sort();
			if (projects.Count > 0)
			{
				this.PanelAFEApproval.Visible = true;
				this.RepeaterAFEApproval.DataSource = projects;
				this.RepeaterAFEApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelAFEApproval.Visible = false;
			}

			projects.LoadSupplementaryAFEApprovals(this.UserID);
			projects.SortField = "Name";
			projects.Sort();
			if (projects.Count > 0)
			{
				this.PanelSupplementaryAFEApproval.Visible = true;
				this.RepeaterSupplementaryAFEApproval.DataSource = projects;
				this.RepeaterSupplementaryAFEApproval.DataBind();
				visible = true;
			}
			else
			{
				this.PanelSupplementaryAFEApproval.Visible = false;
			}

			// The approvals section is shown when any of the six kinds has at least one project.
			this.PanelProjectApprovals.Visible = visible;
		}

		private bool BindAdminTasks()
		{
			this.PanelAdministrativeTasks.Visible = false;
			// Administrative tasks are checked only for user ID 1. For anyone else the panel stays
			// hidden and false is returned.
			if (this.UserID == 1)
			{
                bool isVisible = false;
                // The edit-profile link appears when the stored first e-mail address equals
                // String.Empty.
                if (BeldeRen.User.GetEmailAddress1(this.UserID) == String.Empty)
                {
                    HyperLinkEditProfile.Visible = true;
                    isVisible = true;
                }
                else
                    HyperLinkEditProfile.Visible = false;

                // The settings link appears while the global SMTP server setting holds the literal
                // text UNDEFINED.
                if (BeldeRen.Utils.Globals.SmtpServer == "UNDEFINED")
                {
                    HyperLinkConfigureSettings.Visible = true;
                    isVisible = true;
                }
                else
                    HyperLinkConfigureSettings.Visible = false;

                // The panel is shown when at least one of the two links is visible.
                if (isVisible == true)
                    PanelAdministrativeTasks.Visible = true;
                else
                    PanelAdministrativeTasks.Visible = false;
			}
			return PanelAdministrativeTasks.Visible;
		}
	}
}
