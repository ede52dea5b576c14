using System;
using System.Windows.Forms;

namespace zalvoLix.Utl3Manager.UserControls
{
	/// <summary>
	/// Dataset tab: graph with date/time and value axes, mouse modes, sample table
	/// </summary>
	public class CtlUtlDataset : UserControl
	{
		public CtlUtlDataset()
		{
		}

		/// <summary>
		/// The close button was clicked
		/// </summary>
		public event EventHandler<EventArgs> UserCloseRequest;

		/// <summary>
		/// Dataset shown
		/// </summary>
		public UtlDataset UtlDataset
		{	get { return m_UtlDataset; }
			set { m_UtlDataset = value; }
		}
		private UtlDataset m_UtlDataset;

		/// <summary>
		/// Redisplays the values in the current temperature unit
		/// </summary>
		public void TemperatureUnitChanged()
		{
		}

		/// <summary>
		/// Asks for a file and saves the dataset there
		/// </summary>
		public void SaveDataSetAs()
		{
		}

		/// <summary>
		/// Shows the dataset's properties
		/// </summary>
		public void Edit()
		{
		}
	}
}
