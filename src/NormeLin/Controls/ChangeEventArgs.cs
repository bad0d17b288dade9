/*
 * Event arguments that carry one changed object of any type. The object is set only through the
 * constructor, so the parameterless form leaves Item null.
 */
using System;


namespace NormeLin.Controls
{
    /// <summary>
    /// Event args carrying the changed item
    /// </summary>
    public class ChangeEventArgs : EventArgs
    {
        private object m_Item;

        public ChangeEventArgs()
        { }

        public ChangeEventArgs(object Item)
        {
            this.m_Item = Item;
        }

        public object Item
        {
            get { return this.m_Item; }
        }
    }
}
