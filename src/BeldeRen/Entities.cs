/*
 * Defines in-memory collections and entity objects for templates, rule nodes that link failure
 * sets to components, RFx types, and per-item cheapest-price rows. Each collection derives from
 * BaseCollection and fills its inherited m_Items list from SQL Server. Every Load, Add, Remove or
 * isRemoveable call opens its own SqlConnection, runs inline SQL and closes the connection before
 * returning. Each entity derives from BaseObject and maps its properties to a table and column
 * through the inherited Get*Property, UpdateField and SetDate helpers. Failures are caught and
 * either traced or stored in m_StatusMessage, so callers must check the return value or status
 * rather than expect an exception. A successful Remove empties the whole cached list, so Load has
 * to run again before the indexer is used.
 */
using System;
using System.Web;
using BeldeRen;
using BeldeRen.Utils;

namespace BeldeRen
{
    /// <summary>
    /// Collection of Template items backed by the TEMPLATE table; the constructor can preload it,
    /// and Add and Remove change the table directly.
    /// </summary>
    public class Templates : BaseClasses.BaseCollection
    {
        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Индексатор элементов массива
        /// </summary>
        /// 
        /// ----------------------------------------------------------------------------
        public new Template this[int index]
        {
            get
            {
                // Hides the base indexer with a typed cast. Load and Add in this class only ever
                // add Template instances, so the cast holds for items they supply.
                return (Template)m_Items[index];
            }
        }


        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить шаблон по имени 
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new Template ItemByID(string Name)
        {
            // Delegates the name lookup to the base collection and casts whatever it returns to
            // Template.
            return (Template)base.ItemByID(Name);
        }

        public new Template ItemByID(int ID)
        {
            // Same as the name overload but looks the item up by numeric ID.
            return (Template)base.ItemByID(ID);
        }

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Preload">
        /// <LI>True Автоматически загрузить все шаблоны из БД</LI>
        /// <LI>False ничего не загружать</LI>
        /// </param>
        /// ----------------------------------------------------------------------------
        public Templates(int iUserContextID, bool Preload)
            : base(iUserContextID)
        {
            // With Preload false the list stays empty until the caller runs Load; nothing touches
            // the database in that case.
            if (Preload == true)
            {
                Load();
            }
        }


        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция загружает из БД все шаблоны
        /// </summary>
        /// <returns>
        /// Количество загруженных шаблонов
        /// </returns>
        /// ----------------------------------------------------------------------------
        public int Load()
        {
            // Clearing first makes Load replace the list rather than append to it. If the query
            // fails partway, the list keeps only the rows read before the error.
            Clear();
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            try
            {
                com.Connection = new System.Data.SqlClient.SqlConnection();
                com.Connection.ConnectionString = Globals.ConnectionString;
                // The connection belongs to this call alone; the finally block closes it whether
                // reading succeeds or not.
                com.Connection.Open();

                // TOP 100 PERCENT returns every row. There is no ORDER BY, so the item order is
                // whatever the server returns.
                com.CommandText = "SELECT TOP 100 PERCENT TEMPLATE_ID, NAME FROM TEMPLATE";

                System.Data.SqlClient.SqlDataReader rd;
                rd = com.ExecuteReader();
                while (rd.Read())
                {
                    // Column 0 is read as SqlInt32 and cast to int, and column 1 as a string. A
                    // NULL in either throws, which ends the loop and lands in the catch below.
                    m_Items.Add(new Template((int)rd.GetSqlInt32(0), rd.GetString(1)));
                }
                rd.Close();
            }
            catch (System.Exception err)
            {
                // The error is only traced, so a caller sees a smaller count and cannot tell an
                // empty table from a failed query.
                Debug.Trace(err.Message);
            }
            finally
            {
                com.Connection.Close();
                com = null;
            }

            // Returns the number of items now cached, which is 0 after a failure that happened
            // before the first row.
            return m_Items.Count;
        }


        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция добавляет в БД новый шаблон
        /// </summary>
        /// ----------------------------------------------------------------------------
        public Template Add()
        {
            // Inserts a placeholder template row, appends a matching Template to the list, and
            // returns it, or null when the insert fails.
            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            // Open sits outside the try block, so a failure to connect reaches the caller as an
            // exception instead of a null result.
            Connection.Open();
            try
            {
                // The new row gets a fixed placeholder name, language 1, the SQL time expression
                // from Globals.SqlTimeZoneOffset spliced in as text, the current user context as
                // updater, and a default HTML path. A single batch runs the insert and the
                // identity query together.
                com.CommandText = "INSERT INTO TEMPLATE (NAME, LANGUAGE_ID, UPDATE_TIME, UPDATE_USER_ID, HTML) " +
                    "VALUES('A NEW TEMPLATE', 1, " + Globals.SqlTimeZoneOffset + "," + m_UserContextID + ", '../TSTemplates/Generic.htm'); SELECT SCOPE_IDENTITY() AS MAXVAL";

                // NEW ID
                // The new row's ID is read back with SCOPE_IDENTITY() in the same batch as the
                // insert.
                int iNewID = System.Convert.ToInt32(com.ExecuteScalar().ToString());
                // The cached item takes the same placeholder name as the stored row, so no reload
                // is needed to show it.
                m_Items.Add(new Template(iNewID, "A NEW TEMPLATE"));
            }
            catch (System.Exception err)
            {
                Debug.Trace(err.Message);
                Connection.Close();
                // There is no finally block here, so this path closes the connection itself before
                // returning null.
                return null;
            }

            Connection.Close();
            com = null;
            Connection = null;

            // If the insert or the ID lookup fails, null is returned above.
            if (m_Items.Count <= 0) return null;
            // Nothing else in this method adds to m_Items, so the last item is the one appended
            // after the insert.
            return ((Template)(m_Items[m_Items.Count - 1]));
        }

