/*
 * Holds a float in a text box, clamped to the range minValue to maxValue and optionally snapped to
 * multiples of RoundingSize, and shows it as text using Format. Every property setter runs the
 * current value through RoundFloat and then FormatValue, so changing a limit or a rounding setting
 * adjusts and redisplays the value at once. Typed text is only committed when the box validates,
 * and key presses are filtered to number characters. ValueChanged fires from RoundFloat whenever
 * the stored value actually changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
	/// <summary>
	/// Summary description for FloatBox.
	/// </summary>
	public class FloatBox : System.Windows.Forms.TextBox
	{
		/// <summary>
		/// Raised only by RoundFloat, when the stored value differs from the one before; typing
		/// alone does not raise it.
		/// </summary>
		public event System.EventHandler ValueChanged;

		#region private Fields
		private float	m_Value;
		private float	m_minValue;
		private float	m_maxValue;
		private float	m_RoundingSize;
		private string	m_Format = "#0.00";
		private enmRoundingType	m_RoundingType;
		#endregion


		private System.ComponentModel.IContainer components = null;

		#region public Properties

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(0f)]
		public float Value 
		{
			get {return m_Value;}
			set 
			{
				// The stored value can differ from the value assigned, because it is clamped and
				// rounded first.
				RoundFloat(value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(float.MinValue)]
		[RefreshProperties(RefreshProperties.All)]
		public float minValue 
		{
			get {return m_minValue;}
			set 
			{
				m_minValue=value;
				RoundFloat(m_Value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(float.MaxValue)]
		[RefreshProperties(RefreshProperties.All)]
		public float maxValue 
		{
			get {return m_maxValue;}
			set 
			{
				m_maxValue=value;
				RoundFloat(m_Value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("0: Keine Rundung; >0: Rundung")]
		[DefaultValue(0f)]
		[RefreshProperties(RefreshProperties.All)]
		public float RoundingSize 
		{
			get {return m_RoundingSize;}
			set 
			{
				if (value < 0) 
				{
					throw new System.Exception("RoundingSize muss grösser oder gleich 0 sein");
				}
				m_RoundingSize=value;
				RoundFloat(m_Value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(enmRoundingType.CutOff)]
		[RefreshProperties(RefreshProperties.All)]
		public enmRoundingType RoundingType 
		{
			get {return m_RoundingType;}
			set 
			{
				m_RoundingType=value;
				RoundFloat(m_Value);
				FormatValue();
			}
		}
		
		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue("#0.00")]
		[RefreshProperties(RefreshProperties.All)]
		public string Format
		{
			get  {return m_Format;}
			set 
			{
				m_Format=value;
				FormatValue();
			}
		}
		#endregion

		#region Constructors and Destructors
		public FloatBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_minValue		= float.MinValue;
			m_maxValue		= float.MaxValue;
			m_RoundingSize	= 0;
			m_RoundingType	= enmRoundingType.CutOff;

			// No handler can be attached yet, so this first rounding raises no event.
			RoundFloat(0);
		}

		#endregion

		#region private Methods
		/// <summary>
		/// Rundet m_Value entsprechend den Rundungsparametern auf bzw ab
		/// auch die Ober- und Untergrenze werden eingehalten
		/// </summary>
		private void RoundFloat(float newValue)
		{
			// Clamps first and snaps afterwards. With size 0.25, 1.3 has a remainder of 0.05 and
			// cuts off to 1.25. With Nearest, 1.4 has a remainder of 0.15, which is more than
			// 0.125, so it becomes 1.5. Because % keeps the sign of the dividend, -1.3 cuts off
			// toward zero, to -1.25.
			float oldVal=m_Value;
			m_Value=Math.Min(newValue,m_maxValue);
			m_Value=Math.Max(m_Value,m_minValue);
			if (m_RoundingSize > 0)
			{
				float Difference=m_Value % m_RoundingSize;
				m_Value -= Difference;
				if (m_RoundingType==enmRoundingType.Nearest)
				{
					if (Math.Abs(Difference) > m_RoundingSize/2)
					{
						m_Value += Math.Sign(Difference) * m_RoundingSize;
					}
				}
				// Snapping can push the value past a limit that is not itself a multiple of the
				// size. For example, with min 0.1 and size 0.25, 0.1 snaps to 0 and is moved back
				// up one step to 0.25.
				if (m_Value < m_minValue) m_Value += m_RoundingSize;
				if (m_Value > m_maxValue) m_Value -= m_RoundingSize;
			}
			if ((ValueChanged!=null) && (oldVal!=m_Value)) 
			{
				ValueChanged(this,EventArgs.Empty);
			}
		}

		private void FormatValue() 
		{
			try
			{
				// A format string that ToString rejects leaves m_Value unchanged and only replaces
				// the shown text.
				Text = m_Value.ToString(m_Format);
			} 
			catch
			{
				Text="invalid Format";
			}
		}
		#endregion

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Validating handlers run before the typed text is parsed, so during validation they
			// still see the previous Value.
			base.OnValidating(e);
			float val;
			// Parsing uses the current culture and accepts exponent notation. Text that does not
			// parse rounds the previous value again, and FormatValue then overwrites the text.
			if (float.TryParse(this.Text,out val))
			{
				RoundFloat(val);
			} else 
			{
				RoundFloat(m_Value);
			}
			FormatValue();
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			// The minus sign can only be typed when negative values are allowed. Filtering covers
			// typed keys only; pasted text is handled at validation.
			if (m_minValue >=0 ) 
			{
				// The culture's decimal separator, which parsing and formatting use, and exponent
				// letters are allowed so that values like 1.5e3 can be typed.
				if (("0123456789eE\b" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).IndexOf(e.KeyChar)==-1) e.Handled=true;
			} else 
			{
				if (("-0123456789eE\b" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).IndexOf(e.KeyChar)==-1) e.Handled=true;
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
