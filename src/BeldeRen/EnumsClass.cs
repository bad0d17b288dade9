using System;

namespace BeldeRen
{
    /// <summary>
    /// Groups the USER_LOG codes used by the reports. The values are the LogType and ActionWith
    /// numbers that UserLog stores in LOG_TYPE and ACTION_WITH.
    /// </summary>
    public class Enums
    {
        public enum USER_LOG
        {
            USER_LOG_LOGIN = LogType.Login,
            USER_LOG_VIEW = LogType.View,
            USER_LOG_INSERT = LogType.Add,
            USER_LOG_UPDATE = LogType.Edit,
            USER_LOG_DELETE = LogType.Delete,
            USER_LOG_GENERATE_DOC = LogType.GenerateDoc,
            USER_LOG_LOGOUT = LogType.Logout
        }

        public enum PARAGRAPH_ACTION_WITH
        {
            PARAGRAPH_ACTION_WITH_CONTRACT = ActionWith.Template,
            PARAGRAPH_ACTION_WITH_PROJECT = ActionWith.Project,
            PARAGRAPH_ACTION_WITH_DOC = ActionWith.Document,
            PARAGRAPH_ACTION_WITH_DOC_CASE = ActionWith.Heading,
            PARAGRAPH_ACTION_WITH_PARAGRAPH = ActionWith.Paragraph
        }

        /// <summary>
        /// TEST_TYPE_ID of the functional tests, which the test type list leaves out.
        /// </summary>
        public enum TEST_TYPE
        {
            FUNCTIONAL = 1
        }
    }
}
