/*
 * Sets the BasePage Level to 1 on every load; the page has no other logic.
 */
using System;

using NormeLin.App_Data;

namespace NormeLin
{
    public partial class Address : BasePage
    {
        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            Level = 1;
        }
        #endregion
    }
}
