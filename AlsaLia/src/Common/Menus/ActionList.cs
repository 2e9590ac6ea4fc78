/*
 * Holds Action items: Add returns the item it added, and Clear disposes every item before emptying
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Ink;
using Microsoft.Win32;

namespace AlsaLia.Common.Menus
{
    public class ActionList : List<Action>
    {
        public new Action Add(Action a)
        {
            base.Add(a);
            return a;
        }
        /// <summary>
        /// This hides the base Clear with new rather than overriding it, so it runs only through an
        /// ActionList-typed reference.
        /// </summary>
        public new void Clear()
        {
            foreach (Action a in this)
            {
               a.Dispose();
            }
            base.Clear();
        }
    }
}
