/*
 * Declares the heading label and content editor for the links page. Its load handler is empty, so
 * this code-behind sets no login level, checks no postback and initializes no control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NormeLin
{
    /// <summary>
    /// Render links content editor
    /// </summary>
    public class Links : App_Data.BasePage
    {
        protected Label LabelLinksHeading;
        protected Controls.ContentEditor ContentEditor1;

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
