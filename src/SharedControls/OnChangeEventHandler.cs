/*
 * Defines a delegate type that takes a sender and ChangeEventArgs and returns nothing.
 */
namespace SharedControls
{
    public delegate void OnChangeEventHandler(object sender, ChangeEventArgs e);
}
