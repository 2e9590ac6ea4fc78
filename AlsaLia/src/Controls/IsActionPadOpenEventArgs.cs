/*
 * Event data with a Visible flag that a handler sets and the sender reads.
 */
using System;

namespace AlsaLia.Controls
{
    public class IsActionPadOpenEventArgs : EventArgs
    {
        public bool Visible { get; set; }
    }
}
