/*
 * Duplicates a project in the database through one shared SqlCommand and returns a Project for the
 * new row. It copies the PROJECT row, stamps its owner and times, and may link the current user
 * with a role. It then copies the project's parts, attachments, paragraph groups, paragraph types
 * and currency rows. Each new id is read with @@IDENTITY right after its insert. The group ids are
 * gathered before the types are copied because each copied type must point at its copied group.
 */
using System;

namespace BeldeRen
{
    public partial class Project : BeldeRen.BaseClasses.BaseObject
    {
        /// <summary>
        /// Every statement runs on the caller's command, so all of them share its connection and
        /// whatever transaction is set on it. CommandText and Parameters are overwritten along the
        /// way.
        /// </summary>
        internal Project CopyProjectToProject(System.Data.SqlClient.SqlCommand cmd)
        {
            Project p = null;
            // The copy keeps NAME and every option, tax and discount column, but both status ids
            // are set to 1 rather than copied. The source id goes into the SQL text through
            // string.Format.
            cmd.CommandText = string.Format(@"INSERT INTO PROJECT (NAME,PROJECT_STATUS_ID, APPROVAL_STATUS_ID, MASTER, CURRENCY_ID, ITEM_TYPE_ID, CAT_ID,OPTION1,OPTION2,OPTION3,OPTION4,OPTION5,OPTION6,OPTION7,OPTION8,OPTION9,OPTION10,OPTION11,OPTION12,OPTION13,OPTION14,OPTION15,OPTION16,OPTION17,OPTION18,OPTION19,OPTION20,OPTION21,OPTION22,OPTION23,OPTION24,OPTION25,OPTION26,OPTION27,OPTION28,OPTION29,OPTION30, BASE_LANGUAGE_ID, PROJECT_TYPE_ID, BID_VALIDITY_PERIOD, DISCOUNT, TAXPERCENTAGE, TAXNAME, TAXINCLUSIVE)
            SELECT NAME, 1 AS PROJECT_STATUS_ID, 1 AS APPROVAL_STATUS_ID, MASTER, CURRENCY_ID, ITEM_TYPE_ID, CAT_ID,OPTION1,OPTION2,OPTION3,OPTION4,OPTION5,OPTION6,OPTION7,OPTION8,OPTION9,OPTION10,OPTION11,OPTION12,OPTION13,OPTION14,OPTION15,OPTION16,OPTION17,OPTION18,OPTION19,OPTION20,OPTION21,OPTION22,OPTION23,OPTION24,OPTION25,OPTION26,OPTION27,OPTION28,OPTION29,OPTION30, BASE_LANGUAGE_ID, PROJECT_TYPE_ID, BID_VALIDITY_PERIOD, DISCOUNT, TAXPERCENTAGE, TAXNAME, TAXINCLUSIVE FROM PROJECT WHERE PROJECT_ID={0}", this.ID);
            cmd.ExecuteNonQuery();
            // The new id is read as the insert's identity, so no other insert may come between
            // this and the insert above.
            cmd.CommandText = "SELECT @@IDENTITY AS MAXVAL";
            int projectId = Convert.ToInt32(cmd.ExecuteScalar().ToString());
            // SqlTimeZoneOffset is joined into the text before string.Format parses it, so any
            // brace in that fragment would be read as a format item.
            cmd.CommandText = string.Format(@"UPDATE PROJECT SET USER_ID={0}, CREATE_DATE=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {0}, UPDATE_TIME = " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + " WHERE PROJECT_ID={1}", this.m_UserContextID, projectId);
            cmd.ExecuteNonQuery();

            // The role link is skipped when the user context id is 1.
            if(m_UserContextID != 1)
            {
                System.DateTime dt = BeldeRen.Utils.Globals.TimeZoneOffSet;
                // The month and day are joined without zero padding, and the time is fixed at
                // 00:01:00 on the day given by TimeZoneOffSet. Style 120 in the CONVERT below
                // reads the text as year-month-day.
                string dtString = dt.Year + "-" + dt.Month + "-" + dt.Day + " 00:01:00";
                cmd.CommandText = string.Format(@"INSERT INTO USER_PROJECT_ROLE_LINK (USER_ID, PROJECT_ID, ROLE_ID, STARTING, APPROVAL_ORDER, UPDATE_USER_ID, UPDATE_TIME) VALUES ({0},{1},5,CONVERT(datetime,'{2}', 120),0, {0}, " + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ")", m_UserContextID, projectId, dtString);
                cmd.ExecuteNonQuery();
            }
            p = new Project(projectId, m_UserContextID);
            // The count covers the whole PART table, not only the source project. It guards the
            // MAX below, which gives NULL on an empty table, and Convert.ToInt32 throws on DBNull.
            cmd.CommandText = "SELECT COUNT(*) FROM PART";
            Int32 partCount = Convert.ToInt32(cmd.ExecuteScalar());

            if (partCount > 0)
            {
                // The highest id is taken before the insert. For example, with a max of 120, three
                // copied parts get ids 121 to 123. The copies are inserted with the new PROJECT_ID,
                // and the update below stamps the parts above 120 of the new project.
                cmd.CommandText = "SELECT MAX(PART_ID) FROM PART"; 
                    Int32 maxPartID = Convert.ToInt32(cmd.ExecuteScalar());
                //Copy parts from source to dest
                cmd.CommandText = string.Format(@"INSERT INTO PART (NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED) SELECT     NUMBER, COST, NAME, PART_TYPE_ID, UPDATE_TIME, UPDATE_USER_ID, MAN_PARTNO, MARK_DWG, SPEC_SIZE, LOCATIONS, ORIG_MANUF, 
                      ORIG_MAN_NO, ORIG_MAN_CONTACT, DELIVERY_PERIOD, QTY_UNIT, QTY_CRANE, QTY_TOTAL, REC_SPARE_QTY, REPLACE_INT_MONTH, 
                      REPLACE_INT_COUNT, REPLACE_COST, DETAIL_1, DETAIL_2, DETAIL_3, DETAIL_4, DETAIL_5, DETAIL_6, DETAIL_7, DETAIL_8, DETAIL_9, 
                      DETAIL_10, NUMBER_1, NUMBER_2, NUMBER_3, NUMBER_4, NUMBER_5, NUMBER_6, NUMBER_7, NUMBER_8, NUMBER_9, NUMBER_10, 
                      MONEY_1, MONEY_2, MONEY_3, MONEY_4, MONEY_5, MONEY_6, MONEY_7, MONEY_8, MONEY_9, MONEY_10, {1} AS PROJECT_ID, WARRANTY, 
                      VENDOR_ID, SPECIFIED
				FROM         dbo.PART WHERE PROJECT_ID = {0}", this.ID, p.ID);
                // The copied rows keep the source UPDATE_TIME and UPDATE_USER_ID until the update
                // below overwrites them.
                cmd.ExecuteNonQuery();
                //update dest part project ids
                cmd.CommandText = string.Format(@"UPDATE PART SET PROJECT_ID = {0}, UPDATE_TIME=" + BeldeRen.Utils.Globals.SqlTimeZoneOffset + ", UPDATE_USER_ID = {1} WHERE PROJECT_ID = {0} AND PART_ID > {2}", p.ID, m_UserContextID, maxPartID);
                cmd.ExecuteNonQuery();
            }
            //COPY ATTACHMENTS
            Documents pDocsSource = new Documents(this.ID, m_UserContextID);
            // Both collections are loaded through the same command. The destination may already
            // hold documents, and each source document's copy is added to them.
            pDocsSource.Load(this.ID, cmd);
            Documents pDocsDest = new Documents(p.ID, m_UserContextID);
            pDocsDest.Load(p.ID, cmd);

            foreach (BeldeRen.Document d in pDocsSource)
            {
                // Document.Copy is given the new project id and CopyType.PROJECT, and its result
                // is added through the command.
                pDocsDest.Add(d.Copy(p.ID, cmd, BeldeRen.CopyType.PROJECT), cmd);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // This finds the distinct paragraph groups used by paragraphs that are linked to
            // headings of the source project. A group with no such paragraph is not copied.
            sb.Append(" SELECT DISTINCT TOP 100 PERCENT dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_GROUP.NAME ");
            sb.Append(" FROM dbo.PROJECT INNER JOIN ");
            sb.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
            sb.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
            sb.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ", this.ID);

            System.Collections.ArrayList pGroupsSource = new System.Collections.ArrayList();
            System.Collections.ArrayList pGroupsDest = new System.Collections.ArrayList();

            cmd.CommandText = sb.ToString();
            // The reader must be closed before the command runs anything else on the same
            // connection.
            System.Data.SqlClient.SqlDataReader r = cmd.ExecuteReader();
            while (r.Read())
            {
                pGroupsSource.Add(new BeldeRen.BaseClasses.BaseObject(r.GetInt32(0), r.GetString(1)));
            }
            r.Close();

            // pGroupsDest gets one new id per source group in the same order. The type loop below
            // relies on index i of one list matching index i of the other.
            foreach (BeldeRen.BaseClasses.BaseObject o in pGroupsSource)
            {
                cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_GROUP (NAME, PROJECT_ID) VALUES(@GROUPNAME,{0})", p.ID);
                System.Data.SqlClient.SqlParameter groupNameParam = cmd.Parameters.AddWithValue("@GROUPNAME", o.Name);
                cmd.ExecuteNonQuery();
                // Removing the parameter leaves the collection empty for the next pass, where
                // AddWithValue would otherwise add a second @GROUPNAME.
                cmd.Parameters.Remove(groupNameParam);
                cmd.CommandText = "SELECT @@IDENTITY";
                pGroupsDest.Add(Convert.ToInt32(cmd.ExecuteScalar()));
            }


            sb = new System.Text.StringBuilder();
            // Like the group query, this picks only the paragraph types that are used under the
            // source project's headings, along with each type's group id and DELIVER value.
            sb.Append(" SELECT DISTINCT TOP 100 PERCENT  dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID, dbo.PARAGRAPH_TYPE.NAME, dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID,dbo.PARAGRAPH_TYPE.DELIVER ");
            sb.Append(" FROM dbo.PROJECT INNER JOIN ");
            sb.Append(" dbo.HEADING ON dbo.PROJECT.PROJECT_ID = dbo.HEADING.PROJECT_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_HEADING_LINK ON dbo.HEADING.HEADING_ID = dbo.PARAGRAPH_HEADING_LINK.HEADING_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_TYPE INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH_GROUP ON dbo.PARAGRAPH_TYPE.PARAGRAPH_GROUP_ID = dbo.PARAGRAPH_GROUP.PARAGRAPH_GROUP_ID INNER JOIN ");
            sb.Append(" dbo.PARAGRAPH ON dbo.PARAGRAPH_TYPE.PARAGRAPH_TYPE_ID = dbo.PARAGRAPH.PARAGRAPH_TYPE_ID ON  ");
            sb.Append(" dbo.PARAGRAPH_HEADING_LINK.PARAGRAPH_ID = dbo.PARAGRAPH.PARAGRAPH_ID ");
            sb.AppendFormat(" WHERE (dbo.PROJECT.PROJECT_ID = {0}) ", this.ID);

            System.Collections.ArrayList pTypesSource = new System.Collections.ArrayList();

            cmd.CommandText = sb.ToString();
            r = cmd.ExecuteReader();
            while (r.Read())
            {
                // DELIVER is read with GetValue and Convert.ToInt32, so a column type that
                // GetInt32 rejects is still accepted.
                pTypesSource.Add(new types(r.GetInt32(0), r.GetString(1), r.GetInt32(2), Convert.ToInt32(r.GetValue(3))));
            }
            r.Close();
            int pindex = 0;
            int dgid = 0;
            int pgid = 0;
            foreach (types t in pTypesSource)
            {
                pindex = 0;
                // This is a linear search for the type's group. For example, with source groups
                // [7, 9] and new ids [41, 42], a type in group 9 matches at index 1 and gets dgid
                // 42.
                foreach (BeldeRen.BaseClasses.BaseObject o in pGroupsSource)
                {
                    if (o.ID == t.GroupID)
                    {
                        dgid = (int)pGroupsDest[pindex];
                    }
                    pindex++;
                }
                cmd.CommandText = string.Format("INSERT INTO PARAGRAPH_TYPE (NAME,PARAGRAPH_GROUP_ID,DELIVER) VALUES(@TYPENAME,{0},{1})", dgid, t.Deliver);
                System.Data.SqlClient.SqlParameter typeNameParam = cmd.Parameters.AddWithValue("@TYPENAME", t.Name);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Remove(typeNameParam);
                cmd.CommandText = "SELECT @@IDENTITY";
                pgid = Convert.ToInt32(cmd.ExecuteScalar());

                // Paragraph rows already under the new project that still carry the source type id
                // are moved to the new type. Each source type therefore ends up with its own copy,
                // placed in the copied group.
                cmd.CommandText = string.Format("UPDATE PARAGRAPH SET PARAGRAPH_TYPE_ID = {0} WHERE PROJECT_ID = {1} AND PARAGRAPH_TYPE_ID = {2}", pgid, p.ID, t.ID);
                cmd.ExecuteNonQuery();
            }


            // Currency rows keep their original UPDATE_TIME and UPDATED_BY, unlike the parts,
            // which are stamped anew. projectId is the same id that p was built with.
            cmd.CommandText = string.Format("INSERT INTO PROJECT_CURRENCY (PROJECT_ID, CURRENCY_ID, EXCHANGERATE, UPDATE_TIME, UPDATED_BY) SELECT {0} AS PROJECT_ID, CURRENCY_ID, EXCHANGERATE, UPDATE_TIME, UPDATED_BY FROM PROJECT_CURRENCY WHERE PROJECT_ID = {1}", projectId, this.ID);
            cmd.ExecuteNonQuery();

            // p was built right after the PROJECT row was inserted, before the parts, documents
            // and paragraph types were copied.
            return p;
        }
    }
}