        /// <summary>
        /// A template may be removed only when it is not the last one and no paragraph detail or
        /// history row refers to it. All three counts run over one connection.
        /// </summary>
        public bool isRemoveable(int iID)
        {
            // Both counters start at -1 so that an unfinished check cannot add up to the 0 that
            // means removable.
            int begin = -1;
            int history = -1;

            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                // Counts every template. With exactly one left the answer is false, so the table
                // is never emptied through this check.
                com.CommandText = "SELECT COUNT(TEMPLATE_ID) FROM TEMPLATE"; int total = System.Convert.ToInt32(com.ExecuteScalar());
                if (total == 1)
                {
                    // The early return closes the connection here because the method has no
                    // finally block.
                    Connection.Close();
                    return false;
                }

                // Counts current paragraph details and then history rows that use this template.
                // For example, 0 details and 2 history rows give a sum of 2, so the template is
                // reported as in use.
                com.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_ID) FROM PARAGRAPH_DETAIL WHERE TEMPLATE_ID = {0}", iID); begin = System.Convert.ToInt32(com.ExecuteScalar());
                com.CommandText = string.Format("SELECT COUNT(PARAGRAPH_DETAIL_HISTORY_ID) FROM PARAGRAPH_DETAIL_HISTORY WHERE TEMPLATE_ID = {0}", iID); history = System.Convert.ToInt32(com.ExecuteScalar());
            }
            catch (System.Exception err)
            {
                Debug.Trace(err.Message);
                begin = -1;
            }

            Connection.Close();
            com = null;
            Connection = null;

