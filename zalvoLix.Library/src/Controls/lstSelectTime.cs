/*
 * Shows a borderless popup that lists times for picking one. The caller passes in the list, the
 * current time and a reference point that OnLoad uses to place the popup to its left. Clicking an
 * item, pressing Enter, or changing the selection after loading stores SelectedTime and sets
 * DialogResult to OK. Escape, a mouse event outside the client area, or losing activation with no
 * result set gives Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace zalvoLix.Library.Controls
{
	/// <summary>
	/// Summary description for lstSelectTime.
	/// </summary>
	internal class lstSelectTime : System.Windows.Forms.Form
	{
		private readonly List<TimeSpan> m_listTime;
		internal TimeSpan SelectedTime {get;private set;}
		private readonly Point m_ReferencePoint;
		/// <summary>
		/// Stays true from construction until the end of OnLoad. Binding the list and preselecting
		/// an item raise SelectedIndexChanged, which would otherwise close the popup with OK at
		/// once.
		/// </summary>
		private bool m_IsLoading;
		private System.Windows.Forms.ListBox lst;

		private System.ComponentModel.IContainer components = null;

		internal lstSelectTime(List<TimeSpan> listTime, TimeSpan selectedTime, Point referencePoint)
		{
			if (listTime==null) throw new System.ArgumentNullException("listTime");
			m_IsLoading=true;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_listTime=listTime;
			SelectedTime=selectedTime;
			m_ReferencePoint=referencePoint;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			lst.DataSource=m_listTime;
			// Preselects only an exact match in the list; other values are not highlighted.
			if (m_listTime.Contains(SelectedTime)) lst.SelectedItem=SelectedTime;
			// The popup sits 2 pixels left of the reference point and is centred on it vertically.
			// If it is taller than the working area, its height is capped at the working area
			// minus 4. It is then kept 2 pixels inside the top and bottom edges. With a reference
			// Y of 500 and a height of 200, Top becomes 400.
			Rectangle workingArea=Screen.FromControl(this).WorkingArea;
			this.Size=lst.PreferredSize;
			if (this.Size.Height > workingArea.Height) this.Height=workingArea.Height-4;
			this.Left=m_ReferencePoint.X-this.Width-2;
			this.Top=m_ReferencePoint.Y-this.Height/2;
			if (this.Top < workingArea.Top) this.Top=workingArea.Top+2;
			if (this.Bottom > workingArea.Bottom) this.Top=workingArea.Bottom-this.Height-2;
			this.ActiveControl=lst;
			m_IsLoading=false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!this.ClientRectangle.Contains(e.Location))
			{
				this.DialogResult=DialogResult.Cancel;
			} 
			else 
			{
				// The list is docked to fill the form at 0,0, so form client coordinates can be
				// passed to the list unchanged.
				int index=lst.IndexFromPoint(e.Location);
				if ((index>=0) && (index<m_listTime.Count))
				{
					lst.SelectedIndex=index;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!this.ClientRectangle.Contains(e.Location))
			{
				this.DialogResult=DialogResult.Cancel;
			} 
			else 
			{
				int index=lst.IndexFromPoint(e.Location);
				if ((index>=0) && (index<m_listTime.Count))
				{
					lst.SelectedIndex=index;
					SelectedTime=m_listTime[index];
					this.DialogResult=DialogResult.OK;
				}
			}
		}

		private void onKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ((e.KeyCode==System.Windows.Forms.Keys.Escape)) 
			{
				this.DialogResult=DialogResult.Cancel;
			} else
				if ((e.KeyCode==System.Windows.Forms.Keys.Return))
				{
					// Commits whatever item is currently selected in the list.
					SelectedTime = (TimeSpan) lst.SelectedItem;
					this.DialogResult=DialogResult.OK;
				}
		}

		private void onFormat(object sender, System.Windows.Forms.ListControlConvertEventArgs e)
		{
			TimeSpan ts=(TimeSpan)e.ListItem;
			// Days are folded into the hours, so 1.00:30 is shown as 24:30.
			e.Value=string.Format("{0:00}:{1:00}",24*ts.Days+ts.Hours,ts.Minutes);
		}

		private void onDeactivate(object sender, System.EventArgs e)
		{
			// The popup also loses activation as it closes; a time picked before stays picked.
			if (this.DialogResult==DialogResult.None) this.DialogResult=DialogResult.Cancel;
		}

		private void onSelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_IsLoading)
			{
				// After loading, any change of selection, including one made with the arrow keys,
				// commits at once and closes the popup with OK.
				SelectedTime = (TimeSpan) lst.SelectedItem;
				this.DialogResult=DialogResult.OK;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lst = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// lst
			// 
			this.lst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lst.FormattingEnabled = true;
			this.lst.IntegralHeight = false;
			this.lst.Location = new System.Drawing.Point(0, 0);
			this.lst.Margin = new System.Windows.Forms.Padding(0);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(60, 600);
			this.lst.TabIndex = 0;
			this.lst.SelectedIndexChanged += new System.EventHandler(this.onSelectedIndexChanged);
			this.lst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.onKeyDown);
			this.lst.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.onFormat);
			// 
			// lstSelectTime
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(60, 600);
			this.Controls.Add(this.lst);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "lstSelectTime";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "lstSelectTime";
			this.Deactivate += new System.EventHandler(this.onDeactivate);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.onKeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
