/*
 * Draws a dataset's samples as connected lines inside a plot area that takes its horizontal extent
 * from a date-time scale control and its vertical extent from a linear scale control, and repaints
 * when either scale changes. OnPaint derives a linear pixel mapping from the two scales and keeps
 * it in four fields, which the mouse handlers invert to turn a click or a dragged rectangle back
 * into a time and value range. Depending on the left-button mode, a drag either picks samples or
 * zooms both scales. A single click picks the samples near the cursor. Picked samples are only
 * reported through SelectedSampleChanged, and the graph marks them once SelectedSampleList is
 * assigned. A context menu copies samples to the clipboard, selects or unselects all samples, and
 * toggles the sample table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using zalvoLix.Library.Controls;
using zalvoLix.Library.Traceing;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Manager.Properties;

namespace zalvoLix.Utl3Manager.UserControls
{
	public class CtlUtlDatasetGraph : Control
	{	private IContainer components = null;

		public CtlUtlDatasetGraph()
		{
			InitializeComponent();

			//	needed for transparency
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			m_SelectionAnchor	= Point.Empty;
			m_SelectionTopLeft	= Point.Empty;

			// Every cursor comes from an embedded resource; a null stream throws into the catch,
			// which replaces all three cursors with the cross cursor, including any that had
			// already loaded.
			try
			{
				Assembly oAssembly	= Assembly.GetExecutingAssembly();

				Stream stream		= oAssembly.GetManifestResourceStream(@"zalvoLix.Utl3Manager.Icon.UtlDataset_SelectSampleSingle.cur");
				if (stream == null) throw (new Exception());
				m_CursorSelectSampleSingle	= new Cursor(stream);

				stream				= oAssembly.GetManifestResourceStream(@"zalvoLix.Utl3Manager.Icon.UtlDataset_SelectSampleRectangle.cur");
				if (stream == null) throw (new Exception());
				m_CursorSelectSampleRectangle	= new Cursor(stream);

				stream				= oAssembly.GetManifestResourceStream(@"zalvoLix.Utl3Manager.Icon.UtlDataset_ZoomToRectangle.cur");
				if (stream == null) throw (new Exception());
				m_CursorZoomToRectangle	= new Cursor(stream);
			}
			catch
			{
				m_CursorSelectSampleSingle		= Cursors.Cross;
				m_CursorSelectSampleRectangle	= Cursors.Cross;
				m_CursorZoomToRectangle			= Cursors.Cross;
			}
		}

		#region IDisposable Member
		/// <summary>
		/// components owns the context menu created in InitializeComponent, so disposing it also
		/// releases the menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		#endregion


		#region Designer generated code

		private System.Windows.Forms.ContextMenuStrip cms;
		private System.Windows.Forms.ToolStripMenuItem tsmCopySelected;
		private System.Windows.Forms.ToolStripMenuItem tsmCopyAll;
		private System.Windows.Forms.ToolStripSeparator tsmSeparator0;
		private System.Windows.Forms.ToolStripMenuItem tsmSelectAllSamples;
		private System.Windows.Forms.ToolStripMenuItem tsmUnselectAllSamples;
		private System.Windows.Forms.ToolStripSeparator tsmSeparator1;
		private System.Windows.Forms.ToolStripMenuItem tsmShowTable;

		private void InitializeComponent()
		{
			this.components					= new System.ComponentModel.Container();
			this.cms						= new System.Windows.Forms.ContextMenuStrip(components);
			this.tsmCopySelected			= new System.Windows.Forms.ToolStripMenuItem();
			this.tsmCopyAll					= new System.Windows.Forms.ToolStripMenuItem();
			this.tsmSeparator0				= new System.Windows.Forms.ToolStripSeparator();
			this.tsmSelectAllSamples		= new System.Windows.Forms.ToolStripMenuItem();
			this.tsmUnselectAllSamples		= new System.Windows.Forms.ToolStripMenuItem();
			this.tsmSeparator1				= new System.Windows.Forms.ToolStripSeparator();
			this.tsmShowTable				= new System.Windows.Forms.ToolStripMenuItem();
			this.cms.SuspendLayout();
			this.SuspendLayout();
			// 
			// cms
			// 
			this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmCopySelected,
			this.tsmCopyAll,
			this.tsmSeparator0,
			this.tsmSelectAllSamples,
			this.tsmUnselectAllSamples,
			this.tsmSeparator1,
			this.tsmShowTable});
			this.cms.Name = "cms";
			this.cms.Size = new System.Drawing.Size(195, 126);
			this.cms.Opening += new System.ComponentModel.CancelEventHandler(OnCmsOpening);
			// 
			// tsmCopySelected
			// 
			this.tsmCopySelected.Name = "tsmCopySelected";
			this.tsmCopySelected.Size = new System.Drawing.Size(194, 22);
			this.tsmCopySelected.Text = "Copy selected samples";
			this.tsmCopySelected.Click += new System.EventHandler(OnTsmCopySelected);
			// 
			// tsmCopyAll
			// 
			this.tsmCopyAll.Name = "tsmCopyAll";
			this.tsmCopyAll.Size = new System.Drawing.Size(194, 22);
			this.tsmCopyAll.Text = "Copy all samples";
			this.tsmCopyAll.Click += new System.EventHandler(OnTsmCopyAll);
			// 
			// tsmSeparator0
			// 
			this.tsmSeparator0.Name = "tsmSeparator0";
			this.tsmSeparator0.Size = new System.Drawing.Size(191, 6);
			// 
			// tsmSelectAllSamples
			// 
			this.tsmSelectAllSamples.Name = "tsmSelectAllSamples";
			this.tsmSelectAllSamples.Size = new System.Drawing.Size(194, 22);
			this.tsmSelectAllSamples.Text = "Select all samples";
			this.tsmSelectAllSamples.Click += new System.EventHandler(OnTsmSelectAllSamples);
			// 
			// tsmUnselectAllSamples
			// 
			this.tsmUnselectAllSamples.Name = "tsmUnselectAllSamples";
			this.tsmUnselectAllSamples.Size = new System.Drawing.Size(194, 22);
			this.tsmUnselectAllSamples.Text = "Unselect all samples";
			this.tsmUnselectAllSamples.Click += new System.EventHandler(OnTsmUnselectAllSamples);
			// 
			// tsmSeparator1
			// 
			this.tsmSeparator1.Name = "tsmSeparator1";
			this.tsmSeparator1.Size = new System.Drawing.Size(191, 6);
			// 
			// tsmShowTable
			// 
			this.tsmShowTable.Checked = true;
			this.tsmShowTable.CheckOnClick = true;
			this.tsmShowTable.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tsmShowTable.Name = "tsmShowTable";
			this.tsmShowTable.Size = new System.Drawing.Size(194, 22);
			this.tsmShowTable.Text = "Show table";
			this.tsmShowTable.ToolTipText = "Shows or hides a list containing all samples";
			this.tsmShowTable.Click += new System.EventHandler(OnTsmShowTable);
			// 
			// CtlUtlDatasetGraph
			// 
			this.ContextMenuStrip = this.cms;
			this.cms.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void OnCmsOpening(object sender, CancelEventArgs e)
		{
			// Copying a selection is offered only when a non-empty selection exists, which lets
			// OnTsmCopySelected read the count without a null check.
			tsmCopySelected.Enabled		= (m_SelectedSampleList != null) && (m_SelectedSampleList.Count > 0);
		}

		private void OnTsmSelectAllSamples(object sender, EventArgs e)
		{
			if (m_UtlDataset == null) return;
			SampleList sampleList		= m_UtlDataset.SampleList;
			if (sampleList == null) return;

			// Samples without a value are left out; the list is reported through the event and is
			// not stored here, so nothing is marked until the owner assigns SelectedSampleList.
			List<Sample> selectedSampleList	= new List<Sample>();
			foreach (Sample sampleCurrent in sampleList)
			{	if (sampleCurrent.Value != null)
				{	selectedSampleList.Add(sampleCurrent);
				}
			}

			if (SelectedSampleChanged != null) SelectedSampleChanged(this, new SelectedSamplesChangedEventArgs(m_UtlDataset, selectedSampleList));
		}

		private void OnTsmUnselectAllSamples(object sender, EventArgs e)
		{
			// A null list stands for an empty selection.
			if (SelectedSampleChanged != null) SelectedSampleChanged(this, new SelectedSamplesChangedEventArgs(m_UtlDataset, null));
		}

		private void OnTsmShowTable(object sender, EventArgs e)
		{
			// With CheckOnClick set, the menu item has already toggled Checked when Click is
			// raised, so the new state is reported.
			if (ShowSampleTableChanged != null) ShowSampleTableChanged(this, new ShowSampleTableEventArgs(tsmShowTable.Checked));
		}

		private void OnTsmCopyAll(object sender, EventArgs e)
		{	if (m_UtlDataset == null) return;
			if (m_UtlDataset.SampleList == null) return;

			CopySamplesToClipboard(m_UtlDataset.SampleList);
			MessageBox.Show(string.Format("All {0} sample(s) copied to clipboard", m_UtlDataset.SampleList.Count), @"UTL-3 Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void OnTsmCopySelected(object sender, EventArgs e)
		{	if (m_UtlDataset == null) return;
			if (m_UtlDataset.SampleList == null) return;

			CopySamplesToClipboard(m_SelectedSampleList);
			MessageBox.Show(string.Format("{0} sample(s) copied to clipboard", m_SelectedSampleList.Count), @"UTL-3 Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion

		#region Events
		/// <summary>
		/// A sample selected/unselected
		/// </summary>
		public event EventHandler<SelectedSamplesChangedEventArgs> SelectedSampleChanged;
		/// <summary>
		/// Show/hide grid sample table
		/// </summary>
		public event EventHandler<ShowSampleTableEventArgs> ShowSampleTableChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Chosen by SetLeftButtonMode; if any resource failed to load, all three are the cross
		/// cursor.
		/// </summary>
		private readonly Cursor m_CursorSelectSampleSingle;
		private readonly Cursor m_CursorSelectSampleRectangle;
		private readonly Cursor m_CursorZoomToRectangle;

		/// <summary>
		/// UtlDataset with samples
		/// </summary>
		[Browsable(false)]
		public UtlDataset UtlDataset
		{	get { return m_UtlDataset; }
			set
			{	m_UtlDataset	= value;
				// Repaint so the new samples are drawn and the pixel mapping is recomputed.
				Invalidate();
			}
		}
		private UtlDataset m_UtlDataset;

		/// <summary>
		/// DateTimeScale control that controlls date & time parameters
		/// </summary>
		[Category("UtlDatasetGraph")]
		[Description("The DateTimeScale which controls all date & time parameters")]
		public CDateTimeScale DateTimeScale
		{	get { return m_DateTimeScale; }
			// The old scale is unhooked before the new one is hooked, so a scale that is replaced
			// no longer moves or repaints this control.
			set
			{	if (m_DateTimeScale != value)
				{	if (m_DateTimeScale != null)
					{	m_DateTimeScale.DateTimeScaleChanged	-= new EventHandler(OnDateTimeScale_ScalesChanged);
						m_DateTimeScale.SizeChanged				-= new EventHandler(OnDateTimeScale_LayoutChanged);
						m_DateTimeScale.LocationChanged			-= new EventHandler(OnDateTimeScale_LayoutChanged);
						m_DateTimeScale.PaddingChanged			-= new EventHandler(OnDateTimeScale_LayoutChanged);
						m_DateTimeScale							= null;
					}

					m_DateTimeScale	= value;

					if (m_DateTimeScale != null)
					{	m_DateTimeScale.DateTimeScaleChanged	+= new EventHandler(OnDateTimeScale_ScalesChanged);
						m_DateTimeScale.SizeChanged				+= new EventHandler(OnDateTimeScale_LayoutChanged);
						m_DateTimeScale.LocationChanged			+= new EventHandler(OnDateTimeScale_LayoutChanged);
						m_DateTimeScale.PaddingChanged			+= new EventHandler(OnDateTimeScale_LayoutChanged);

						// Aligns at once, without waiting for the new scale's first size or
						// location change.
						ResizeByDateTimeScale();
					}

					Invalidate();
				}
			}
		}
		private CDateTimeScale m_DateTimeScale;

		/// <summary>
		/// Y-Scale control that controlls the value range
		/// </summary>
		[Category("UtlDatasetGraph")]
		[Description("The linear Y-Scale")]
		public LinearScale LinearScale
		{	get { return m_LinearScale; }
			set
			{	if (m_LinearScale != value)
				{	if (m_LinearScale != null)
					{	m_LinearScale.LinearScaleChanged	-= new EventHandler<EventArgs>(OnLinearScale_ScalesChanged);
						m_LinearScale.SizeChanged			-= new EventHandler(OnLinearScale_LayoutChanged);
						m_LinearScale.LocationChanged		-= new EventHandler(OnLinearScale_LayoutChanged);
						m_LinearScale.PaddingChanged		-= new EventHandler(OnLinearScale_LayoutChanged);
						m_LinearScale						= null;
					}

					m_LinearScale	= value;

					if (m_LinearScale != null)
					{	m_LinearScale.LinearScaleChanged	+= new EventHandler<EventArgs>(OnLinearScale_ScalesChanged);
						m_LinearScale.SizeChanged			+= new EventHandler(OnLinearScale_LayoutChanged);
						m_LinearScale.LocationChanged		+= new EventHandler(OnLinearScale_LayoutChanged);
						m_LinearScale.PaddingChanged		+= new EventHandler(OnLinearScale_LayoutChanged);

						ResizeByLinearScale();
					}

					Invalidate();
				}
			}
		}
		private LinearScale m_LinearScale;

		/// <summary>
		/// Samples marked in OnPaint; a Ctrl-click or Ctrl-drag appends to this same list instance
		/// before raising SelectedSampleChanged.
		/// </summary>
		public List<Sample> SelectedSampleList
		{	get { return m_SelectedSampleList; }
			set
			{	m_SelectedSampleList	= value;
				Invalidate();
			}
		}
		private List<Sample> m_SelectedSampleList;

		/// <summary>
		/// Sets new left button mode
		/// </summary>
		/// <param name="leftButtonMode">New left button mode</param>
		public void SetLeftButtonMode(enmLeftButtonMode leftButtonMode)
		{	m_LeftButtonMode	= leftButtonMode;
			// In the designer, only the mode is stored and the cursor is left unchanged.
			if (DesignMode) return;
			switch (m_LeftButtonMode)
			{	default:									break;
				case enmLeftButtonMode.SelectSampleSingle:	Cursor = m_CursorSelectSampleSingle;		break;
				case enmLeftButtonMode.SelectSampleRectangle:	Cursor = m_CursorSelectSampleRectangle;		break;
				case enmLeftButtonMode.ZoomToRectangle:		Cursor = m_CursorZoomToRectangle;			break;
			}
		}
		#endregion

		#region Overrides
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			DoubleBuffered		= true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Taking focus lets this control receive the key events that track Ctrl for additive
			// selection.
			Focus();

			if (e.Button == MouseButtons.Left)
			{
				if ((m_LeftButtonMode == enmLeftButtonMode.SelectSampleRectangle) || (m_LeftButtonMode == enmLeftButtonMode.ZoomToRectangle))
				{	m_SelectionGraphics	= CreateGraphics();
					m_SelectionAnchor	= e.Location;
					m_SelectionTopLeft	= e.Location;
					m_SelectionSize		= Size.Empty;
					m_SelectionCache	= null;
				}
				else
				{	int		iX				= e.Location.X;
					int		iY				= e.Location.Y;

					// A click picks anything within 2 pixels either way; pixels are turned back
					// into time with the inverse of the X mapping set up in OnPaint, so nothing
					// is picked before the first paint or without samples.
					if ((m_DateTimeScale == null) || (m_xm == 0) || (m_UtlDataset == null) || (m_UtlDataset.SampleList == null)) return;
					// Inverse of X = m_xa + m_xm * seconds; e.g. m_xa 10, m_xm 1 and a click at
					// 310 give a window of 298 to 302 seconds after minDateTime.
					DateTime dMin			= m_DateTimeScale.minDateTime + TimeSpan.FromSeconds((iX - 2 - m_xa) / m_xm);
					DateTime dMax			= m_DateTimeScale.minDateTime + TimeSpan.FromSeconds((iX + 2 - m_xa) / m_xm);
					// Y pixels grow downwards while values grow upwards, so the lower pixel iY+2
					// gives the smaller value.
					float	 fMin			= (float) ((iY + 2 - m_ya) / m_ym);
					float	 fMax			= (float) ((iY - 2 - m_ya) / m_ym); 

					Trace.WriteLine(string.Format("OnMouseDown: X={0:HH:mm:ss} .. {1:HH:mm:ss}, dX={2} / Y={3:000.00} .. {4:000.00}, dY={5:000.00}", dMin, dMax, dMax - dMin, fMin, fMax, fMax - fMin));

					List<Sample> selectedSampleList;
					// With Ctrl held, hits are added to the existing selection; otherwise they
					// replace it.
					if ((m_KeyDownControl) && (m_SelectedSampleList != null))
					{	selectedSampleList	= m_SelectedSampleList;
					}
					else
					{	selectedSampleList	= new List<Sample>();
					}

					// Value is nullable, so the lifted comparisons are false for a sample without
					// a value and it is never picked.
					foreach (Sample sampleCurrent in m_UtlDataset.SampleList)
					{	if ((sampleCurrent.Time >= dMin) && (sampleCurrent.Time <= dMax) &&
							(sampleCurrent.Value >= fMin) && (sampleCurrent.Value <= fMax))
						{	selectedSampleList.Add(sampleCurrent);
						}
					}

					if (SelectedSampleChanged != null) SelectedSampleChanged(this, new SelectedSamplesChangedEventArgs(m_UtlDataset, selectedSampleList));
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Only active between a left-button press in a rectangle mode and its release.
			if (m_SelectionGraphics != null)
			{	if ((m_SelectionCache != null) && (m_SelectionTopLeft.IsEmpty == false))
				{	m_SelectionGraphics.DrawImageUnscaled(m_SelectionCache, m_SelectionTopLeft);
					m_SelectionCache.Dispose();
					m_SelectionCache		= null;
				}

				Point currentLocation		= e.Location;
				// The rectangle is normalised so a drag in any direction from the anchor gives a
				// positive size.
				m_SelectionTopLeft			= new Point(Math.Min(currentLocation.X, m_SelectionAnchor.X), Math.Min(currentLocation.Y, m_SelectionAnchor.Y));
				m_SelectionSize				= new Size(Math.Abs(currentLocation.X - m_SelectionAnchor.X), Math.Abs(currentLocation.Y - m_SelectionAnchor.Y));
				Rectangle selectionRectangle= new Rectangle(m_SelectionTopLeft, m_SelectionSize);

				// A zero width or height saves nothing, so the next move has nothing to restore.
				if ((m_SelectionSize.Width > 0) && (m_SelectionSize.Height > 0))
				{	m_SelectionCache		= new Bitmap(m_SelectionSize.Width, m_SelectionSize.Height);
					Point selectionTopLeft	= PointToScreen(m_SelectionTopLeft);
					using (Graphics graphicsCache = Graphics.FromImage(m_SelectionCache))
					{	graphicsCache.CopyFromScreen(selectionTopLeft, new Point(0, 0), m_SelectionSize);
					}
				}

				// Point.Empty is also the reset value, so no rectangle is drawn while the top-left
				// corner sits at the control's origin.
				if (m_SelectionTopLeft != Point.Empty)
				{	ControlPaint.DrawFocusRectangle(m_SelectionGraphics, selectionRectangle);
				}

				m_SelectionGraphics.Flush();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			try
			{
				if (e.Button == MouseButtons.Left)
				{	if ((m_LeftButtonMode == enmLeftButtonMode.SelectSampleRectangle) || (m_LeftButtonMode == enmLeftButtonMode.ZoomToRectangle))
					{	if ((m_SelectionSize.Width > 0) && (m_SelectionSize.Height > 0))
						{	int	iX	= m_SelectionTopLeft.X;
							int	iW	= m_SelectionSize.Width;
							int	iY	= m_SelectionTopLeft.Y;
							int	iH	= m_SelectionSize.Height;

							// Same inversion as a single click; e.g. m_xa 10, m_xm 2, rectangle X
							// 110 and width 40 give 50 to 70 seconds after minDateTime.
							m_SelectDatMin	= m_DateTimeScale.minDateTime + TimeSpan.FromSeconds((iX - m_xa) / m_xm);
							m_SelectDatMax	= m_DateTimeScale.minDateTime + TimeSpan.FromSeconds((iX + iW - m_xa) / m_xm);
							// The bottom edge iY+iH maps to the smaller value and the top edge to
							// the larger one.
							m_SelectValMin	= (float) ((iY + iH - m_ya) / m_ym);
							m_SelectValMax	= (float) ((iY - m_ya) / m_ym); 

							Trace.WriteLine(string.Format("Selection: X={0:HH:mm:ss} .. {1:HH:mm:ss}, dX={2} / Y={3:000.00} .. {4:000.00}, dY={5:000.00}", m_SelectDatMin, m_SelectDatMax, m_SelectDatMax - m_SelectDatMin, m_SelectValMin, m_SelectValMax, m_SelectValMax - m_SelectValMin));

							if (m_LeftButtonMode == enmLeftButtonMode.SelectSampleRectangle)
							{	//	copy sampling parameters
								SampleList sampleList	= m_UtlDataset.SampleList;
								if (sampleList == null) return;
								DateTime	dateTimeMin	= m_SelectDatMin;
								DateTime	dateTimeMax	= m_SelectDatMax;
								// Sample index i is taken to sit at SamplingStartsAt + i *
								// SamplingInterval; e.g. start 10:00, interval 60 s and 10:02:30
								// to 10:05:10 give floor(2.5)+1 = 3 and floor(5.17) = 5, so
								// samples 3 to 5.
								int			iMin		= (int) Math.Floor((double) (dateTimeMin - sampleList.SamplingStartsAt).Ticks / sampleList.SamplingInterval.Ticks) + 1;
								int			iMax		= (int) Math.Floor((double) (dateTimeMax - sampleList.SamplingStartsAt).Ticks / sampleList.SamplingInterval.Ticks);
								// Clamping keeps the indices inside the list; a range that lies
								// wholly outside the list leaves iMin above iMax, so nothing is
								// added.
								iMin					= Math.Max(iMin, 0);
								iMax					= Math.Min(iMax, sampleList.Count - 1);

								List<Sample> selectedSampleList;
								if ((m_KeyDownControl) && (m_SelectedSampleList != null))
								{	selectedSampleList	= m_SelectedSampleList;
								}
								else
								{	selectedSampleList	= new List<Sample>();
								}

								for (int i = iMin; i <= iMax; i++)
								{	Sample sampleCurr	= sampleList[i];
									if ((sampleCurr.Value != null) &&
										(sampleCurr.Value.Value >= m_SelectValMin) &&
										(sampleCurr.Value.Value <= m_SelectValMax))
									{	selectedSampleList.Add(sampleCurr);
									}
								}

								if (SelectedSampleChanged != null) SelectedSampleChanged(this, new SelectedSamplesChangedEventArgs(m_UtlDataset, selectedSampleList));
							}
							else
							{	m_DateTimeScale.minDateTime	= m_SelectDatMin;
								m_DateTimeScale.maxDateTime	= m_SelectDatMax;
								((ISupportInitialize) m_LinearScale).BeginInit();
								m_LinearScale.MaxValue		= m_SelectValMax;
								m_LinearScale.MinValue		= m_SelectValMin;
								((ISupportInitialize) m_LinearScale).EndInit();
							}
						}
						// Ctrl is forgotten after each rectangle release, so a further additive
						// pick needs a new Ctrl key event.
						m_KeyDownControl = false;
					}
				}
			}
			catch (Exception ex)
			{
				TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
			}
			finally
			{
				// Runs for every left release, including a plain click with zero size, a selection
				// without samples and a failure, so the saved graphics and bitmap are always
				// released.
				if (e.Button == MouseButtons.Left) TidyUpSelectionRectangle();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Records the Ctrl modifier of the latest key event, which the selection handlers
			// read.
			m_KeyDownControl = e.Control;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			m_KeyDownControl = e.Control;
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			try
			{
				// Clearing first means that if either scale is missing or the mapping cannot be
				// built, the control shows only its background.
				pe.Graphics.Clear(this.BackColor);

				if ((m_DateTimeScale == null) || (m_LinearScale == null)) return;
				Graphics g						= pe.Graphics;
				g.SmoothingMode					= SmoothingMode.Default;

				//	start with X-Ticks
				long lScaleMinTicks				= m_DateTimeScale.minDateTime.Ticks;
				// lScaleMinTicks is taken from minDateTime itself, so this offset is always zero and X
				// ticks are measured from the left edge of the scale.
				float fXOffsetSeconds			= (m_DateTimeScale.minDateTime.Ticks - lScaleMinTicks) / 10000000F;
				float fXWidthSeconds			= (float) ((m_DateTimeScale.maxDateTime - m_DateTimeScale.minDateTime).TotalSeconds);
				if (fXWidthSeconds <= 0) return;
				// Seconds to pixels across the area inside the padding; e.g. width 620, padding 10
				// each side and a 600 s span give m_xm = 1 and m_xa = 10.
				m_xm							= (this.Width - this.Padding.Horizontal) / fXWidthSeconds;
				m_xa							= this.Padding.Left;

				if (m_LinearScale.MinValue - m_LinearScale.MaxValue == 0) return;

				// m_ym is negative so larger values sit higher; e.g. height 200, padding 10 top
				// and bottom and values 0 to 90 give m_ym = -2 and m_ya = 190, so 90 maps to pixel
				// 10 and 45 to pixel 100.
				m_ym							= (this.Height - this.Padding.Vertical) / (m_LinearScale.MinValue - m_LinearScale.MaxValue);
				m_ya							= this.Height - this.Padding.Bottom - m_LinearScale.MinValue * m_ym;

				if ((m_DateTimeScale.maxDateTime - m_DateTimeScale.minDateTime).TotalSeconds != 0)
				{	float fYMinValue = (float) (m_ya + m_ym * m_LinearScale.MinValue);
					float fYMaxValue = (float) (m_ya + m_ym * m_LinearScale.MaxValue);

					foreach (CScaleBase scaleCurrent in m_DateTimeScale.arrScale)
					{	if ((scaleCurrent.arrTicks != null) && (scaleCurrent.arrTicks.Length > 0) && (scaleCurrent.EnableTicks))
						{	Pen penTicks			= new Pen(scaleCurrent.TickGraph.Color, (float) scaleCurrent.TickGraph.Width);
							try
							{	penTicks.EndCap		= LineCap.Flat;
								penTicks.StartCap	= LineCap.Flat;
								foreach (DateTime dateTimeCurrent in scaleCurrent.arrTicks)
								{	float fXTick		= (float) (m_xa + m_xm * (dateTimeCurrent.Ticks - lScaleMinTicks) / 10000000F);
									g.DrawLine(penTicks, fXTick, fYMinValue, fXTick, fYMaxValue);
								}
							}
							finally
							{	if (penTicks != null) penTicks.Dispose();
							}
						}
					}
				}

				//	now Y-Ticks
				if ((m_DateTimeScale.maxDateTime - m_DateTimeScale.minDateTime).TotalSeconds != 0)
				{	float fXLeft			= (float) (m_xa + m_xm * fXOffsetSeconds);
					float fXRight			= (float) (m_xa + m_xm * (fXOffsetSeconds + fXWidthSeconds));

					foreach (TickScaler scalerCurrent in m_LinearScale.arrTickScaler)
					{	List<float> listTickCurrent	= scalerCurrent.ListTick;
						if ((listTickCurrent != null) && (listTickCurrent.Count > 0) && (scalerCurrent.EnableTicks))
						{	Pen penTicks			= new Pen(scalerCurrent.TickGraph.Color, (float) scalerCurrent.TickGraph.Width);
							try
							{	penTicks.EndCap		= LineCap.Flat;
								penTicks.StartCap	= LineCap.Flat;
								foreach (float floatCurrent in listTickCurrent)
								{	float fYTick	= (float) (m_ya + m_ym * floatCurrent);
									g.DrawLine(penTicks, fXLeft, fYTick, fXRight, fYTick);
								}
							}
							finally
							{	if (penTicks != null) penTicks.Dispose();
							}
						}
					}
				}

				//	all was visual preparations. Now we need to draw our samples
				g.SmoothingMode					= SmoothingMode.HighQuality;
				if (m_UtlDataset != null)
				{	if (m_UtlDataset.SampleList != null)
					{	Pen penGraph			= new Pen(Color.Black, 0F);
						try
						{	SampleList sampleList	= m_UtlDataset.SampleList;

							// Only the time range covered by the invalidated region is turned into
							// samples, which keeps partial repaints cheap.
							long lMinTicks			= (long) ((pe.ClipRectangle.Left - m_xa) / m_xm * 10000000) + lScaleMinTicks;
							long lMaxTicks			= (long) ((pe.ClipRectangle.Right - m_xa) / m_xm * 10000000) + lScaleMinTicks;
							DateTime dMin			= new DateTime(lMinTicks);
							DateTime dMax			= new DateTime(lMaxTicks);

							//	copy sampling parameters
							int iMin				= (int) ((dMin - sampleList.SamplingStartsAt).Ticks / sampleList.SamplingInterval.Ticks) - 1;
							int iMax				= (int) ((dMax - sampleList.SamplingStartsAt).Ticks / sampleList.SamplingInterval.Ticks) + 1;
							iMin					= Math.Max(iMin, 0);
							iMax					= Math.Min(iMax, sampleList.Count - 1);

							for (int i = iMin; i <= iMax; )
							{	//	there may be blank spots (and even first sample in list could point nowhere) - skip them. But make sure, no null-reference will happen...
								// Skips samples without a value; if the rest of the range has
								// none, i passes iMax and the outer loop ends.
								for ( ; (i <= iMax) && (sampleList[i].Value == null); i++) { }

								//	collect all consecutive samples...
								List<PointF> listOfPoints	= new List<PointF>();
								// A run that begins in range is followed up to the list's end
								// rather than iMax, so it is never cut off at the clip edge.
								for ( ; (i < sampleList.Count) && (sampleList[i].Value != null); i++)
								{	Sample sampleCurr		= sampleList[i];
									float fX				= (float) (m_xa + m_xm * (sampleCurr.Time.Ticks - lScaleMinTicks) / 10000000F);
									float fY				= (float) (m_ya + m_ym * sampleCurr.Value.Value);
									listOfPoints.Add(new PointF(fX, fY));
								}

								//	...a line needs two points; but if there is only one point, draw two points ontop of eachother
								if (listOfPoints.Count == 1)
								{	listOfPoints.Add(listOfPoints[0]);
								}

								//	if line consists of more than one dot, draw it
								if (listOfPoints.Count >= 2)
								{	g.DrawLines(penGraph, listOfPoints.ToArray());
								}
							}
						}
						finally
						{	if (penGraph != null) penGraph.Dispose();
						}
					}

					//	draw all selected samples
					if ((m_SelectedSampleList != null) && (m_SelectedSampleList.Count > 0))
					{	foreach (Sample sampleCurr in m_SelectedSampleList)
						{	if (sampleCurr.Value != null)
							{	float fX	= (float) (m_xa + m_xm * (sampleCurr.Time.Ticks - lScaleMinTicks) / 10000000F) - 3;
								float fY	= (float) (m_ya + m_ym * sampleCurr.Value.Value) - 3;
								g.DrawImage(Resources.SampleIndicator, fX, fY);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
			}
		}
		#endregion

		#region Event Handlers
		private void OnDateTimeScale_LayoutChanged(object sender, EventArgs e)
		{
			// Only position and size changes follow the scale; scale value changes just repaint.
			ResizeByDateTimeScale();
		}

		private void OnDateTimeScale_ScalesChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnLinearScale_LayoutChanged(object sender, EventArgs e)
		{
			ResizeByLinearScale();
		}

		private void OnLinearScale_ScalesChanged(object sender, EventArgs e)
		{
			Invalidate();
		}
		#endregion

		#region Methods
		private void ResizeByDateTimeScale()
		{	if (m_DateTimeScale != null)
			{	Left			= m_DateTimeScale.Left;
				Width			= m_DateTimeScale.Width;

				Margin			= new Padding(m_DateTimeScale.Margin.Left, Margin.Top, m_DateTimeScale.Margin.Right, Margin.Bottom);
				Padding			= new Padding(m_DateTimeScale.Padding.Left, Padding.Top, m_DateTimeScale.Padding.Right, Padding.Bottom);
			}
		}

		private void ResizeByLinearScale()
		{	if (m_LinearScale != null)
			{	Top				= m_LinearScale.Top;
				Height			= m_LinearScale.Height;

				Margin			= new Padding(Margin.Left, m_LinearScale.Margin.Top, Margin.Right, m_LinearScale.Margin.Bottom);
				Padding			= new Padding(Padding.Left, m_LinearScale.Padding.Top, Padding.Right, m_LinearScale.Padding.Bottom);
			}
		}

		/// <summary>
		/// Restores the screen pixels under the last focus rectangle before releasing the drawing
		/// surface, and resets the drag state so OnMouseMove stops drawing.
		/// </summary>
		private void TidyUpSelectionRectangle()
		{	if (m_SelectionGraphics != null)
			{	if ((m_SelectionCache != null) && (m_SelectionTopLeft.IsEmpty == false))
				{	m_SelectionGraphics.DrawImageUnscaled(m_SelectionCache, m_SelectionTopLeft);
					m_SelectionCache.Dispose();
					m_SelectionCache		= null;
				}
				m_SelectionGraphics.Dispose();
				m_SelectionGraphics			= null;
			}

			m_SelectionAnchor	= Point.Empty;
			m_SelectionTopLeft	= Point.Empty;
			m_SelectionSize		= Size.Empty;

			// Releases a cache that was not drawn back, for example when the Graphics was already
			// gone.
			if (m_SelectionCache != null)
			{	m_SelectionCache.Dispose();
				m_SelectionCache			= null;
			}
		}

		/// <summary>
		/// Puts the dataset's text layout with these samples on the clipboard.
		/// </summary>
		private void CopySamplesToClipboard(ICollection<Sample> sampleList)
		{
			Clipboard.Clear();
			// The text layout comes from the dataset's own GetText for the given samples.
			Clipboard.SetText(m_UtlDataset.GetText(sampleList));
		}
		#endregion

		/// <summary>
		/// Set only through SetLeftButtonMode; decides how OnMouseDown and OnMouseUp treat the left
		/// button.
		/// </summary>
		private enmLeftButtonMode		m_LeftButtonMode;

		/// <summary>
		/// Pixel mapping written by OnPaint: X = m_xa + m_xm * seconds after minDateTime, Y = m_ya
		/// + m_ym * value; m_xm stays zero until the first paint that gets that far.
		/// </summary>
		private double	m_xm;
		private double	m_xa;
		private double	m_ym;
		private double	m_ya;

		/// <summary>
		/// Drag state in client coordinates; Empty values mean no drag.
		/// </summary>
		private Point m_SelectionAnchor;
		private Point m_SelectionTopLeft;
		private Size m_SelectionSize;
		private Bitmap m_SelectionCache;
		private Graphics m_SelectionGraphics;

		/// <summary>
		/// Time and value limits of the last released rectangle, used for either selection or zoom.
		/// </summary>
		private DateTime m_SelectDatMin;
		private DateTime m_SelectDatMax;

		private float m_SelectValMin;
		private float m_SelectValMax;

		/// <summary>
		/// True while the latest key event carried the Ctrl modifier; makes picks extend the
		/// current selection.
		/// </summary>
		private bool m_KeyDownControl;
	}
}
