/*
 * Paints a vertical linear axis as a WinForms control: four tick scalers draw ticks and labels
 * against a baseline near the right edge, and a caption runs rotated along the left edge. Each
 * scaler is given the list of scalers created before it. A change to any scaler, to the value
 * range, to the padding or to the size goes through UpdateScales, which raises LinearScaleChanged
 * and repaints. During designer initialization the range setters skip that step until EndInit,
 * which ends init on every scaler and then updates once.
 */
using zalvoLix.Library.Traceing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
 
namespace zalvoLix.Utl3Manager
{
    public class LinearScale : Control, ISupportInitialize
    {
        /// <summary>
        /// Raised only from UpdateScales, with EventArgs.Empty, just before the control invalidates
        /// itself.
        /// </summary>
        public event EventHandler<EventArgs> LinearScaleChanged;

        /// <summary>
        /// Always holds four scalers, and indices 0 to 3 match the TickScaler properties below;
        /// arrTickScaler returns this same array instance, so callers can replace its entries.
        /// </summary>
        private readonly TickScaler[] m_arrTickScaler;
        private float m_MinValue;
        private float m_MaxValue;
        private int m_BaselineWidth;
        private Color m_BaselineColor;
        private string m_Caption;
        /// <summary>
        /// While true, the property setters only store their value, with no update and no repaint.
        /// </summary>
        private bool m_Initializing = false;

        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // LinearScale
            ResumeLayout(false);
        } 

