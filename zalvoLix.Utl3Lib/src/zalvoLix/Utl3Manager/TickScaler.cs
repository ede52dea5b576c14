using zalvoLix.Library.Controls;
using zalvoLix.Library.Traceing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace zalvoLix.Utl3Manager
{
    /// <summary>
    /// One tick level of a LinearScale: ticks on every multiple of Gap within the owner's value
    /// range. A tick that a coarser level already draws is left to that level. The level shows
    /// nothing when its ticks would be closer than MaxDensity pixels.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TickScaler
    {
        /// <summary>
        /// Default gaps by position: the finest level gets the last one.
        /// </summary>
        private static readonly float[] s_DefaultGaps = { 10f, 5f, 1f, 0.1f };

        public event EventHandler ScaleChanged;

        private readonly LinearScale m_Owner;
        private readonly List<TickScaler> m_CoarserLevels;
        private readonly CTickScale m_TickScale;
        private readonly CTickGraph m_TickGraph;
        private float m_Gap;
        private int m_MaxDensity;
        private string m_Format;
        private bool m_EnableTicks;
        private bool m_Initializing = false;

        public TickScaler(LinearScale owner, List<TickScaler> coarserLevels)
        {
            m_Owner = owner;
            m_CoarserLevels = coarserLevels;
            int level = Math.Min(coarserLevels.Count, s_DefaultGaps.Length - 1);
            m_Gap = s_DefaultGaps[level];
            m_MaxDensity = 5;
            m_Format = "G";
            m_EnableTicks = true;
            m_TickScale = new CTickScale();
            // Coarser levels get longer ticks: 8, 6, 4 and 2 pixels outside.
            m_TickScale.Initialize(0, 8 - 2 * level, 1);
            m_TickScale.TickScaleChanged += (s, e) => RaiseScaleChanged();
            m_TickGraph = new CTickGraph();
            m_TickGraph.TickGraphChanged += (s, e) => RaiseScaleChanged();
        }

        public string Name { get; set; }

        [Description("Distance between two ticks, in value units")]
        public float Gap
        {
            get { return m_Gap; }
            set { m_Gap = value; RaiseScaleChanged(); }
        }

        [Description("Fewest pixels between two ticks; closer ticks are not shown")]
        public int MaxDensity
        {
            get { return m_MaxDensity; }
            set { m_MaxDensity = value; RaiseScaleChanged(); }
        }

        [Description("Number format of the labels; empty means no labels")]
        public string Format
        {
            get { return m_Format; }
            set { m_Format = value; RaiseScaleChanged(); }
        }

        [Description("Draws the ticks, labels and graph lines of this level")]
        public bool EnableTicks
        {
            get { return m_EnableTicks; }
            set { m_EnableTicks = value; RaiseScaleChanged(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CTickScale TickScale
        {
            get { return m_TickScale; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CTickGraph TickGraph
        {
            get { return m_TickGraph; }
        }

        /// <summary>
        /// The tick values within the owner's current range, coarser levels' ticks left out. Empty
        /// when the level is off or its ticks would be too close.
        /// </summary>
        [Browsable(false)]
        public List<float> ListTick
        {
            get
            {
                var list = new List<float>();
                if ( !IsShown ) return list;
                float min = Math.Min(m_Owner.MinValue, m_Owner.MaxValue);
                float max = Math.Max(m_Owner.MinValue, m_Owner.MaxValue);
                // The small allowance keeps ticks on the range ends despite float rounding.
                long first = (long)Math.Ceiling(min / (double)m_Gap - 1e-6);
                long last = (long)Math.Floor(max / (double)m_Gap + 1e-6);
                for ( long k = first; k <= last; k++ )
                {
                    double value = k * (double)m_Gap;
                    if ( !m_CoarserLevels.Exists(coarser => coarser.HasTickAt(value)) )
                    {
                        list.Add((float)value);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Pixels between two ticks of this level.
        /// </summary>
        private double GapPx
        {
            get
            {
                float range = Math.Abs(m_Owner.MaxValue - m_Owner.MinValue);
                if ( range == 0 ) return 0;
                return m_Gap * (m_Owner.Height - m_Owner.Padding.Vertical) / (double)range;
            }
        }

        private bool IsShown
        {
            get { return m_EnableTicks && (m_Gap > 0) && (GapPx >= Math.Max(m_MaxDensity, 1)); }
        }

        private bool HasTickAt(double value)
        {
            if ( !IsShown ) return false;
            double steps = value / m_Gap;
            return Math.Abs(steps - Math.Round(steps)) < 1e-6;
        }

        /// <summary>
        /// The mapping CtlUtlDatasetGraph uses: MinValue at the bottom padding, MaxValue at the
        /// top padding.
        /// </summary>
        private float ValueToPx(float value)
        {
            return m_Owner.Height - m_Owner.Padding.Bottom
                - (value - m_Owner.MinValue) * (m_Owner.Height - m_Owner.Padding.Vertical) / (m_Owner.MaxValue - m_Owner.MinValue);
        }

        /// <summary>
        /// Inside ticks go right of the baseline, outside ticks go left.
        /// </summary>
        public void DrawTicks(Graphics g, float xBaseline)
        {
            try
            {
                using ( var pen = new Pen(m_TickScale.Color, m_TickScale.Width) )
                {
                    pen.StartCap = LineCap.Flat;
                    pen.EndCap = LineCap.Flat;
                    foreach ( float value in ListTick )
                    {
                        float y = ValueToPx(value);
                        g.DrawLine(pen, xBaseline + m_TickScale.Inside, y, xBaseline - m_TickScale.Outside, y);
                    }
                }
            }
            catch ( Exception ex )
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Labels go left of the longest outside tick of all levels, so they line up. Each label
        /// gets one gap of room, so labels of all levels together never overlap.
        /// </summary>
        public void DrawLabels(Graphics g, float xBaseline)
        {
            if ( string.IsNullOrEmpty(m_Format) ) return;
            try
            {
                int maxOutside = 0;
                foreach ( var scaler in m_Owner.arrTickScaler )
                {
                    maxOutside = Math.Max(maxOutside, scaler.TickScale.Outside);
                }
                float halfGap = (float)(GapPx / 2);
                using ( var brush = new SolidBrush(m_Owner.ForeColor) )
                {
                    foreach ( float value in ListTick )
                    {
                        float y = ValueToPx(value);
                        var label = new CLabelInfo(value.ToString(m_Format), y - halfGap, y, y + halfGap,
                            enmLabelParalPosition.CenteredTick, enmLabelOrientation.Orthogonal, enmScaleType.YScale, false);
                        label.CalculateSizeAndLocation(g, m_Owner.Font, xBaseline - maxOutside);
                        if ( !label.IsDisabled )
                        {
                            g.DrawString(label.LabelText, m_Owner.Font, brush, label.Location);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Holds back ScaleChanged until EndInit. EndInit raises nothing: the owner's EndInit runs
        /// the one update.
        /// </summary>
        public void BeginInit()
        {
            m_Initializing = true;
        }

        public void EndInit()
        {
            m_Initializing = false;
        }

        public override string ToString()
        {
            return Name;
        }

        private void RaiseScaleChanged()
        {
            if ( !m_Initializing && (ScaleChanged != null) )
            {
                ScaleChanged(this, EventArgs.Empty);
            }
        }
    }
}
