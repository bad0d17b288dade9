/*
 * Shows a table of the users listed in application state as online, and passes short text messages
 * between them through shared application-state entries. Initialize builds the table and, when the
 * table is hidden, looks first for a reply addressed to the current user and then for a pending
 * broadcast. The send button either broadcasts the text to every other online session or, once a
 * broadcast has been shown, stores a reply to its sender. ONLINEUSER, SENDLIST, TEXTMSG, MSGSENDER
 * and DTRESTOSENDER are shared by all requests, so both public entry points hold Application.Lock
 * while the private helpers read and change them.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BeldeRen;
using System.Collections;

namespace SharedControls
{
    public partial class OnlineUsers : BaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// IsShowMsg true shows the online table; false hides it unless ShowMessage finds a reply,
        /// which makes it visible again.
        /// </summary>
        public void Initialize(bool IsShowMsg)
        {
            // The lock covers both binding and message lookup, so another request cannot change
            // the shared lists between them; finally releases it even if a resource lookup or cast
            // throws.
            Application.Lock();
            try
            {
                BindTable();
                // Visibility is set before ShowMessage runs so that the reply branch's
                // Table1.Visible = true wins.
                Table1.Visible = IsShowMsg;
                if (!IsShowMsg)
                    ShowMessage();
            }
            finally
            {
                Application.UnLock();
            }
        }

        /// <summary>
        /// Expects the caller to hold the application lock. A reply waiting for this user is shown
        /// first, and the method returns before any broadcast is checked, so one call shows at most
        /// one message.
        /// </summary>
        private void ShowMessage()
        {
            //resp to sender
            if (Application["DTRESTOSENDER"] != null)
            {
                DataTable _dtResponseToSender = (DataTable)Application["DTRESTOSENDER"];
                // Only the first row whose ID matches is consumed per call; a second waiting reply
                // shows on the next call.
                for (int i = 0; i < _dtResponseToSender.Rows.Count; i++)
                {
                    if (UserID == (int)_dtResponseToSender.Rows[i]["ID"])
                    {
                        User _user = new User(Convert.ToInt32(_dtResponseToSender.Rows[i]["FROMID"]), "");
                        lblMessageTitle.Text = string.Format(this.GetLocalResourceObject("LabelMsg.ReplyMSG").ToString(), _user.fullName);
                        txtMessage.Text = _dtResponseToSender.Rows[i]["MSG"].ToString();
                        // Removing the row from the shared table shows the reply once; returning
                        // right after keeps the loop from running on over the shifted rows.
                        _dtResponseToSender.Rows.RemoveAt(i);
                        Table1.Visible = true;
                        btnSendMsg.Visible = false;
                        return;
                    }
                }
                Application["DTRESTOSENDER"] = _dtResponseToSender;
            }

            if (Application["SENDLIST"] == null)
                Application["SENDLIST"] = new ArrayList();
            ArrayList _alUser = (ArrayList)Application["SENDLIST"];

            // With no recorded sender there is no broadcast to show, so the list is left as it is.
            if (Application["MSGSENDER"] == null)
                return;

            User _userSender = new User((int)Application["MSGSENDER"], "");
            for (int i = 0; i < _alUser.Count; i++)
            {
                User _user = new User(Convert.ToInt32(_alUser[i]), "");
                // The sender never sees its own broadcast.
                if (UserID == _user.ID && _userSender.ID != UserID)
                {
                    if (Application["TEXTMSG"] == null)
                        break;

                    lblMessageTitle.Text = string.Format(this.GetLocalResourceObject("LabelMSg.NotificationSent").ToString(), _user.fullName, _userSender.fullName); 
                    txtMessage.Text = Application["TEXTMSG"].ToString();
                    btnSendMsg.Text = this.GetLocalResourceObject("LabelMsg.SendResponse").ToString();
                    btnSendMsg.Visible = false;
                    // These hidden fields survive the postback, so btnSendMsg_Click treats the
                    // next send as a reply to this sender.
                    hdIsShowMsg.Value = "yes";
                    hdSender.Value = _userSender.ID.ToString();

                    // Removing the entry marks this recipient as served, and break stops the loop
                    // before it can skip the element that shifts into this index.
                    _alUser.RemoveAt(i);
                    break;
                }
            }

            Application["SENDLIST"] = _alUser;
            // Once the last recipient is removed, all broadcast entries are cleared, so a later
            // call finds MSGSENDER null and returns early.
            if (_alUser.Count == 0)
            {
                Application["TEXTMSG"] = null;
                Application["SENDLIST"] = null;
                Application["MSGSENDER"] = null;
            }
        }

        /// <summary>
        /// Appends a header row and one row per ONLINEUSER entry; each entry must be a LoggedInUser
        /// or the cast throws. Three entries give a header plus rows numbered 1, 2 and 3. Rows are
        /// added, not replaced, so a second call in one request doubles them.
        /// </summary>
        private void BindTable()
        {
            if (Application["ONLINEUSER"] == null)
                Application["ONLINEUSER"] = new ArrayList();

            ArrayList _alOnlineUser = (ArrayList)Application["ONLINEUSER"];

            TableRow _trHeader = new TableRow();
            _trHeader.HorizontalAlign = HorizontalAlign.Center;
            _trHeader.CssClass = "elreNo_PricingHighlight";
            TableCell _tcRecNoHeader = new TableCell();
            _tcRecNoHeader.Text = this.GetLocalResourceObject("LabelMsg.No").ToString();
            _tcRecNoHeader.Width = 35;
            TableCell _tcNameHeader = new TableCell();
            _tcNameHeader.Text = this.GetLocalResourceObject("LabelMSg.User").ToString();
            _tcNameHeader.Width = 180;
            TableCell _tcHostIPHeader = new TableCell();
            _tcHostIPHeader.Text = this.GetLocalResourceObject("LabelMsg.HostIP").ToString();
            _tcHostIPHeader.Width = 200;

            _trHeader.Cells.Add(_tcRecNoHeader);
            _trHeader.Cells.Add(_tcNameHeader);
            _trHeader.Cells.Add(_tcHostIPHeader);

            Table1.Rows.Add(_trHeader);
            for (int i = 0; i < _alOnlineUser.Count; i++)
            {
                LoggedInUser _li = (LoggedInUser)_alOnlineUser[i];

                TableRow _trDetail = new TableRow();
                TableCell _tcRecNo = new TableCell();
                _tcRecNo.HorizontalAlign = HorizontalAlign.Center;
                _tcRecNo.Text = (i + 1).ToString();
                TableCell _tcName = new TableCell();
                _tcName.Text = _li.User.fullName;
                TableCell _tcHostIP = new TableCell();
                // The time uses a 24-hour clock with no leading zero on the hour, so just after
                // nine in the morning shows as 9:05:07.
                _tcHostIP.Text = string.Format(this.GetLocalResourceObject("LabelMsg.LoggedIn").ToString(), _li.HostName, _li.IPAddress, _li.LoginTime.ToString("dd MMM yyyy, H:mm:ss"));

                _trDetail.Cells.Add(_tcRecNo);
                _trDetail.Cells.Add(_tcName);
                _trDetail.Cells.Add(_tcHostIP);

                Table1.Rows.Add(_trDetail);
            }

            Table1.CssClass = "DetailsTable";
            Table1.BorderWidth = 1;
        }

        /// <summary>
        /// hdIsShowMsg is "yes" only after ShowMessage has shown a broadcast; otherwise the text
        /// goes to every other online session.
        /// </summary>
        protected void btnSendMsg_Click(object sender, EventArgs e)
        {
            Application.Lock();
            try
            {
                if (hdIsShowMsg.Value == "yes")
                    ResponseToSender();
                else
                    SendAllOnlineUser();
            }
            finally
            {
                Application.UnLock();
            }
            // Cleared only after the helpers have run, since both read txtMessage.Text.
            txtMessage.Text = "";

            // The alert is registered whichever branch ran; the key "Confirm" keeps it from being
            // added twice for this type in one response.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Confirm", string.Format("alert('{0}')", this.GetLocalResourceObject("LabelMsg.MessageSent").ToString()), true);
        }

        /// <summary>
        /// Expects the caller to hold the lock. The table is created once, with ID as the recipient
        /// (the earlier sender), FROMID as this user and MSG as the text, the same column names
        /// ShowMessage reads.
        /// </summary>
        private void ResponseToSender()
        {
            DataTable _dt = null;
            if (Application["DTRESTOSENDER"] == null)
            {
                _dt = new DataTable();

                _dt.Columns.Add("ID", typeof(int));
                _dt.Columns.Add("FROMID", typeof(int));
                _dt.Columns.Add("MSG", typeof(string));

                Application["DTRESTOSENDER"] = _dt;
            }

            _dt = (DataTable)Application["DTRESTOSENDER"];
            DataRow _dr = _dt.NewRow();
            // Convert.ToInt32 throws FormatException if hdSender is empty or not a number.
            _dr["ID"] = Convert.ToInt32(hdSender.Value);
            _dr["FROMID"] = UserID;
            _dr["MSG"] = txtMessage.Text;
            _dt.Rows.Add(_dr);

            Application["DTRESTOSENDER"] = _dt;
        }

        /// <summary>
        /// Expects the caller to hold the lock.
        /// </summary>
        private void SendAllOnlineUser()
        {
            if (Application["ONLINEUSER"] == null)
                Application["ONLINEUSER"] = new ArrayList();

            ArrayList _alOnlineUser = (ArrayList)Application["ONLINEUSER"];

            if (Application["SENDLIST"] == null)
                Application["SENDLIST"] = new ArrayList();

            ArrayList _alMessageList = (ArrayList)Application["SENDLIST"];
            for (int i = 0; i < _alOnlineUser.Count; i++)
            {
                LoggedInUser _li = (LoggedInUser)_alOnlineUser[i];
                // Skips the current session, so a user never messages itself.
                if (Session.SessionID != _li.SessionID)
                {
                    // Each recipient keeps its own text until it has read it: a later message adds to it, not over it.
                    if (!_alMessageList.Contains(_li.SessionID))
                        _alMessageList.Add(_li.SessionID);
                    // Sending "hi" and then "bye" before the recipient reads them leaves "hi\nbye"
                    // under that session's key.
                    Application["TEXTMSG" + _li.SessionID] = Application["TEXTMSG" + _li.SessionID] == null ? txtMessage.Text : Application["TEXTMSG" + _li.SessionID] + "\n" + txtMessage.Text;
                }
            }

            // TEXTMSG and MSGSENDER keep only the latest send, so a second broadcaster overwrites
            // the first one's text and sender.
            Application["TEXTMSG"] = txtMessage.Text;
            int iSender = UserID; 
            Application["MSGSENDER"] = iSender;
        }
    }
}
