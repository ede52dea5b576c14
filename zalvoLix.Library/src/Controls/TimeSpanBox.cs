/*
 * Edits a time span as text in a text box, with a small button that opens a list of selectable
 * times. Every setter stores its field and calls FormatValue, which writes the text from
 * _TimeSpan. The rounding setters first recompute _RoundingTicks, and CalculateRoundingTicks and
 * the limit setters run RoundTimespan, which clamps the value to minValue..maxValue and snaps it
 * to the step. Typed text is read back in OnValidating and a list choice in btn_Click; both round,
 * reformat and raise ValueChanged. _RoundingTicks must be nonzero before RoundTimespan runs, so
 * the constructor calls CalculateRoundingTicks first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using zalvoLix.Library.Utilities;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace zalvoLix.Library.Controls
{
	public class TimeSpanBox : UserControl
	{
		/// <summary>
		/// Backing event for ValueChanged. It is raised only after a validation that was not
		/// cancelled or after a list choice, never by the Value setter.
		/// </summary>
		private event EventHandler<EventArgs> EventValueChanged;
		public event EventHandler<EventArgs> ValueChanged
		{
			add => EventValueChanged += value;
			remove => EventValueChanged -= value;
		}

		private IContainer components = null;
		private TextBox txt;
		private Button btn;

		#region Properties

		private TimeSpan _TimeSpan;
		[Category("Domain specifics")]
		[Description("")]
		public TimeSpan Value
		{
			get => _TimeSpan;
			// Stores the value without clamping or rounding and without raising ValueChanged.
			// RoundTimespan applies only at the next validation, list choice or settings change.
			set
			{
				_TimeSpan = value;
				FormatValue();
			}
		}

		private TimeSpan _minValue;
		[Category("Domain specifics")]
		[DefaultValue(typeof(TimeSpan), "00:00"), RefreshProperties(RefreshProperties.All)]
		[Description("")]
		public TimeSpan minValue
		{
			get => _minValue;
			// Changing a limit clamps and rounds the current value again at once.
			set
			{
				_minValue = value;
				RoundTimespan();
				FormatValue();
			}
		}

		private TimeSpan _maxValue;
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(typeof(TimeSpan), "365.00:00"), RefreshProperties(RefreshProperties.All)]
		public TimeSpan maxValue
		{
			get => _maxValue;
			set
			{
				_maxValue = value;
				RoundTimespan();
				FormatValue();
			}
		}

		private bool _ShowDays;
		[DefaultValue(false)]
		[Category("Domain specifics")]
		[Description("Determines how a timespan > 1 day is formatted: True: d.HH:mm:ss where HH<24; False: HH:mm:ss where HH>=24")]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowDays
		{
			get => _ShowDays;
			set
			{
				_ShowDays = value;
				FormatValue();
			}
		}

		private bool _ShowSeconds;
		[Category("Domain specifics")]
		[DefaultValue(false), RefreshProperties(RefreshProperties.All)]
		[Description("")]
		public bool ShowSeconds
		{
			get => _ShowSeconds;
			set
			{
				_ShowSeconds = value;
				FormatValue();
			}
		}

		private bool _ShowMilliseconds;
		[DefaultValue(false), RefreshProperties(RefreshProperties.All)]
		[Category("Domain specifics")]
		[Description("")]
		public bool ShowMilliseconds
		{
			get => _ShowMilliseconds;
			set
			{
				_ShowMilliseconds = value;
				// Milliseconds are shown after the seconds, so turning them on turns seconds on
				// too. Turning them off leaves ShowSeconds as it is.
				if (_ShowMilliseconds) _ShowSeconds = true;
				FormatValue();
			}
		}

		private enmTimeSpanDefaultUnit _DefaultUnit;
		[DefaultValue(enmTimeSpanDefaultUnit.Hour)]
		[Category("Domain specifics")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("DefaultUnit is used whenever the users enters a numeric instead of a TimeSpan expression (without a colon)")]
		public enmTimeSpanDefaultUnit DefaultUnit
		{
			get => _DefaultUnit;
			set
			{
				_DefaultUnit = value;
				CalculateRoundingTicks();
				FormatValue();
			}
		}

		private enmTimeSpanRoundingUnit _RoundingUnit;
		[RefreshProperties(RefreshProperties.All)]
		[Description("")]
		[Category("Domain specifics")]
		[DefaultValue(enmTimeSpanRoundingUnit.Minute)]
		public enmTimeSpanRoundingUnit RoundingUnit
		{
			get => _RoundingUnit;
			set
			{
				_RoundingUnit = value;
				CalculateRoundingTicks();
				FormatValue();
			}
		}

		private enmTimeSpanRoundingType _RoundingType;
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(enmTimeSpanRoundingType.CutOff)]
		[Category("Domain specifics")]
		[Description("")]
		public enmTimeSpanRoundingType RoundingType
		{
			get => _RoundingType;
			set
			{
				_RoundingType = value;
				CalculateRoundingTicks();
				FormatValue();
			}
		}

		private int _RoundingSize;
		[Description("")]
		[RefreshProperties(RefreshProperties.All)]
		[Category("Domain specifics")]
		[DefaultValue(5)]
		public int RoundingSize
		{
			get => _RoundingSize;
			set
			{
				// A size of zero would make _RoundingTicks zero, and the modulo in RoundTimespan
				// would then throw.
				if (!(value > 0)) {
					throw new Exception("RoundingSize muss > 0 sein");
				}
				_RoundingSize = value;
				CalculateRoundingTicks();
				FormatValue();
			}
		}

		private long _RoundingTicks;

		private string _MinValueReplacement;
		[Description("String replacement for TimeSpan.MinValue constant")]
		[DefaultValue("min. value"), RefreshProperties(RefreshProperties.All)]
		[Category("Domain specifics")]
		public string MinValueReplacement
		{
			get => _MinValueReplacement;
			set
			{
				_MinValueReplacement = value;
				FormatValue();
			}
		}

		private string _MaxValueReplacement;
		[RefreshProperties(RefreshProperties.All)]
		[Category("Domain specifics")]
		[DefaultValue("max. value")]
		[Description("String replacement for TimeSpan.MaxValue constant")]
		public string MaxValueReplacement
		{
			get => _MaxValueReplacement;
			set
			{
				_MaxValueReplacement = value;
				FormatValue();
			}
		}

		private string _ZeroReplacement;
		[RefreshProperties(RefreshProperties.All)]
		[Description("String replacement for TimeSpan.Zero constant")]
		[DefaultValue("---")]
		[Category("Domain specifics")]
		public string ZeroReplacement
		{
			get => _ZeroReplacement;
			set
			{
				_ZeroReplacement = value;
				FormatValue();
			}
		}

		[DefaultValue(true)]
		[Description("Is the button which activates a list of times visible")]
		[RefreshProperties(RefreshProperties.All)]
		[Category("Domain specifics")]
		public bool ShowButton
		{
			get => btn.Visible;
			set
			{
				// The text is rebuilt because FormatValue pads it for the button when the text is
				// centered or right aligned.
				btn.Visible = value;
				FormatValue();
			}
		}

		[Description("Indicates how the text of the time should be aligned")]
		[DefaultValue(HorizontalAlignment.Left)]
		[Category("Appearance")]
		public HorizontalAlignment TextAlign
		{
			get => txt.TextAlign;
			set
			{
				txt.TextAlign = value;
				FormatValue();
			}
		}
		#endregion

		#region Constructor

		public TimeSpanBox() : base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Keys go to the inner text box, so its key presses are filtered here.
			txt.KeyPress += (s, e) => OnKeyPress(e);

			// Add any initialization after the InitializeComponent() call.
			// Default values
			_TimeSpan = TimeSpan.Zero;
			// Fields are set directly. Going through the setters in this order would call
			// RoundTimespan while _RoundingSize is still 0 and divide by zero.
			_minValue = TimeSpan.Zero;
			_maxValue = TimeSpan.FromDays(365);
			_MinValueReplacement = "min. value";
			_MaxValueReplacement = "max. value";
			_ZeroReplacement = "---";
			_ShowSeconds = false;
			_ShowMilliseconds = false;
			_DefaultUnit = enmTimeSpanDefaultUnit.Hour;
			_RoundingUnit = enmTimeSpanRoundingUnit.Minute;
			_RoundingType = enmTimeSpanRoundingType.CutOff;
			_RoundingSize = 5;
			txt.TextAlign = HorizontalAlignment.Left;
			// The ticks must exist before RoundTimespan takes the remainder.
			CalculateRoundingTicks();
			RoundTimespan();
			FormatValue();
		}
		#endregion

		private void CalculateRoundingTicks()
		{
			// Methode für die Berechnung der Ticks (100ns)
			switch (_RoundingUnit) {
			case enmTimeSpanRoundingUnit.Millisecond:
				_RoundingTicks = _RoundingSize * TimeSpan.TicksPerMillisecond;
				break;

			case enmTimeSpanRoundingUnit.Second:
				_RoundingTicks = _RoundingSize * TimeSpan.TicksPerSecond;
                break;
				case enmTimeSpanRoundingUnit.Minute:
				_RoundingTicks = _RoundingSize * TimeSpan.TicksPerMinute;
                break;
				case enmTimeSpanRoundingUnit.Hour:
				_RoundingTicks = _RoundingSize * TimeSpan.TicksPerHour;
                break;

                default:
				_RoundingTicks = _RoundingSize * TimeSpan.TicksPerSecond;
                break;
			}
			RoundTimespan();
		}

		private void RoundTimespan()
		{
			// Clamps to maxValue first and then to minValue, so minValue wins if the limits cross.
			_TimeSpan = TimeSpan.FromTicks(Math.Min(_TimeSpan.Ticks, _maxValue.Ticks));
			_TimeSpan = TimeSpan.FromTicks(Math.Max(_TimeSpan.Ticks, _minValue.Ticks));
			// Das TimeSpan auf den Unit, der im RoundingOff als Integer angegeben wurde, runden
			long rest = _TimeSpan.Ticks % _RoundingTicks;
			// Truncates to the step. With a 5-minute step, 7:40 leaves a rest of 2:40 and becomes
			// 5:00. With a rounding type other than CutOff, that rest exceeds half a step and
			// lifts the value to 10:00.
			_TimeSpan = TimeSpan.FromTicks(_TimeSpan.Ticks - rest);
			// Auf- Ab-runden in Abhängigkeit vom Typ
			if (_RoundingType != enmTimeSpanRoundingType.CutOff) {
				// Only a remainder strictly above half a step rounds up. With a 5-minute step,
				// 2:30 stays at zero and 2:31 goes to 5:00.
				if (rest > (_RoundingTicks / 2))
					_TimeSpan = TimeSpan.FromTicks(_TimeSpan.Ticks + _RoundingTicks);
			}
			// Rounding may step past a limit; one step back brings it inside.
			if (_TimeSpan < _minValue) _TimeSpan = TimeSpan.FromTicks(_TimeSpan.Ticks + _RoundingTicks);
			if (_TimeSpan > _maxValue) _TimeSpan = TimeSpan.FromTicks(_TimeSpan.Ticks - _RoundingTicks);
		}

		private void FormatValue()
		{
			StringBuilder b = new StringBuilder();
			int days, hours, minutes;
			// Six spaces are appended later when the text is centered or right aligned with the
			// button visible, so the text ends before the button at the right edge.
			bool withbutton = btn.Visible && (txt.TextAlign == HorizontalAlignment.Center || txt.TextAlign == HorizontalAlignment.Right);
			// Only these three exact values get replacement text; any other value is formatted as
			// numbers.
			if (_TimeSpan == TimeSpan.MinValue) {
				b.Append(_MinValueReplacement);
			} else if (_TimeSpan == TimeSpan.Zero) {
				b.Append(_ZeroReplacement);
			} else if (_TimeSpan == TimeSpan.MaxValue) {
				b.Append(_MaxValueReplacement);
			} else {
				days = _TimeSpan.Days;
				hours = _TimeSpan.Hours;
				minutes = _TimeSpan.Minutes;

				// For example, 1 day 2 h 5 min shows as 1.02:05 with ShowDays and as 26:05 without
				// it. Otherwise, hours and minutes are shown as HH:mm.
				if (days > 0) {
					if (_ShowDays) {
						b.AppendFormat("{0}.{1:00}:{2:00}", days, hours, minutes);
					} else {
						b.AppendFormat("{0}:{1:00}", days * 24 + hours, minutes);
					}
				} else {
					b.AppendFormat("{0:00}:{1:00}", hours, minutes);
				}

				// A rounding unit finer than minutes keeps seconds (or milliseconds), so they are
				// shown then too and re-reading the text does not drop them.
				if (_ShowSeconds || _RoundingUnit == enmTimeSpanRoundingUnit.Second || _RoundingUnit == enmTimeSpanRoundingUnit.Millisecond) {
					b.AppendFormat(":{0:00}", _TimeSpan.Seconds);
				}

				if (_ShowMilliseconds || _RoundingUnit == enmTimeSpanRoundingUnit.Millisecond) {
					b.AppendFormat(".{0:000}", _TimeSpan.Milliseconds);
				}
			}

			if (withbutton) {
				b.Append(' ',6);
			}

			txt.Text = b.ToString();
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Any exception from parsing cancels validation. Every parse runs before _TimeSpan is
			// assigned, so the old value stays and the finally block writes it back into the text.
			try {
				string val = txt.Text.Trim();
				if (val.Contains(":")) {
					TimeSpan ts;
					// TryParse fails for hour fields above 23, e.g. "26:30", which then goes to
					// the manual split below.
					if (TimeSpan.TryParse(val, out ts)) {
						// TimeSpan ist egal welches Format in den UI angegeben wurde aslso lass ich hier C#
						//  bzw. den CLR dotnet-Framework die TimeSpan-String verarbeiten
						_TimeSpan = ts;
					} else {
						// For example, "26:30" splits into "26" and "30", and StringToHour gives
						// 26, so the value becomes 1 day 2:30. Text with more than three parts
						// falls to the default and keeps only the hours.
						string[] v = val.Split(':');
						int hours, minutes;
						double seconds;
						switch (v.Length) {
						case 3:
							hours = StringToHour(v[0]);
							minutes = int.Parse(v[1]);
							// Seconds may carry the milliseconds written after a dot, e.g. "26:00:00.500".
							seconds = double.Parse(v[2], CultureInfo.InvariantCulture);
							break;
						case 2:
							hours = StringToHour(v[0]);
							minutes = int.Parse(v[1]);
							seconds = 0;
							break;
						default:
							hours = StringToHour(v[0]);
							minutes = 0;
							seconds = 0;
							break;
						}
						_TimeSpan = new TimeSpan(hours, minutes, 0) + TimeSpan.FromSeconds(seconds);
					}
				} else {
					// These comparisons are exact and case-sensitive. Text matching none of them
					// goes to double.Parse, which throws on empty or non-numeric text and so
					// cancels validation.
					if (val == _ZeroReplacement) {
						_TimeSpan = TimeSpan.Zero;
					} else if (val == _MinValueReplacement) {
						// Typing the min or max replacement gives the configured limit, not
						// TimeSpan.MinValue or TimeSpan.MaxValue.
						_TimeSpan = _minValue;
					} else if (val == _MaxValueReplacement) {
						_TimeSpan = _maxValue;
					} else {
						// Plain numbers are read in DefaultUnit and may be fractional. With Hour,
						// "1.5" gives 01:30. The decimal point is the '.' that may be typed, whatever
						// the culture.
						double num = double.Parse(val, CultureInfo.InvariantCulture);
						switch (_DefaultUnit) {
						case enmTimeSpanDefaultUnit.Millisecond:
							_TimeSpan = TimeSpan.FromMilliseconds(num);
							break;

						case enmTimeSpanDefaultUnit.Second:
							_TimeSpan = TimeSpan.FromSeconds(num);
                            break;
						case enmTimeSpanDefaultUnit.Minute:
							_TimeSpan = TimeSpan.FromMinutes(num);
                            break;
						case enmTimeSpanDefaultUnit.Hour:
							_TimeSpan = TimeSpan.FromHours(num);
                            break;

                        default:
							_TimeSpan = TimeSpan.FromDays(num);
                            break;
						}
					}
				}
			}
			catch {
				e.Cancel = true;
			}
			finally {
				// Runs on success and failure alike. The value is clamped and rounded and the text
				// rewritten, then Validating handlers run through base.OnValidating and may still
				// cancel. ValueChanged fires only if nothing cancelled, even when the value is
				// unchanged.
				RoundTimespan();
				FormatValue();
				base.OnValidating(e);
				if (!e.Cancel) EventValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Turns "d.h" into total hours: "1.26" gives 24 + 26 = 50 and ".5" gives 5. A single part
		/// is plain hours, and two or more dots give 0. int.Parse throws on other text, and
		/// OnValidating turns that into a cancel.
		/// </summary>
		private static int StringToHour(string s)
		{
			string[] v = s.Split(new[] { '.' });
			int ret;
			switch (v.Length) {
			case 2:
				int days_hours = (string.IsNullOrEmpty(v[0]) ? 0 : int.Parse(v[0])) * 24;
				days_hours += (string.IsNullOrEmpty(v[1]) ? 0 : int.Parse(v[1]));
				ret = days_hours;
				break;
			case 1:
				ret = (string.IsNullOrEmpty(v[0]) ? 0 : int.Parse(v[0]));
				break;
			default:
				ret = 0;

				break;
			}
			return ret;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// The constructor forwards the inner text box's KeyPress here with the same event
			// args, so setting Handled stops the character from reaching the text box.
			base.OnKeyPress(e);
			// Only digits, '.' and ':' may be typed; control keys such as backspace and the
			// clipboard keys pass.
			if (!char.IsControl(e.KeyChar) && "0123456789.:".IndexOf(e.KeyChar) == -1)
				e.Handled = true;
		}

		private void btn_Click(System.Object sender, System.EventArgs e)
		{
			// Zeige eine Listbox mit möglichen Zeiten, hierbei die aktuelle Zeit anhand von RoundingUnit und RoundingSize herleiten
			// Die aktuellen Zeiten sind von minvalue bis maxvalue. Aufwärts zählen!
			TimeSpan step;
			// The step follows RoundingUnit and RoundingSize; Millisecond falls to the default of
			// one second.
			switch (_RoundingUnit) {
			case enmTimeSpanRoundingUnit.Hour:
				step = TimeSpan.FromHours(_RoundingSize);
				break;
			case enmTimeSpanRoundingUnit.Minute:
				step = TimeSpan.FromMinutes(_RoundingSize);
				break;
			case enmTimeSpanRoundingUnit.Second:
				step = TimeSpan.FromSeconds(_RoundingSize);
				break;
			default:
				step = TimeSpan.FromSeconds(1);
				break;
			}

			var times = new List<TimeSpan>();
			// The upper limit is inclusive. With the default limits of 0 and 365 days and a
			// 5-minute step, the list holds 365 × 288 + 1 = 105,121 entries.
			for (TimeSpan t = _minValue; t <= _maxValue; t += step) {
				times.Add(t);
			}

			// Position
			Point pt = new Point(this.Left, this.Top);
			// Left and Top are relative to the parent, so the parent converts them to screen
			// coordinates. Without a parent, the control converts them itself.
			Control parent = this.Parent ?? this;
			pt = parent.PointToScreen(pt);

			using (var popup = new lstSelectTime(times, Value, pt)) {
				if (popup.ShowDialog() == DialogResult.OK) {
					// The chosen time goes through RoundTimespan like typed input, so it is
					// clamped and snapped before it is shown and before ValueChanged is raised.
					_TimeSpan = popup.SelectedTime;
					RoundTimespan();
					FormatValue();
					EventValueChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the text box that fills the control and the small flat button at its right edge.
		/// btn is added to Controls before txt, which puts it in front so it stays visible over the
		/// text box. The constructor later sets TextAlign back to Left.
		/// </summary>
		private void InitializeComponent()
		{
			this.txt = new TextBox();
			this.btn = new Button();
			this.SuspendLayout();
			//
			// txt
			//
			this.txt.Dock = DockStyle.Fill;
			this.txt.Location = new Point(0, 0);
			this.txt.Margin = new Padding(0);
			this.txt.Name = "txt";
			this.txt.Size = new Size(79, 20);
			this.txt.TabIndex = 0;
			this.txt.TextAlign = HorizontalAlignment.Center;
			//
			// btn
			//
			this.btn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btn.BackColor = Color.Transparent;
			this.btn.FlatAppearance.BorderColor = SystemColors.Window;
			this.btn.FlatAppearance.BorderSize = 0;
			this.btn.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.btn.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.btn.FlatStyle = FlatStyle.Flat;
			this.btn.Image = zalvoLix.Library.Properties.Resources.Stopwatch;
			this.btn.Location = new Point(60, 2);
			this.btn.Margin = new Padding(0, 3, 3, 0);
			this.btn.Name = "btn";
			this.btn.Size = new Size(14, 14);
			this.btn.TabIndex = 1;
			this.btn.TabStop = false;
			this.btn.UseVisualStyleBackColor = false;
			this.btn.Click += new EventHandler(this.btn_Click);
			//
			// TimeSpanBox
			//
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.btn);
			this.Controls.Add(this.txt);
			this.Name = "TimeSpanBox";
			this.Size = new Size(79, 20);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
