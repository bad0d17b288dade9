namespace SharedControls
{
    /// <summary>
    /// Arguments of the click notifications that Messenger's OnClickEventHandler carries.
    /// </summary>
    public class ClickEventArgs : System.EventArgs
    {
    }
}
