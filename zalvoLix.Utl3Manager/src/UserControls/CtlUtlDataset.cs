/*
 * Shows one UtlDataset as a graph, an optional sample table and a toolbar. The UtlDataset setter
 * clears the selection and hands the dataset to the graph. It also sizes the virtual table and
 * calls TemperatureUnitChanged, which relabels the axes and resets the zoom. Each mode button
 * carries an enmLeftButtonMode in its Tag, and SetLeftButtonMode checks that button and forwards
 * its mode to the graph. The graph reports selection and table visibility back through events. The
 * table pulls its cells from SampleList on demand, so RowCount must match the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using zalvoLix.Library.Controls;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Manager.Properties;

namespace zalvoLix.Utl3Manager.UserControls
{
	/// <summary>
	/// Dataset tab: the graph between a date/time axis and a value axis, the left button modes,
	/// a zoom reset, a sample table and a close button
	/// </summary>
	public class CtlUtlDataset : UserControl
	{	private IContainer components = null;

		public CtlUtlDataset()
		{
			InitializeComponent();
			// Needs InitializeComponent to have run first, because the mode is read from the
			// button's Tag.
			SetLeftButtonMode(tsbSelectSampleSingle);
			// A custom date/time format for the finest labels of the time axis; blank keeps its own
			if (!string.IsNullOrEmpty(Settings.Default.DateTimeScaleHorizontal)) dateTimeScale.Scale0_Minute.Format = Settings.Default.DateTimeScaleHorizontal;
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Docking happens at load, so the control fills whatever container it was added to.
			Dock = DockStyle.Fill;
		}

		#region Designer generated code

		private ToolStrip ts;
		private ToolStripButton tsbSelectSampleSingle;
		private ToolStripButton tsbSelectSampleRectangle;
		private ToolStripButton tsbZoomToRectangle;
		private ToolStripButton tsbZoomReset;
		private ToolStripButton tsbClose;
		private Panel pnlGraph;
		private LinearScale linearScale;
		private CDateTimeScale dateTimeScale;
		private CtlUtlDatasetGraph graph;
		private DataGridView dgvSamples;
		private DataGridViewTextBoxColumn colTime;
		private DataGridViewTextBoxColumn colValue;

		private void InitializeComponent()
		{
			this.components					= new System.ComponentModel.Container();
			this.ts							= new System.Windows.Forms.ToolStrip();
			this.tsbSelectSampleSingle		= new System.Windows.Forms.ToolStripButton();
			this.tsbSelectSampleRectangle	= new System.Windows.Forms.ToolStripButton();
			this.tsbZoomToRectangle			= new System.Windows.Forms.ToolStripButton();
			this.tsbZoomReset				= new System.Windows.Forms.ToolStripButton();
			this.tsbClose					= new System.Windows.Forms.ToolStripButton();
			this.pnlGraph					= new System.Windows.Forms.Panel();
			this.linearScale				= new zalvoLix.Utl3Manager.LinearScale();
			this.dateTimeScale				= new zalvoLix.Library.Controls.CDateTimeScale();
			this.graph						= new zalvoLix.Utl3Manager.UserControls.CtlUtlDatasetGraph();
			this.dgvSamples					= new System.Windows.Forms.DataGridView();
			this.colTime					= new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colValue					= new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ts.SuspendLayout();
			this.pnlGraph.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvSamples)).BeginInit();
			this.SuspendLayout();
			// 
			// ts
			// 
			this.ts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbSelectSampleSingle,
			this.tsbSelectSampleRectangle,
			this.tsbZoomToRectangle,
			this.tsbZoomReset,
			this.tsbClose});
			this.ts.Name = "ts";
			// 
			// tsbSelectSampleSingle
			// 
			this.tsbSelectSampleSingle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbSelectSampleSingle.Name = "tsbSelectSampleSingle";
			this.tsbSelectSampleSingle.Tag = enmLeftButtonMode.SelectSampleSingle;
			this.tsbSelectSampleSingle.Text = "Select sample";
			this.tsbSelectSampleSingle.ToolTipText = "A click selects the samples under the mouse, Ctrl adds them";
			this.tsbSelectSampleSingle.Click += new System.EventHandler(this.OnLeftButtonMode);
			// 
			// tsbSelectSampleRectangle
			// 
			this.tsbSelectSampleRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbSelectSampleRectangle.Name = "tsbSelectSampleRectangle";
			this.tsbSelectSampleRectangle.Tag = enmLeftButtonMode.SelectSampleRectangle;
			this.tsbSelectSampleRectangle.Text = "Select rectangle";
			this.tsbSelectSampleRectangle.ToolTipText = "Dragging a rectangle selects the samples in it, Ctrl adds them";
			this.tsbSelectSampleRectangle.Click += new System.EventHandler(this.OnLeftButtonMode);
			// 
			// tsbZoomToRectangle
			// 
			this.tsbZoomToRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbZoomToRectangle.Name = "tsbZoomToRectangle";
			this.tsbZoomToRectangle.Tag = enmLeftButtonMode.ZoomToRectangle;
			this.tsbZoomToRectangle.Text = "Zoom";
			this.tsbZoomToRectangle.ToolTipText = "Dragging a rectangle zooms into it";
			this.tsbZoomToRectangle.Click += new System.EventHandler(this.OnLeftButtonMode);
			// 
			// tsbZoomReset
			// 
			this.tsbZoomReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbZoomReset.Name = "tsbZoomReset";
			this.tsbZoomReset.Text = "Reset zoom";
			this.tsbZoomReset.ToolTipText = "Shows the whole dataset";
			this.tsbZoomReset.Click += new System.EventHandler(this.OnZoomReset);
			// 
			// tsbClose
			// 
			this.tsbClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbClose.Image = global::zalvoLix.Utl3Manager.Properties.Resources.delete;
			this.tsbClose.Name = "tsbClose";
			this.tsbClose.Text = "Close";
			this.tsbClose.ToolTipText = "Closes the dataset";
			this.tsbClose.Click += new System.EventHandler(this.OnUserCloseRequest);
			// 
			// linearScale
			// 
			this.linearScale.BaselineColor = System.Drawing.Color.Black;
			this.linearScale.BaselineWidth = 2;
			this.linearScale.Name = "linearScale";
			this.linearScale.TickScalerMain.TickGraph.Color = System.Drawing.Color.LightGray;
			this.linearScale.TickScalerBigGap.TickGraph.Color = System.Drawing.Color.LightGray;
			// 
			// dateTimeScale
			// 
			this.dateTimeScale.Name = "dateTimeScale";
			this.dateTimeScale.Padding = new System.Windows.Forms.Padding(10, 0, 20, 0);
			this.dateTimeScale.ScaleType = zalvoLix.Library.Controls.enmScaleType.XScaleBottom;
			this.dateTimeScale.Scale1_Hour.TickGraph.Color = System.Drawing.Color.LightGray;
			this.dateTimeScale.Scale2_Day.TickGraph.Color = System.Drawing.Color.LightGray;
			// 
			// graph
			// 
			this.graph.BackColor = System.Drawing.Color.White;
			this.graph.DateTimeScale = this.dateTimeScale;
			this.graph.LinearScale = this.linearScale;
			this.graph.Name = "graph";
			this.graph.SelectedSampleChanged += new System.EventHandler<zalvoLix.Utl3Manager.SelectedSamplesChangedEventArgs>(this.OnSelectedSampleChanged);
			this.graph.ShowSampleTableChanged += new System.EventHandler<zalvoLix.Utl3Manager.ShowSampleTableEventArgs>(this.OnShowSampleTableChanged);
			// 
			// pnlGraph
			// 
			this.pnlGraph.Controls.Add(this.graph);
			this.pnlGraph.Controls.Add(this.linearScale);
			this.pnlGraph.Controls.Add(this.dateTimeScale);
			this.pnlGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGraph.Name = "pnlGraph";
			this.pnlGraph.Resize += new System.EventHandler(this.OnGraphPanelResize);
			// 
			// dgvSamples
			// 
			this.dgvSamples.AllowUserToAddRows = false;
			this.dgvSamples.AllowUserToDeleteRows = false;
			this.dgvSamples.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colTime,
			this.colValue});
			this.dgvSamples.Dock = System.Windows.Forms.DockStyle.Right;
			this.dgvSamples.Name = "dgvSamples";
			this.dgvSamples.ReadOnly = true;
			this.dgvSamples.RowHeadersVisible = false;
			this.dgvSamples.Size = new System.Drawing.Size(240, 400);
			this.dgvSamples.VirtualMode = true;
			this.dgvSamples.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.OnSampleValueNeeded);
			// 
			// colTime
			// 
			this.colTime.HeaderText = "Time";
			this.colTime.Name = "colTime";
			this.colTime.Width = 120;
			// 
			// colValue
			// 
			this.colValue.HeaderText = "Value";
			this.colValue.Name = "colValue";
			this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			// 
			// CtlUtlDataset
			// 
			this.Controls.Add(this.pnlGraph);
			this.Controls.Add(this.dgvSamples);
			this.Controls.Add(this.ts);
			this.Name = "CtlUtlDataset";
			this.Size = new System.Drawing.Size(740, 425);
			this.ts.ResumeLayout(false);
			this.ts.PerformLayout();
			this.pnlGraph.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvSamples)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Events
		/// <summary>
		/// The close button was clicked
		/// </summary>
		public event EventHandler<EventArgs> UserCloseRequest;
		#endregion

		#region Properties
		/// <summary>
		/// Dataset shown; setting it shows the whole dataset
		/// </summary>
		[Browsable(false)]
		public UtlDataset UtlDataset
		{	get { return m_UtlDataset; }
			set
			{	m_UtlDataset			= value;
				// Cleared first, so no selection from the previous dataset carries over to the new
				// one.
				graph.SelectedSampleList	= null;
				graph.UtlDataset		= value;
				// Sets the virtual row count, which is 0 for a null dataset or a null sample list.
				dgvSamples.RowCount		= ((value != null) && (value.SampleList != null)) ? value.SampleList.Count : 0;
				TemperatureUnitChanged();
			}
		}
		private UtlDataset m_UtlDataset;
		#endregion

		#region Methods
		/// <summary>
		/// Redisplays the values in the current SampleList.TemperatureUnit; shows the whole dataset
		/// </summary>
		public void TemperatureUnitChanged()
		{
			// Raw datasets get "Raw" labels instead of the current temperature symbol.
			bool isRawData			= (m_UtlDataset != null) && (m_UtlDataset.SampleList != null) && m_UtlDataset.SampleList.IsRawData;
			linearScale.Caption		= isRawData ? "Raw" : SampleList.TemperatureSymbol;
			colValue.HeaderText		= isRawData ? "Value (Raw)" : "Temperature " + SampleList.TemperatureSymbol;
			// Refits both axes, then Invalidate makes the virtual grid request its cells again in
			// the new format.
			OnZoomReset(this, EventArgs.Empty);
			dgvSamples.Invalidate();
		}

		/// <summary>
		/// Asks for a file and saves the dataset there; the extension gives the file type
		/// </summary>
		public void SaveDataSetAs()
		{
			if (m_UtlDataset == null) return;
			using (SaveFileDialog sfd = new SaveFileDialog())
			{	sfd.Filter	= "UTL Files|*.utl|XML Files|*.xml|Text files|*.csv";
				sfd.Title	= "UTL3 - Save dataset As";
				if (sfd.ShowDialog(this) != DialogResult.OK) return;

				enmFiletype type;
				// The extension picks the type without regard to case: "Data.CSV" saves as Txt,
				// ".txt" does too, and an unknown or missing extension saves as Utl.
				switch (Path.GetExtension(sfd.FileName).ToLower())
				{	case ".xml":	type = enmFiletype.Xml;	break;
					case ".txt":
					case ".csv":	type = enmFiletype.Txt;	break;
					default:		type = enmFiletype.Utl;	break;
				}
				m_UtlDataset.SaveAs(sfd.FileName, type);
			}
		}

		/// <summary>
		/// Shows the dataset's properties in a property grid
		/// </summary>
		public void Edit()
		{
			if (m_UtlDataset == null) return;
			using (Form dlg = new Form())
			{	dlg.Text			= "UTL3 - Dataset properties";
				dlg.StartPosition	= FormStartPosition.CenterParent;
				dlg.Size			= new Size(400, 500);
				dlg.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = m_UtlDataset });
				dlg.CancelButton	= new Button { Text = "Close", Dock = DockStyle.Bottom };
				// Setting CancelButton does not add the button to the form, so it is added here to
				// be visible and clickable.
				dlg.Controls.Add((Button) dlg.CancelButton);
				dlg.ShowDialog(this);
			}
			// Repaints the graph once the properties dialog has closed.
			graph.Invalidate();
		}

		private void SetLeftButtonMode(ToolStripButton tsbMode)
		{
			tsbSelectSampleSingle.Checked		= (tsbMode == tsbSelectSampleSingle);
			tsbSelectSampleRectangle.Checked	= (tsbMode == tsbSelectSampleRectangle);
			tsbZoomToRectangle.Checked			= (tsbMode == tsbZoomToRectangle);
			// Every button routed here must carry an enmLeftButtonMode Tag; tsbZoomReset has none
			// and is wired elsewhere.
			graph.SetLeftButtonMode((enmLeftButtonMode) tsbMode.Tag);
		}
		#endregion

		#region Event Handlers
		private void OnLeftButtonMode(object sender, EventArgs e)
		{
			SetLeftButtonMode((ToolStripButton) sender);
		}

		/// <summary>
		/// Sets both scales to the dataset's time span and value range
		/// </summary>
		private void OnZoomReset(object sender, EventArgs e)
		{
			SampleList sampleList	= (m_UtlDataset != null) ? m_UtlDataset.SampleList : null;
			// With no samples the scales keep their current ranges.
			if ((sampleList == null) || (sampleList.Count == 0)) return;

			// Without any value both ends are 0
			float fMin				= m_UtlDataset.MinSample ?? 0;
			float fMax				= m_UtlDataset.MaxSample ?? 0;
			// The margin is a twentieth of the range, but at least 0.5: values 18..22 give 0.5 and
			// an axis of 17.5..22.5, while 0..40 gives 2.
			float fMargin			= Math.Max((fMax - fMin) / 20, 0.5F);

			DateTime dateTimeMax	= sampleList.SamplingEndsAt;
			// A single sample, or an end not after the start, spans one sampling interval so the
			// time axis never has zero width.
			if (dateTimeMax <= sampleList.SamplingStartsAt) dateTimeMax = sampleList.SamplingStartsAt + sampleList.SamplingInterval;
			dateTimeScale.minDateTime	= sampleList.SamplingStartsAt;
			dateTimeScale.maxDateTime	= dateTimeMax;
			((ISupportInitialize) linearScale).BeginInit();
			linearScale.MinValue		= fMin - fMargin;
			linearScale.MaxValue		= fMax + fMargin;
			((ISupportInitialize) linearScale).EndInit();
		}

		/// <summary>
		/// Places the value axis left and the time axis below it; the graph takes its left and
		/// width from the time axis, its top and height from the value axis
		/// </summary>
		private void OnGraphPanelResize(object sender, EventArgs e)
		{
			// The value axis is 70 wide at the left and ends where the time axis starts: on a
			// panel 400 high it runs from 10 to 350, and the time axis from 350 to 400.
			linearScale.SetBounds(0, 10, 70, pnlGraph.Height - 60);
			dateTimeScale.SetBounds(70, pnlGraph.Height - 50, pnlGraph.Width - 70, 50);
		}

		private void OnSelectedSampleChanged(object sender, SelectedSamplesChangedEventArgs e)
		{
			// The selection the graph reports is handed back to it to draw.
			graph.SelectedSampleList	= e.SelectedSampleList;
		}

		private void OnShowSampleTableChanged(object sender, ShowSampleTableEventArgs e)
		{
			dgvSamples.Visible			= e.ShowSampleTable;
		}

		private void OnSampleValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// The grid asks for rows below RowCount, which the setter keeps equal to
			// SampleList.Count; values show with two decimals, so 21.456 shows as "21.46".
			Sample sampleCurrent		= m_UtlDataset.SampleList[e.RowIndex];
			if (e.ColumnIndex == 0) e.Value = sampleCurrent.Time.ToString("dd.MM.yyyy HH:mm:ss");
			else e.Value = string.Format("{0:0.00}", sampleCurrent.Value);
		}

		private void OnUserCloseRequest(object sender, EventArgs e)
		{
			// Raised with this control as sender rather than the toolbar button.
			if (UserCloseRequest != null) UserCloseRequest(this, EventArgs.Empty);
		}
		#endregion
	}
}
