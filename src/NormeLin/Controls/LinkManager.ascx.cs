using System;
using System.Web;
using System.Web.UI;

namespace NormeLin.Controls
{
    /// <summary>
    /// The control ShowProject places in its sub-tender dock (LinkManager1). The page calls no
    /// member of it; what it shows comes from its markup.
    /// </summary>
    public partial class LinkManager : BaseUserControl
    {
    }
}
