namespace NormeLin.Controls
{
    public partial class CountDownTimer
    {
        protected global::System.Web.UI.WebControls.Label LabelTimerMessage;
    }
}
