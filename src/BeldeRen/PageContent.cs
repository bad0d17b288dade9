/*
 * Binds a page and locale pair to one CMS_PAGECONTENT row and exposes that row's columns as
 * properties. The constructor looks up the row's ID by PAGE and LOCALE, inserting a row with empty
 * content if none exists, and stores the ID in m_ID. The getters read columns by name through
 * GetStringProperty, and the Content setter writes through UpdateField.
 */
namespace BeldeRen
{
	public class PageContent : BeldeRen.BaseClasses.BaseObject
	{
		public PageContent(string strPageID, string strLocale):base(0, 1)
		{
			System.Data.SqlClient.SqlCommand dbCommand = new System.Data.SqlClient.SqlCommand();
			try
			{
		        dbCommand.Connection = new System.Data.SqlClient.SqlConnection();
				dbCommand.Connection.ConnectionString = BeldeRen.Utils.Globals.ConnectionString;
				dbCommand.Connection.Open();

				// A null page or locale is bound as an empty string rather than as a database
				// null.
				dbCommand.Parameters.AddWithValue("@PAGE", (object)strPageID ?? string.Empty);
				dbCommand.Parameters.AddWithValue("@LOCALE", (object)strLocale ?? string.Empty);

				dbCommand.CommandText = "SELECT COUNT(CMS_PAGECONTENT_ID) FROM CMS_PAGECONTENT WHERE PAGE = @PAGE AND LOCALE = @LOCALE";

				// if the records doesn't exist, then we should create the record
				int nCount = System.Convert.ToInt32(dbCommand.ExecuteScalar());
				if (nCount == 0)
				{
					// The new row gets empty content and update user 1. Its update time comes from
					// SqlTimeZoneOffset, which is spliced into the SQL text.
					dbCommand.CommandText = "INSERT INTO CMS_PAGECONTENT (PAGE, LOCALE, CONTENT, UPDATE_USER_ID, UPDATE_TIME) VALUES (@PAGE, @LOCALE, '', 1, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ")";
					dbCommand.ExecuteNonQuery();

					// @@IDENTITY, read on the same open connection, gives the identity value of
					// the row just inserted.
					dbCommand.CommandText = "SELECT @@IDENTITY";
					this.m_ID = System.Convert.ToInt32(dbCommand.ExecuteScalar());
				}
				else
				{
					// When several rows match, TOP (1) with no ORDER BY returns whichever row the
					// server yields first.
					dbCommand.CommandText = "SELECT  TOP (1) CMS_PAGECONTENT_ID FROM CMS_PAGECONTENT WHERE PAGE = @PAGE AND LOCALE = @LOCALE";
					this.m_ID = System.Convert.ToInt32(dbCommand.ExecuteScalar());
				}
			}
			catch (System.Exception e)
			{
				// Errors are only traced, so m_ID keeps whatever value it had before the failure.
				Debug.Trace(e.Message + ": " + dbCommand.CommandText);
			}
			finally
			{
				// Close runs on every path, including when the connection failed to open.
				dbCommand.Connection.Close();
				dbCommand = null;
			}
		}

		public string PageID
		{
			get
			{
				return(this.GetStringProperty("PAGE", "CMS_PAGECONTENT"));
			}
		}

		public string Locale
		{
			get
			{
				return(this.GetStringProperty("LOCALE", "CMS_PAGECONTENT"));
			}
		}

		public string Content
		{
			get
			{
				return this.GetStringProperty("CONTENT", "CMS_PAGECONTENT");
			}
			set
			{
				this.UpdateField("CONTENT", "CMS_PAGECONTENT", value);
			}
		}
	}
}
