/*
 * Event data carrying the integer id of a menu command to run.
 */
using System;

namespace AlsaLia.Controls
{
    public class RunMenuCommandEventArgs : EventArgs
    {
        public int CmdId { get; set; }
    }
}
