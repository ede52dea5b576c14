/*
 * Carries the dataset and the list of samples chosen in it to handlers of a selected-samples
 * change.
 */
using System;
using System.Collections.Generic;


using zalvoLix.Utl3Lib;

namespace zalvoLix.Utl3Manager
{
    public class SelectedSamplesChangedEventArgs : EventArgs
    {
        public UtlDataset UtlDataset { get; private set; }
        public List<Sample> SelectedSampleList { get; private set; }

        /// <summary>
        /// Keeps both arguments as given, without copying the list or checking for null.
        /// </summary>
        public SelectedSamplesChangedEventArgs(UtlDataset utlDataset, List<Sample> selectedSampleList)
        {
            UtlDataset = utlDataset;
            SelectedSampleList = selectedSampleList;
        }
    }
}
