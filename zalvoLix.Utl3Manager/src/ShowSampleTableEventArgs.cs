/*
 * Carries one flag telling handlers whether the sample table should be shown or hidden.
 */
using System;

namespace zalvoLix.Utl3Manager
{
    public class ShowSampleTableEventArgs : EventArgs
    {
        public bool ShowSampleTable { get; private set; }

        public ShowSampleTableEventArgs(bool showSampleTable)
        {
            ShowSampleTable = showSampleTable;
        }
    }
}