        public LinearScale()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);

            // Creation order matters: each scaler receives a list of every scaler at a lower
            // index.
            m_arrTickScaler = new TickScaler[4];

            var bigGap = new TickScaler(this, new List<TickScaler>()) { Name = "TickScalerBigGap" };
            // Each scaler's ScaleChanged goes to UpdateScales, so a change in any one scaler
            // notifies listeners and repaints the whole axis.
            bigGap.ScaleChanged += (a, b) => UpdateScales();
            m_arrTickScaler[0] = bigGap;

            var mainGap = new TickScaler(this, new List<TickScaler>() { bigGap }) { Name = "TickScalerMainGap" };
            mainGap.ScaleChanged += (a, b) => UpdateScales();
            m_arrTickScaler[1] = mainGap;

            var smallGap = new TickScaler(this, new List<TickScaler>() { bigGap, mainGap }) { Name = "TickScalerSmallGap" };
            smallGap.ScaleChanged += (a, b) => UpdateScales();
            m_arrTickScaler[2] = smallGap;

            var verysmallGap = new TickScaler(this, new List<TickScaler>() { bigGap, mainGap, smallGap }) { Name = "TickScalerVerysmallGap" };
            verysmallGap.ScaleChanged += (a, b) => UpdateScales();
            m_arrTickScaler[3] = verysmallGap;
        }

        [Category("LinearAxis")]
        public float MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                // Range changes made between BeginInit and EndInit are applied by the single
                // UpdateScales call in EndInit.
                if ( !m_Initializing )
                {
                    UpdateScales();
                    Invalidate();
                }
            }
        }

        [Category("LinearAxis")]
        public float MinValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                if ( !m_Initializing )
                {
                    UpdateScales();
                    Invalidate();
                }
            }
        }

        [Category("LinearAxis")]
        public int BaselineWidth
        {
            get { return m_BaselineWidth; }
            set
            {
                // Baseline width, color and caption only affect drawing, so they repaint without
                // raising LinearScaleChanged.
                m_BaselineWidth = value;
                if ( !m_Initializing )
                {
                    Invalidate();
                }
            }
        }

        [Category("LinearAxis")]
        public Color BaselineColor
        {
            get { return m_BaselineColor; }
            set
            {
                m_BaselineColor = value;
                if ( !m_Initializing )
                {
                    Invalidate();
                }
            }
        }

        [Category("LinearAxis")]
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                if ( !m_Initializing )
                {
                    Invalidate();
                }
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Category("LinearAxis")]
        public TickScaler[] arrTickScaler
        {
            get { return m_arrTickScaler; }
        }

        /// <summary>
        /// Content serialization makes the designer write this scaler's properties instead of
        /// assigning a new object, because the property has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("LinearAxis")]
        public TickScaler TickScalerBigGap
        {
            get { return m_arrTickScaler[0]; }
        }

        [Category("LinearAxis")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TickScaler TickScalerMain
        {
            get { return m_arrTickScaler[1]; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("LinearAxis")]
        public TickScaler TickScalerSmallGap
        {
            get { return m_arrTickScaler[2]; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("LinearAxis")]
        public TickScaler TickScalerVerysmallGap
        {
            get { return m_arrTickScaler[3]; }
        }

        void ISupportInitialize.BeginInit()
        {
            foreach ( var scaler in m_arrTickScaler )
            {
                scaler.BeginInit();
            }
            // The scalers enter init before this control's flag is set, and in EndInit they leave
            // it before the flag is cleared.
            m_Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            foreach ( var scaler in m_arrTickScaler )
            {
                scaler.EndInit();
            }
            m_Initializing = false;
            // UpdateScales itself does not check m_Initializing, so resize or scaler events during
            // init still reach it.
            UpdateScales();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // With an empty range (MinValue equal to MaxValue) only the base painting is done,
            // with no ticks, baseline, labels or caption.
            if ( m_MinValue == m_MaxValue ) return;
            try
            {
                pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                // draw ticks
                int iMaxTicksInside = 0;
                foreach ( var scaler in m_arrTickScaler )
                {
                    iMaxTicksInside = Math.Max(iMaxTicksInside, scaler.TickScale.Inside);
                }

                // The baseline is moved left by the largest Inside value of any scaler, for
                // example Width 100, Padding.Right 5 and a largest Inside of 8 give xBaseline 87.
                float xBaseline = Width - Padding.Right - iMaxTicksInside;

                foreach ( var scaler in m_arrTickScaler )
                {
                    // Ticks are drawn before the baseline, so the baseline line is painted over
                    // them, and labels come after both.
                    scaler.DrawTicks(pe.Graphics, xBaseline);
                }

                // draw baseline and caption
                using ( var baselinePen = new Pen(BaselineColor, BaselineWidth) )
                {
                    // Flat caps make the line end exactly at Padding.Top and at Height minus
                    // Padding.Bottom, with no extension past them.
                    baselinePen.EndCap = LineCap.Flat;
                    baselinePen.StartCap = LineCap.Flat;

                    pe.Graphics.DrawLine(baselinePen, xBaseline, Padding.Top,
                        xBaseline, (Height - Padding.Bottom));
                    baselinePen.Dispose();
                }

                // draw labels
                foreach ( var scaler in m_arrTickScaler)
                {
                    scaler.DrawLabels(pe.Graphics, xBaseline);
                }

                // The width is the padded height because the rotation below turns the rectangle's
                // x axis to point up the control; the height is one font line.
                var captionRectangle = new RectangleF(0, 0, (Height - Padding.Vertical), Font.Height);
                var captionFormat = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
                pe.Graphics.ResetTransform();
                // The origin moves to the bottom-left corner inside the padding, and the 270
                // degree rotation makes text read from bottom to top, centered along the padded
                // height.
                pe.Graphics.TranslateTransform(Padding.Left, Height - Padding.Bottom);
                pe.Graphics.RotateTransform(270);
                pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                pe.Graphics.DrawString(m_Caption, Font, Brushes.Black, captionRectangle, captionFormat);
                captionFormat.Dispose();
            }
            catch ( Exception ex )
            {
                // Painting errors are traced and swallowed, so a failure part way through leaves
                // the control partly drawn.
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            // Padding and size both change where the baseline and caption fall, so listeners are
            // notified and the control repaints.
            UpdateScales();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScales();
        }

        private void UpdateScales()
        {
            try
            {
                // When no handler is attached, the event is skipped and the control still
                // invalidates.
                if ( LinearScaleChanged != null )
                {
                    LinearScaleChanged(this, EventArgs.Empty);
                }
                Invalidate();
            }
            catch ( Exception ex )
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }
    }
}