            // Both counts start at -1, and a failure sets the first back to -1, so the sum is -2
            // and the template is reported as not removable. Zero references in both
            // PARAGRAPH_DETAIL and PARAGRAPH_DETAIL_HISTORY give 0 + 0 = 0, which returns true.
            return begin + history == 0;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция удаление указанного шаблона из БД
        /// </summary>
        /// ----------------------------------------------------------------------------
        public void Remove(int iID)
        {
            // Deletes one template by ID. On success the cached list is emptied; when no row was
            // deleted a status message is set.
            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                // The integer ID is formatted straight into the statement text.
                com.CommandText = "DELETE FROM TEMPLATE WHERE(TEMPLATE_ID = " + iID.ToString() + ")";
                int iResult = com.ExecuteNonQuery();
                // Exactly one deleted row counts as success. Clear then drops every cached item,
                // not only the deleted one, so callers must run Load before indexing again.
                if (iResult == 1)
                {
                    Clear();
                }
                else
                {
                    // Zero affected rows, for example an ID that no longer exists, leaves the list
                    // unchanged and stores a localized message followed by the ID.
                    m_StatusMessage = Globals.GetBasePageString("AttchmentGroupNotRemove") + " " + iID;
                }
            }
            catch (System.Exception err)
            {
                // A failing delete is only traced, and m_StatusMessage keeps whatever value it had
                // before.
                Debug.Trace(err.Message);
            }
            Connection.Close();
            com = null;
            Connection = null;
        }

    }


    /// <summary>
    /// Single TEMPLATE row identified by the ID given to the constructor. Each property passes its
    /// column and table name to the BaseObject helpers.
    /// </summary>
    public class Template : BaseClasses.BaseObject
    {
        public Template(int iID, string name)
            : base(iID, name)
        {
        }

        public string Name
        {
            get
            {
                // Reads NAME from TEMPLATE; the setter writes through UpdateField, so the value
                // goes back to the row rather than only into memory.
                return GetStringProperty("NAME", "TEMPLATE");
            }
            set
            {
                UpdateField("NAME", "TEMPLATE", value);
            }
        }

        public string HTML
        {
            get
            {
                // The HTML column holds the value Add first sets to the default template path.
                return GetStringProperty("HTML", "TEMPLATE");
            }
            set
            {
                UpdateField("HTML", "TEMPLATE", value);
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                return GetDateProperty("UPDATE_TIME", "TEMPLATE");
            }
            set
            {
                // Dates go through SetDate instead of UpdateField, the only setter in Template
                // that uses a different helper.
                SetDate("UPDATE_TIME", "TEMPLATE", value);
            }
        }

        public int UpdateUserID
        {
            get
            {
                // UPDATE_USER_ID is the column Add fills with the collection's user context.
                return GetIntProperty("UPDATE_USER_ID", "TEMPLATE");
            }
            set
            {
                UpdateField("UPDATE_USER_ID", "TEMPLATE", value);
            }
        }
    }


    /// <summary>
    /// Collection of the component links of one failure set, stored as FAILURESET_COMPONENT_LINK
    /// rows; the failure set ID is fixed at construction.
    /// </summary>
    public class RuleNodes : BaseClasses.BaseCollection
    {
        /// <summary>
        /// Failure set ID that filters both Load and the duplicate check in Add.
        /// </summary>
        internal int m_RuleID;
        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Индексатор элементов массива
        /// </summary>
        /// 
        /// ----------------------------------------------------------------------------
        public new RuleNode this[int index]
        {
            get
            {
                return (RuleNode)m_Items[index];
            }
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить узел правила по имени 
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new RuleNode ItemByID(string Name)
        {
            return (RuleNode)base.ItemByID(Name);
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить узел правила по идентификатору
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new RuleNode ItemByID(int ID)
        {
            return (RuleNode)base.ItemByID(ID);
        }

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Preload">true Prelaod</param>
        /// ----------------------------------------------------------------------------
        public RuleNodes(int iRuleID, int iUserContextID, bool Preload)
            : base(iUserContextID)
        {
            // Stored before Load runs, because the Load query formats this field into its WHERE
            // clause.
            m_RuleID = iRuleID;
            if (Preload == true) Load();
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция загружает из БД все узлы правила
        /// </summary>
        /// <returns>
        /// Количество загруженных узлов
        /// </returns>
        /// ----------------------------------------------------------------------------
        public int Load()
        {
            Clear();
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            try
            {
                com.Connection = new System.Data.SqlClient.SqlConnection();
                com.Connection.ConnectionString = Globals.ConnectionString;
                com.Connection.Open();

                // Only the link IDs are selected. Component and probability data are read later
                // through the RuleNode properties.
                com.CommandText = string.Format("SELECT TOP 100 PERCENT FAILURESET_COMPONENT_LINK_ID FROM FAILURESET_COMPONENT_LINK WHERE FAILURESET_ID = {0}", m_RuleID);

                System.Data.SqlClient.SqlDataReader rd;
                rd = com.ExecuteReader();
                while (rd.Read())
                {
                    // Each item's ID is the link row's ID, not the component's, and its name is
                    // empty. RuleNode.Name fetches the component name on demand.
                    m_Items.Add(new RuleNode((int)rd.GetSqlInt32(0), "", m_UserContextID));
                }
                rd.Close();
            }
            catch (System.Exception err)
            {
                // Only traced, as in Templates.Load; the returned count is all the caller gets.
                Debug.Trace(err.Message);
            }
            finally
            {
                com.Connection.Close();
                com = null;
            }

            return m_Items.Count;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция добавляет в правило новый узел
        /// </summary>
        /// ----------------------------------------------------------------------------
        public RuleNode Add(int iNodeID)
        {
            // Stays null unless the insert succeeds. A null result therefore means either the
            // component was already linked or an error occurred.
            RuleNode l = null;

            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                // Duplicate check: if component 5 is already linked to failure set 3, the count is
                // 1, nothing is inserted, and Add returns null without changing m_StatusMessage.
                com.CommandText = string.Format("SELECT COUNT(COMPONENT_ID) FROM FAILURESET_COMPONENT_LINK WHERE COMPONENT_ID = {0} AND FAILURESET_ID = {1}", iNodeID, m_RuleID);
                int value = System.Convert.ToInt32(com.ExecuteScalar());
                if (value == 0)
                {
                    // Inserts the link with the time expression spliced in as text and the user
                    // context as USER_ID. The same batch returns the new identity value.
                    com.CommandText = string.Format("INSERT INTO FAILURESET_COMPONENT_LINK (FAILURESET_ID, COMPONENT_ID, UPDATE_TIME, USER_ID) VALUES({0}, {1}, " + Globals.SqlTimeZoneOffset + ", {2}); SELECT SCOPE_IDENTITY()", m_RuleID, iNodeID, m_UserContextID);

                    // The new link's ID is read back with SCOPE_IDENTITY() in the same batch as
                    // the insert.
                    int iNewID = System.Convert.ToInt32(com.ExecuteScalar());
                    // The new node takes the link ID returned by the insert, so it matches the
                    // nodes created by Load.
                    l = new RuleNode(iNewID, "", m_UserContextID);
                    m_Items.Add(l);
                }
            }
            catch (System.Exception err)
            {
                // Unlike Templates, errors here go to m_StatusMessage together with the failing
                // SQL text, where the caller can read them.
                m_StatusMessage = err.Message + ": " + com.CommandText;
            }
            finally
            {
                // The finally block closes the connection on every path, including the duplicate
                // case that inserts nothing.
                Connection.Close();
                com = null;
                Connection = null;
            }

            return l;
        }


        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция удаляет указанный узел из правила
        /// </summary>
        /// ----------------------------------------------------------------------------
        public void Remove(int iNodeID)
        {
            // Takes a link ID, the ID of a RuleNode, not the component ID that Add takes.
            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                com.CommandText = string.Format("DELETE FROM FAILURESET_COMPONENT_LINK WHERE(FAILURESET_COMPONENT_LINK_ID ={0})", iNodeID);
                int iResult = com.ExecuteNonQuery();
                if (iResult == 1)
                {
                    // One deleted row empties the whole cached list, so the caller must run Load
                    // to see the remaining nodes.
                    Clear();
                }
                else
                {
                    // The message text comes from the ASP.NET global resource class BasePage, so
                    // this branch needs a web context with that resource available.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iNodeID;
                }
            }
            catch (System.Exception err)
            {
                // Stores the error with the statement text, and the finally block still closes the
                // connection.
                m_StatusMessage = err.Message + ": " + com.CommandText;
            }
            finally
            {
                Connection.Close();
                com = null;
                Connection = null;
            }
        }
    }


    /// <summary>
    /// One FAILURESET_COMPONENT_LINK row, keyed by its link ID. It exposes the linked component,
    /// that component's name, and an editable probability.
    /// </summary>
    public class RuleNode : BaseClasses.BaseObject
    {

        public RuleNode(int ID, string Name, int iUserContextID) :
            base(ID, Name, iUserContextID)
        {
        }

        /// <summary>
        /// Read-only. The component of a link can only be chosen when Add creates the link.
        /// </summary>
        public int ComponentID
        {
            get
            {
                return GetIntProperty("COMPONENT_ID", "FAILURESET_COMPONENT_LINK");
            }
        }

        public string Name
        {
            get
            {
                // Takes two lookups per read: first the link's COMPONENT_ID, then COMPONENT_NAME
                // from COMPONENT for that ID. Component.ComponentName edits the same column.
                return GetStringProperty("COMPONENT_NAME", "COMPONENT", ComponentID);
            }
        }

        public decimal Probability
        {
            get
            {
                return GetDecimalProperty("PROBABILITY", "FAILURESET_COMPONENT_LINK");
            }
            set
            {
                // Values outside 0 to 100 are dropped without any error or status. For example,
                // 150 or -1 leaves the stored value as it was, while 0 and 100 are written.
                if (value >= 0 && value <= 100) UpdateField("PROBABILITY", "FAILURESET_COMPONENT_LINK", value);
            }
        }
    }

    /// <summary>
    /// Collection of RFX_TYPE rows that can hold every type or only those of one project type, with
    /// guarded removal and placeholder insertion.
    /// </summary>
    public class RFxTypeList : BaseClasses.BaseCollection
    {
        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Индексатор элементов массива
        /// </summary>
        /// 
        /// ----------------------------------------------------------------------------
        public new RFxType this[int index]
        {
            get
            {
                return (RFxType)m_Items[index];
            }
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить тип заявки по имени 
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new RFxType ItemByID(string Name)
        {
            return (RFxType)base.ItemByID(Name);
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить тип заявки по идентификатору
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new RFxType ItemByID(int ID)
        {
            return (RFxType)base.ItemByID(ID);
        }

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="PreLoad">true Prelaod</param>
        /// ----------------------------------------------------------------------------
        public RFxTypeList(bool PreLoad)
        {
            // Neither constructor passes a user context, so the implicit parameterless base
            // constructor runs. With PreLoad false the list stays empty until Load or
            // LoadItemsByProjectType runs.
            if (PreLoad)
            {
                Load();
            }
        }

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Конструктор
        /// </summary>
        /// ----------------------------------------------------------------------------
        public RFxTypeList()
        {
            // Always loads every type. A later call to LoadItemsByProjectType replaces that list
            // with the filtered subset.
            Load();
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция загружает из БД типы заявок
        /// </summary>
        /// <returns>
        /// Количество загруженных типов заявок
        /// </returns>
        /// ----------------------------------------------------------------------------
        public int LoadItemsByProjectType(int iProjectTypeID)
        {
            // Clears first, so the list ends up with only the types of the given project type, or
            // with none when the query fails.
            Clear();
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            try
            {
                com.Connection = new System.Data.SqlClient.SqlConnection();
                com.Connection.ConnectionString = Globals.ConnectionString;
                com.Connection.Open();

                // Filters on PROJECT_TYPE_ID, the same column RFxType.ProductType reads and
                // writes.
                com.CommandText = string.Format("SELECT TOP 100 PERCENT RFX_TYPE_ID, NAME FROM RFX_TYPE WHERE PROJECT_TYPE_ID = {0}", iProjectTypeID);

                System.Data.SqlClient.SqlDataReader rd;
                rd = com.ExecuteReader();
                while (rd.Read())
                {
                    m_Items.Add(new RFxType((int)rd.GetSqlInt32(0), rd.GetString(1)));
                }
                rd.Close();
            }
            catch (System.Exception err)
            {
                // Traced only; a failed query and a project type with no rows both return 0.
                Debug.Trace(err.Message);
            }
            finally
            {
                com.Connection.Close();
                com = null;
            }

            return m_Items.Count;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция загружает из БД типы заявок
        /// </summary>
        /// <returns>
        /// Количество загруженных типов заявок
        /// </returns>
        /// ----------------------------------------------------------------------------
        public int Load()
        {
            // Unfiltered reload of every type, the same steps as the filtered loader without the
            // WHERE clause.
            Clear();
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            try
            {
                com.Connection = new System.Data.SqlClient.SqlConnection();
                com.Connection.ConnectionString = Globals.ConnectionString;
                com.Connection.Open();

                com.CommandText = "SELECT TOP 100 PERCENT RFX_TYPE_ID, NAME FROM RFX_TYPE";

                System.Data.SqlClient.SqlDataReader rd;
                rd = com.ExecuteReader();
                while (rd.Read())
                {
                    m_Items.Add(new RFxType((int)rd.GetSqlInt32(0), rd.GetString(1)));
                }
                rd.Close();
            }
            catch (System.Exception err)
            {
                Debug.Trace(err.Message);
            }
            finally
            {
                com.Connection.Close();
                com = null;
            }

            return m_Items.Count;
        }


        public bool isRemoveable(int iID)
        {
            // Stays -1 when a query fails, which makes the final test return false.
            int count = -1;

            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                com.CommandText = "SELECT COUNT(RFX_TYPE_ID) FROM RFX_TYPE";
                int total = System.Convert.ToInt32(com.ExecuteScalar());
                // With one type left, removal is refused so that the table never becomes empty
                // through this check.
                if (total == 1)
                {
                    Connection.Close();
                    return false;
                }

                // Counts projects that still use this type. Any count above zero blocks removal.
                com.CommandText = string.Format("SELECT COUNT(RFX_TYPE_ID) FROM PROJECT WHERE RFX_TYPE_ID = {0}", iID.ToString());
                count = System.Convert.ToInt32(com.ExecuteScalar());
            }
            catch (System.Exception err)
            {
                // The error and SQL text go to m_StatusMessage, and the method still goes on to
                // close the connection and return false.
                m_StatusMessage = err.Message + " " + com.CommandText;
            }

            Connection.Close();
            com = null;
            Connection = null;

            // True only when the reference query ran and found 0 projects.
            return count == 0;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция удаления типа заявки по указанному идентификатору
        /// </summary>
        /// ----------------------------------------------------------------------------
        public void Remove(int iID)
        {
            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                // Deletes by the integer ID, formatted straight into the text.
                com.CommandText = "DELETE FROM RFX_TYPE WHERE(RFX_TYPE_ID = " + iID.ToString() + ")";
                int iResult = com.ExecuteNonQuery();
                if (iResult == 1)
                {
                    // As in the other collections, success empties the cached list instead of
                    // removing one item.
                    Clear();
                }
                else
                {
                    // A miss stores the localized message followed by the ID, and the cached list
                    // stays as it was.
                    m_StatusMessage = HttpContext.GetGlobalResourceObject("BasePage", "AttchmentGroupNotRemove").ToString() + " " + iID;
                }
            }
            catch (System.Exception err)
            {
                // The error and statement text go into m_StatusMessage; the lines after the catch
                // close the connection.
                m_StatusMessage = err.Message + ": " + com.CommandText;
            }
            Connection.Close();
            com = null;
            Connection = null;
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция добавляет новый тип заявки
        /// </summary>
        /// ----------------------------------------------------------------------------
        public RFxType Add()
        {
            // Inserts a type named with the localized WorkFlow.New string and returns its cached
            // object, or null on failure.
            System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection();
            Connection.ConnectionString = Globals.ConnectionString;
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            com.Connection = Connection;

            Connection.Open();
            try
            {
                // Single quotes in the localized name are doubled so the string stays inside the
                // SQL literal. For example, it's becomes 'it''s'.
                com.CommandText =
                    "INSERT INTO RFX_TYPE (NAME)" +
                    " VALUES('" + Globals.GetBasePageString("WorkFlow.New").Replace("'", "''") + "'); SELECT SCOPE_IDENTITY() AS MAXVAL";

                // The new type's ID is read back with SCOPE_IDENTITY() in the same batch as the insert.
                int iNewID = System.Convert.ToInt32(com.ExecuteScalar().ToString());
                // The cached item uses the unescaped string, which matches the value the server
                // stores after it reads the doubled quotes.
                m_Items.Add(new RFxType(iNewID, Globals.GetBasePageString("WorkFlow.New")));
            }
            catch (System.Exception err)
            {
                // This path records the error, closes the connection itself and returns null,
                // leaving m_Items unchanged.
                m_StatusMessage = err.Message + ": " + com.CommandText;
                Connection.Close();
                return null;
            }
            Connection.Close();
            com = null;
            Connection = null;

            // As with templates, a failed insert returns null.
            if (m_Items.Count <= 0) return null;
            // The last item is the one appended just above, because nothing else in Add adds to
            // the list.
            return ((RFxType)(m_Items[m_Items.Count - 1]));
        }
    }

    /// <summary>
    /// One RFX_TYPE row with its name, project type and a set of boolean flags stored in numbered
    /// OPTION columns.
    /// </summary>
    public class RFxType : BaseClasses.BaseObject
    {
        public RFxType(int iID, string name)
            : base(iID, name)
        {
        }

        public string Name
        {
            get
            {
                return GetStringProperty("NAME", "RFX_TYPE");
            }

            set
            {
                UpdateField("NAME", "RFX_TYPE", value);
            }
        }

        public int ProductType
        {
            get
            {
                // Despite the property name, this maps to PROJECT_TYPE_ID, the column
                // LoadItemsByProjectType filters on.
                return GetIntProperty("PROJECT_TYPE_ID", "RFX_TYPE");
            }

            set
            {
                UpdateField("PROJECT_TYPE_ID", "RFX_TYPE", value);
            }
        }

        public bool OptionShowPricingAndHistoryDuringBidding
        {
            get
            {
                // Option getters pass ID explicitly, while the setters rely on the UpdateField
                // overload without an ID. Each flag is tied to its own OPTION column.
                return GetBoolProperty("OPTION1", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION1", "RFX_TYPE", value);
            }
        }

        public bool OptionShowPricingAndHistoryAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION2", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION2", "RFX_TYPE", value);
            }
        }

        public bool OptionShowPricingComparisonAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION3", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION3", "RFX_TYPE", value);
            }
        }

        public bool OptionDiscloseFinalPriceAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION4", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION4", "RFX_TYPE", value);
            }
        }

        public bool OptionDisclosePricingComparisonAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION5", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION5", "RFX_TYPE", value);
            }
        }

        public bool OptionDiscloseNameOfAwardedVendor
        {
            get
            {
                return GetBoolProperty("OPTION6", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION6", "RFX_TYPE", value);
            }
        }

        public bool OptionDiscloseNameOfAllBiddingVendorsAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION7", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION7", "RFX_TYPE", value);
            }
        }

        public bool OptionDiscloseContractDocumentAfterAwarding
        {
            get
            {
                return GetBoolProperty("OPTION8", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION8", "RFX_TYPE", value);
            }
        }

        public bool OptionRequirePublicationApprovalTA
        {
            get
            {
                return GetBoolProperty("OPTION9", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION9", "RFX_TYPE", value);
            }
        }

        public bool OptionRequirePublicationApprovalPA
        {
            get
            {
                return GetBoolProperty("OPTION10", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION10", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireAFEApproval
        {
            get
            {
                return GetBoolProperty("OPTION11", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION11", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireBidOpeningApproval
        {
            get
            {
                return GetBoolProperty("OPTION12", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION12", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireAwardApproval
        {
            get
            {
                return GetBoolProperty("OPTION13", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION13", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireQuoteSubmissionApprovalBySalesManager
        {
            get
            {
                return GetBoolProperty("OPTION14", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION14", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireQuoteSubmissionApprovalByBranchManager
        {
            get
            {
                // This flag uses OPTION18, although it sits between the properties for OPTION14
                // and OPTION15. Match flags to columns by name, not by their position in the
                // class.
                return GetBoolProperty("OPTION18", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION18", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireContractAwardApproval
        {
            get
            {
                return GetBoolProperty("OPTION15", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION15", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireProjectStartApproval
        {
            get
            {
                return GetBoolProperty("OPTION16", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION16", "RFX_TYPE", value);
            }
        }

        public bool OptionRequireContentApproval
        {
            get
            {
                return GetBoolProperty("OPTION17", "RFX_TYPE", ID);
            }
            set
            {
                UpdateField("OPTION17", "RFX_TYPE", value);
            }
        }
    }

    /// <summary>
    /// Read-only collection with one row per project item, produced by the database function
    /// GETCHEAPESTPRICE for a fixed project ID.
    /// </summary>
    public class ItemPriceList : BaseClasses.BaseCollection
    {

        /// <summary>
        /// Project ID passed to the database function on every Load.
        /// </summary>
        private int m_ProjectID;

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Индексатор элементов массива
        /// </summary>
        /// 
        /// ----------------------------------------------------------------------------
        public new ItemPrice this[int index]
        {
            get
            {
                return (ItemPrice)m_Items[index];
            }
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Получить цены позиции по идентификатору
        /// </summary>
        /// ----------------------------------------------------------------------------
        public new ItemPrice ItemByID(int ID)
        {
            return (ItemPrice)base.ItemByID(ID);
        }

        /// ----------------------------------------------------------------------------
        /// 
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Preload">true Prelaod</param>
        /// ----------------------------------------------------------------------------
        public ItemPriceList(int iProjectID, int iUserContextID, bool Preload) :
            base(iUserContextID)
        {
            // Stored before the optional Load, because Load formats it into the function call.
            m_ProjectID = iProjectID;
            if (Preload == true) Load();
        }

        /// ----------------------------------------------------------------------------
        /// <summary>
        /// Функция загружает из БД самые низкие цены по позициям проекта
        /// </summary>
        /// <returns>
        /// Количество загруженных позиций
        /// </returns>
        /// ----------------------------------------------------------------------------
        public int Load()
        {
            Clear();
            System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand();
            try
            {
                com.Connection = new System.Data.SqlClient.SqlConnection();
                com.Connection.ConnectionString = Globals.ConnectionString;
                com.Connection.Open();

                System.Data.SqlClient.SqlDataReader rd = null;
                // The table-valued function must return at least six int columns in a fixed order:
                // the item ID, then five response IDs.
                com.CommandText = string.Format("SELECT * FROM DBO.GETCHEAPESTPRICE({0})", m_ProjectID);
                rd = com.ExecuteReader();

                while (rd.Read())
                {
                    // Column 0 becomes the object ID, which ItemPrice treats as a heading ID.
                    // Columns 1 to 5 fill the five price slots, and a NULL in any of them makes
                    // the cast throw and stops the load.
                    m_Items.Add(new ItemPrice((int)rd.GetSqlInt32(0), "",
                                              (int)rd.GetSqlInt32(1),
                                              (int)rd.GetSqlInt32(2),
                                              (int)rd.GetSqlInt32(3),
                                              (int)rd.GetSqlInt32(4),
                                              (int)rd.GetSqlInt32(5)));
                }
                rd.Close();
            }
            catch (System.Exception err)
            {
                // Only traced; rows read before the error stay in the list.
                Debug.Trace(err.Message);
            }
            finally
            {
                com.Connection.Close();
                com = null;
            }

            return m_Items.Count;
        }
    }

    /// <summary>
    /// One priced item. Its ID is a heading, and five RESPONSE IDs give five price, acceptance and
    /// vendor slots.
    /// </summary>
    public class ItemPrice : BaseClasses.BaseObject
    {
        /// <summary>
        /// Response IDs for slots 1 to 5, set once in the constructor. Every Price, Accept and
        /// Vendor property for a slot reads through its ID.
        /// </summary>
        private int mItemPriceID1;
        private int mItemPriceID2;
        private int mItemPriceID3;
        private int mItemPriceID4;
        private int mItemPriceID5;

        public ItemPrice(int iID, string Name, int ItemPriceID1, int ItemPriceID2, int ItemPriceID3,
            int ItemPriceID4, int ItemPriceID5) :
            base(iID, Name)
        {
            mItemPriceID1 = ItemPriceID1;
            mItemPriceID2 = ItemPriceID2;
            mItemPriceID3 = ItemPriceID3;
            mItemPriceID4 = ItemPriceID4;
            mItemPriceID5 = ItemPriceID5;
        }

        public string Name
        {
            get
            {
                // Reads the item's own heading name, using ID as the HEADING key.
                return GetStringProperty("NAME", "HEADING", ID);
            }
        }

        public int DocumentID
        {
            get
            {
                // Recomputed on every read by walking up the heading tree, with no caching.
                return GetDocumentID(ID);
            }
        }

        /// <summary>
        /// Returns the topmost ancestor heading. For example, heading 42 with parent 7, whose
        /// ParentID is 0, returns 7; a heading whose ParentID is already 0 returns its own ID.
        /// </summary>
        private int GetDocumentID(int iHeadingID)
        {
            // Builds one Heading per level, so the depth of the recursion equals the nesting
            // depth. The parent chain must end at a heading whose ParentID is 0.
            Heading h = new Heading(iHeadingID, "");
            if (h.ParentID == 0)
            {
                return iHeadingID;
            }
            else
            {
                return GetDocumentID(h.ParentID);
            }
        }

        public string DocumentName
        {
            get
            {
                // Walks the heading chain again through DocumentID, then reads that top heading's
                // NAME.
                return GetStringProperty("NAME", "HEADING", DocumentID);
            }
        }

        public decimal Price1
        {
            get
            {
                // Price for slot 1, read from the RESPONSE row the first response ID names.
                return GetDecimalProperty("PRICE", "RESPONSE", mItemPriceID1);
            }
        }

        public bool Accept1
        {
            get
            {
                // Acceptance flags for each slot come from the ACCEPT column of that slot's
                // RESPONSE row.
                return GetBoolProperty("ACCEPT", "RESPONSE", mItemPriceID1);
            }
        }

        public bool Accept2
        {
            get
            {
                return GetBoolProperty("ACCEPT", "RESPONSE", mItemPriceID2);
            }
        }

        public bool Accept3
        {
            get
            {
                return GetBoolProperty("ACCEPT", "RESPONSE", mItemPriceID3);
            }
        }

        public bool Accept4
        {
            get
            {
                return GetBoolProperty("ACCEPT", "RESPONSE", mItemPriceID4);
            }
        }

        public bool Accept5
        {
            get
            {
                return GetBoolProperty("ACCEPT", "RESPONSE", mItemPriceID5);
            }
        }

        public int VendorID1
        {
            get
            {
                // Vendor ID from the slot 1 response, the same value Vendor1 looks up by name.
                return GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID1);
            }
        }

        public string Vendor1
        {
            get
            {
                // Two lookups: the response's VENDOR_ID first, then the name from the UNIT row
                // with that ID.
                int iVendorID = GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID1);
                return GetStringProperty("NAME ", "UNIT", iVendorID);
            }
        }

        public decimal Price2
        {
            get
            {
                // Slots 2 to 5 repeat the slot 1 pattern, each with its own response ID.
                return GetDecimalProperty("PRICE", "RESPONSE", mItemPriceID2);
            }
        }

        public int VendorID2
        {
            get
            {
                return GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID2);
            }
        }

        public string Vendor2
        {
            get
            {
                // Same two-step vendor name lookup as slot 1, using the second response ID.
                int iVendorID = GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID2);
                return GetStringProperty("NAME ", "UNIT", iVendorID);
            }
        }

        public decimal Price3
        {
            get
            {
                return GetDecimalProperty("PRICE", "RESPONSE", mItemPriceID3);
            }
        }

        public int VendorID3
        {
            get
            {
                return GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID3);
            }
        }

        public string Vendor3
        {
            get
            {
                // The third slot's vendor name is resolved through UNIT in the same way.
                int iVendorID = GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID3);
                return GetStringProperty("NAME ", "UNIT", iVendorID);
            }
        }

        public decimal Price4
        {
            get
            {
                return GetDecimalProperty("PRICE", "RESPONSE", mItemPriceID4);
            }
        }

        public int VendorID4
        {
            get
            {
                return GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID4);
            }
        }

        public string Vendor4
        {
            get
            {
                // The fourth slot reads its vendor ID first and then the name.
                int iVendorID = GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID4);
                return GetStringProperty("NAME ", "UNIT", iVendorID);
            }
        }

        public decimal Price5
        {
            get
            {
                return GetDecimalProperty("PRICE", "RESPONSE", mItemPriceID5);
            }
        }

        public int VendorID5
        {
            get
            {
                return GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID5);
            }
        }

        public string Vendor5
        {
            get
            {
                // The fifth slot is the last response ID that the price function supplies.
                int iVendorID = GetIntProperty("VENDOR_ID", "RESPONSE", mItemPriceID5);
                return GetStringProperty("NAME ", "UNIT", iVendorID);
            }
        }
    }

    public class Components : BaseClasses.BaseCollection
    {
        public Components(int equipmentID) {}
    }

    /// <summary>
    /// One COMPONENT row with an editable name. RuleNode.Name reads this same COMPONENT_NAME column
    /// for linked components.
    /// </summary>
    public class Component : BaseClasses.BaseObject
    {
        public Component(int iID, string Name) :
            base(iID, Name)
        {
        }

        public string ComponentName 
        { 
            get
            {
                // Reads COMPONENT_NAME for this object's ID; the setter writes the new value back
                // through UpdateField.
                return GetStringProperty("COMPONENT_NAME", "COMPONENT");
            }
            set
            {
                UpdateField("COMPONENT_NAME", "COMPONENT", value);
            }
        }
    }
}
