/*
 * Represents one USER_PROJECT_DOCUMENT_LINK row, which ties a user and a project to a heading
 * type. Each property reads or writes its column through the inherited helpers.
 */
using BeldeRen.BaseClasses;
using System.Data.SqlClient;

namespace BeldeRen {
	public class UserProjectDocumentLink : BaseObject{
       
		/// <summary>
		/// A single space is passed as the name, because the row has no name column.
		/// </summary>
		public UserProjectDocumentLink(int ID, int UserContextID) : 
			base(ID, " ", UserContextID) {
		}

		public int UserID {
			get { return GetIntProperty("USER_ID", "USER_PROJECT_DOCUMENT_LINK"); }
			set { UpdateField("USER_ID", "USER_PROJECT_DOCUMENT_LINK", value); }
		}

        public int ProjectID
        {
            get { return GetIntProperty("PROJECT_ID", "USER_PROJECT_DOCUMENT_LINK"); }
			set { UpdateField("PROJECT_ID", "USER_PROJECT_DOCUMENT_LINK", value); }
        }

        public int HeadingTypeID
        {
            get { return GetIntProperty("HEADING_TYPE_ID", "USER_PROJECT_DOCUMENT_LINK"); }
            set { UpdateField("HEADING_TYPE_ID", "USER_PROJECT_DOCUMENT_LINK", value); }
		}
    }
}
