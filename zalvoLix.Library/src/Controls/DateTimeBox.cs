/*
 * Combines a date picker and a time box into one control whose Value is the picked date plus the
 * time from the time box. The constructor configures the time box to take spans from zero to one
 * whole day, with hours as the default unit, minutes as the rounding unit, 15 as the rounding size
 * and cut-off rounding. The property setters clamp the time limits into that zero-to-one-day range
 * before passing them on. Changes in either child reach callers through the single ValueChanged
 * event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
	/// <summary>
	/// Summary description for DateTimeBox.
	/// </summary>
	public class DateTimeBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised when either child reports a change; the sender passed on is that child control,
		/// not this box.
		/// </summary>
		public event EventHandler<EventArgs> ValueChanged;
		private System.ComponentModel.IContainer components = null;

		public DateTimeBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// These run after InitializeComponent, so they override the designer's settings of the
			// same time-box properties.
			tsb.minValue=TimeSpan.Zero;
			tsb.maxValue=TimeSpan.FromDays(1);
			tsb.DefaultUnit=enmTimeSpanDefaultUnit.Hour;
			tsb.RoundingUnit=enmTimeSpanRoundingUnit.Minute;
			tsb.RoundingType=enmTimeSpanRoundingType.CutOff;
			tsb.RoundingSize=15;
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(typeof(TimeSpan),"00:00")]
		[RefreshProperties(RefreshProperties.All)]
		public TimeSpan minTime 
		{
			get {return tsb.minValue;}
			set 
			{
				// Clamps into the range zero to one day: minus one hour becomes 00:00 and 30 hours
				// becomes 1.00:00.
				TimeSpan val=value;
				if (val<TimeSpan.Zero) val=TimeSpan.Zero;
				if (val>TimeSpan.FromDays(1)) val=TimeSpan.FromDays(1);
				tsb.minValue=val;
			}
		}
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(typeof(TimeSpan),"1.00:00")]
		[RefreshProperties(RefreshProperties.All)]
		public TimeSpan maxTime 
		{
			get {return tsb.maxValue;}
			set 
			{
				// Clamps the same way as minTime, so the upper limit can never exceed one full
				// day.
				TimeSpan val=value;
				if (val<TimeSpan.Zero) val=TimeSpan.Zero;
				if (val>TimeSpan.FromDays(1)) val=TimeSpan.FromDays(1);
				tsb.maxValue=val;
			}
		}

		/// <summary>
		/// DefaultUnit is used whenever the users enters a numeric instead of a TimeSpan expression (without a colon)
		/// </summary>
		[Category("Domain specifics")]
		[Description("DefaultUnit is used whenever the users enters a numeric instead of a TimeSpan expression (without a colon)")]
		[DefaultValue(enmTimeSpanDefaultUnit.Hour)]
		[RefreshProperties(RefreshProperties.All)]
		public enmTimeSpanDefaultUnit DefaultUnit 
		{
			get {return tsb.DefaultUnit;}
			set {tsb.DefaultUnit=value;}
		}

		/// <summary>
		/// Rounding Unit
		/// </summary>
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(enmTimeSpanRoundingUnit.Minute)]
		[RefreshProperties(RefreshProperties.All)]
		public enmTimeSpanRoundingUnit RoundingUnit 
		{
			get {return tsb.RoundingUnit;}
			set {tsb.RoundingUnit=value;}
		}
		/// <summary>
		/// Rounding Type
		/// </summary>
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(enmTimeSpanRoundingType.CutOff)]
		[RefreshProperties(RefreshProperties.All)]
		public enmTimeSpanRoundingType RoundingType 
		{
			get {return tsb.RoundingType;}
			set {tsb.RoundingType=value;}
		}
		/// <summary>
		/// RoundingSize
		/// </summary>
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(15)]
		[RefreshProperties(RefreshProperties.All)]
		public int RoundingSize 
		{
			get {return tsb.RoundingSize;}
			set 
			{
				// Zero or negative sizes are rejected here before they reach the time box.
				if (value <= 0) 
				{
					throw new Exception("RoundingSize muss > 0 sein");
				}
				tsb.RoundingSize=value;
			}
		}

		/// <summary>
		/// Is the button which activates a list of times visible
		/// </summary>
		[Category("Domain specifics")]
		[Description("Is the button which activates a list of times visible")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowButton 
		{
			get {return tsb.ShowButton;}
			set 
			{
				tsb.ShowButton=value;
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[RefreshProperties(RefreshProperties.All)]
		public DateTime Value 
		{
			// A time of exactly 1.00:00 yields midnight of the following day, because the span is
			// added to the date part.
			get {return dtp.Value.Date+tsb.Value;}
			set 
			{
				// The date is set before the time. If the picker raises ValueChanged here,
				// handlers that read Value still see the old time.
				dtp.Value=value.Date;
				// TimeOfDay is always under one day, so with the default limits only minTime can
				// change it. With a minTime of 08:00, an input of 06:30 is stored as 08:00.
				TimeSpan span=value.TimeOfDay;
				if (span<minTime) span=minTime;
				if (span>maxTime) span=maxTime;
				tsb.Value = span;
			}
		}

		private void onValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null) {ValueChanged(sender,EventArgs.Empty);}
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

		#region Webkontroll-generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.dtp = new System.Windows.Forms.DateTimePicker();
            this.tsb = new zalvoLix.Library.Controls.TimeSpanBox();
            this.SuspendLayout();
            // 
            // dtp
            // 
            this.dtp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtp.CustomFormat = "dd.MM.yyyy";
            this.dtp.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp.Location = new System.Drawing.Point(0, 0);
            this.dtp.Margin = new System.Windows.Forms.Padding(0);
            this.dtp.Name = "dtp";
            this.dtp.Size = new System.Drawing.Size(78, 20);
            this.dtp.TabIndex = 0;
            this.dtp.ValueChanged += new System.EventHandler(this.onValueChanged);
            // 
            // tsb
            // 
            this.tsb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tsb.BackColor = System.Drawing.SystemColors.Window;
            this.tsb.Location = new System.Drawing.Point(81, 0);
            this.tsb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tsb.maxValue = new System.TimeSpan(1, 0, 0, 0, 0);
            this.tsb.Name = "tsb";
            this.tsb.RoundingSize = 15;
            this.tsb.Size = new System.Drawing.Size(56, 20);
            this.tsb.TabIndex = 1;
            this.tsb.Value = System.TimeSpan.Parse("00:00:00");
            this.tsb.ZeroReplacement = "00:00";
            this.tsb.ValueChanged += new System.EventHandler<System.EventArgs>(this.onValueChanged);
            // 
            // DateTimeBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtp);
            this.Controls.Add(this.tsb);
            this.Name = "DateTimeBox";
            this.Size = new System.Drawing.Size(137, 20);
            this.ResumeLayout(false);

        }
        TimeSpanBox tsb;
        DateTimePicker dtp;
		#endregion
	}
}
