/*
 * Event data carrying an integer MenuFlags value that handlers can set.
 */
using System;

namespace AlsaLia.Controls
{
    public class GetMenuFlagsEventArgs : EventArgs
    {
        public int MenuFlags { get; set; }
    }
}
