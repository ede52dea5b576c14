/*
 * Holds an int in a text box, clamped to the range minValue to maxValue and snapped to multiples
 * of RoundingSize. Every setter runs the current value through RoundInteger and then FormatValue.
 * Before clamping, RoundInteger raises OutOfRange, and a handler can cancel it to keep the
 * previous value unchanged. Typed text is committed during validation, and Validating handlers
 * that cancel roll the value back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
	/// <summary>
	/// Summary description for IntegerBox.
	/// </summary>
	public class IntegerBox : System.Windows.Forms.TextBox
	{
		public event System.EventHandler ValueChanged;
		/// <summary>
		/// Raised before a value below minValue or above maxValue is clamped. If a handler sets
		/// Cancel, the stored value stays as it was.
		/// </summary>
		public event System.EventHandler<OutOfRangeEventArgs> OutOfRange;

		#region private Fields
		private int			m_Value;
		private int			m_minValue;
		private int			m_maxValue;
		/// <summary>
		/// Stays at 1 or more, so the % in RoundInteger never divides by zero; a size of 1 leaves
		/// every value unchanged.
		/// </summary>
		private int			m_RoundingSize;
		private enmRoundingType	m_RoundingType;
		#endregion

		private System.ComponentModel.IContainer components = null;

		#region public Properties

		[Category("Domain specifics")]
		[Description("")]
		public int Value 
		{
			get {return m_Value;}
			set 
			{
				RoundInteger(value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(Int32.MinValue)]
		[RefreshProperties(RefreshProperties.All)]
		public int minValue 
		{
			get {return m_minValue;}
			set 
			{
				m_minValue=value;
				RoundInteger(m_Value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(Int32.MaxValue)]
		[RefreshProperties(RefreshProperties.All)]
		public int maxValue 
		{
			get {return m_maxValue;}
			set 
			{
				m_maxValue=value;
				RoundInteger(m_Value);
				FormatValue();
			}
		}

		[Category("Domain specifics")]
		[Description("")]
		[DefaultValue(1)]
		[RefreshProperties(RefreshProperties.All)]
		public int RoundingSize 
		{
			get {return m_RoundingSize;}
			set 
			{
				if (value <= 0) 
				{
					throw new System.Exception("Die Eigenschaft 'RoundingSize' muss > 0 sein");
				}
				m_RoundingSize=value;
				RoundInteger(m_Value);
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
				RoundInteger(m_Value);
				FormatValue();
			}
		}
		
		#endregion

		#region Constructors and Destructors
		public IntegerBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_minValue		= Int32.MinValue;
			m_maxValue		= Int32.MaxValue;
			m_RoundingSize	= 1;
			m_RoundingType	= enmRoundingType.CutOff;

			RoundInteger(0);
		}

        #endregion

		#region private Methods
		private void RoundInteger(int newValue)
		{
			// When a handler cancels, the method returns early, so neither m_Value nor
			// ValueChanged is touched.
			int oldVal=m_Value;
			if (newValue < m_minValue)
			{
				OutOfRangeEventArgs e=new OutOfRangeEventArgs(enmTypeOutOfRange.Below,newValue,m_minValue,m_maxValue);
				if (OutOfRange != null) OutOfRange(this,e);
				if (e.Cancel)
				{
					return;
				} else 
				{
					newValue=m_minValue;
				}
			}
			if (newValue > m_maxValue)
			{
				OutOfRangeEventArgs e=new OutOfRangeEventArgs(enmTypeOutOfRange.Above,newValue,m_minValue,m_maxValue);
				if (OutOfRange != null) OutOfRange(this,e);
				if (e.Cancel)
				{
					return;
				} else 
				{
					newValue=m_maxValue;
				}
			}
			m_Value=newValue;
			// Integer % truncates toward zero, so CutOff moves values toward zero: with size 10,
			// 27 becomes 20 and -27 becomes -20.
			int Difference=m_Value % m_RoundingSize;
			m_Value -= Difference;
			if (m_RoundingType==enmRoundingType.Nearest)
			{
				// Mathematical rounding goes away from zero only when the remainder is more than
				// half: with size 10, 16 becomes 20 but 15 stays 10, and -8 with size 5 gives -10.
				if (Math.Abs(Difference) > m_RoundingSize/2)
				{
					m_Value += Math.Sign(Difference) * m_RoundingSize;
				}
			}
			// Moves the value back inside the range by one step when snapping has pushed it past a
			// limit. With min 3 and size 5, 3 snaps to 0 and is raised to 5.
			if (m_Value < m_minValue) m_Value += m_RoundingSize;
			if (m_Value > m_maxValue) m_Value -= m_RoundingSize;

			if ((ValueChanged!=null) && (oldVal!=m_Value)) 
			{
				ValueChanged(this,EventArgs.Empty);
			}
		}

		private void FormatValue() 
		{
			Text = m_Value.ToString();
		}

		#endregion

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			int val;
			int oldVal=m_Value;
			// The typed value is applied before base.OnValidating, so Validating handlers see the
			// new Value. If a handler cancels, the value from before is reapplied, and
			// ValueChanged can then fire twice.
			if (int.TryParse(this.Text,out val))
			{
				RoundInteger(val);
				base.OnValidating(e);
				if (e.Cancel) RoundInteger(oldVal);
			} else 
			{
				// Text that does not parse as an int keeps the current value, and FormatValue then
				// overwrites the text.
				RoundInteger(m_Value);
			}
			FormatValue();
        }

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			// Only digits and backspace are let through, plus a minus sign when negatives are
			// allowed. A misplaced minus sign fails TryParse at validation.
			if (m_minValue >=0 ) 
			{
				if ("0123456789\b".IndexOf(e.KeyChar)==-1) e.Handled=true;
			} else 
			{
				if ("-0123456789\b".IndexOf(e.KeyChar)==-1) e.Handled=true;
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
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
