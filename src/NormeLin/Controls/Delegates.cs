/*
 * Declares the callback signature for change notifications.
 */
namespace NormeLin.Controls
{
    /// <summary>
    /// Handlers receive the raising object and a ChangeEventArgs.
    /// </summary>
    public delegate void OnChangeEventHandler(object sender, ChangeEventArgs e);
}
