/*
 * Keeps the settings, range and drawing for one level of a date/time axis, and writes its settings
 * to XML and reads them back. A derived class overrides SetDateTimeRange, calls the base to store
 * the range and pixel span, and then fills m_arrTicks; DrawTicks and DrawLabels read both, so the
 * range must be set before drawing. Every property setter, Initialize, and the change events of
 * the nested TickScale and TickGraph objects lead into the one ScaleChanged event. DrawLabels
 * shares a ref offset with the other levels, so each level stacks its labels beyond those drawn
 * before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     One level of a date/time axis. A derived class puts its majors into m_arrTicks in
    ///     SetDateTimeRange; the base stores the range, draws ticks and labels and reads and
    ///     writes the settings shared by all levels.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class CScaleBase
    {
        /// <summary>
        /// Element names of the XML children. GetXml and Initialize both use these names, so
        /// renaming one breaks reading back files written earlier.
        /// </summary>
        private const string cMaxTicks = "MaxTicks";
        private const string cMaxDensity = "MaxDensity";
        private const string cEnableTicks = "EnableTicks";
        private const string cFormat = "Format";
        private const string cLabelFont = "LabelFont";
        private const string cLabelOrientation = "LabelOrientation";
        private const string cLabelParalPosition = "LabelParalPosition";
        private const string cLabelOrthoPosition = "LabelOrthoPosition";

        /// <summary>
        /// Format of a major's label text. An empty format draws no labels.
        /// </summary>
        protected string m_Format;
        /// <summary>
        /// Range and pixel span from the last SetDateTimeRange call, which DateTimeToPx maps
        /// between. Before the first call they hold default values, but m_arrTicks is still null
        /// then, so nothing is drawn.
        /// </summary>
        protected DateTime m_minDateTime;
        protected DateTime m_maxDateTime;
        protected int m_pxMinimum;
        protected int m_pxMaximum;

        /// <summary>
        /// Most majors a level may have; zero or less means no limit.
        /// </summary>
        protected int m_maxTicks;

        /// <summary>
        /// Fewest pixels each major must have, else the level shows no majors.
        /// </summary>
        protected int m_maxDensity;

        /// <summary>
        /// The majors, or null when none fit.
        /// </summary>
        protected DateTime[] m_arrTicks;

        /// <summary>
        /// Chooses the outward direction in Outward and whether DrawTicks draws horizontal lines
        /// (YScale) or vertical ones.
        /// </summary>
        private enmScaleType m_ScaleType;
        private bool m_EnableTicks;
        private Font m_LabelFont;
        private enmLabelOrientation m_LabelOrientation;
        private enmLabelParalPosition m_LabelParalPosition;
        private enmLabelOrthoPosition m_LabelOrthoPosition;
        /// <summary>
        /// Created once in the constructor and never replaced, so the forwarding handlers attached
        /// there stay in place.
        /// </summary>
        private readonly CTickScale m_TickScale;
        private readonly CTickGraph m_TickGraph;

        /// <summary>
        /// Raised by each setter only when the value really changes, by Initialize, and when
        /// TickScale or TickGraph report a change.
        /// </summary>
        public event EventHandler ScaleChanged;

        protected CScaleBase()
        {
            m_Format = "";
            m_maxTicks = 0;
            // Default of 20 pixels per major. Derived levels compare the span's width divided by
            // the major count against this value.
            m_maxDensity = 20;
            m_EnableTicks = true;
            m_LabelFont = Control.DefaultFont;
            m_LabelOrientation = enmLabelOrientation.Parallel;
            m_LabelParalPosition = enmLabelParalPosition.CenteredTick;
            m_LabelOrthoPosition = enmLabelOrthoPosition.MeasureFromSubLabel;
            m_TickScale = new CTickScale();
            // Forwarding the nested change events lets a listener subscribe only to ScaleChanged
            // and still see changes made to tick or graph settings.
            m_TickScale.TickScaleChanged += (s, e) => RaiseEventDateTimeScaleChanged();
            m_TickGraph = new CTickGraph();
            m_TickGraph.TickGraphChanged += (s, e) => RaiseEventDateTimeScaleChanged();
        }

        #region XML

        /// <summary>
        /// Reads what GetXml writes. A failure is traced and leaves the rest at their values.
        /// </summary>
        internal virtual void Initialize(XmlNode xScale)
        {
            // Settings are read in the order GetXml writes them. If one fails, those before it
            // keep their new values and those after it keep their old ones.
            try
            {
                m_maxTicks = XmlConverter.XmlNodeToInt(xScale, cMaxTicks);
                m_maxDensity = XmlConverter.XmlNodeToInt(xScale, cMaxDensity);
                m_EnableTicks = XmlConverter.XmlNodeToBool(xScale, cEnableTicks);
                m_Format = XmlConverter.XmlNodeToString(xScale, cFormat);
                m_LabelFont = XmlConverter.XmlNodeToFont(xScale, cLabelFont);
                m_LabelOrientation = XmlConverter.XmlNodeToEnum<enmLabelOrientation>(xScale, cLabelOrientation);
                m_LabelParalPosition = XmlConverter.XmlNodeToEnum<enmLabelParalPosition>(xScale, cLabelParalPosition);
                m_LabelOrthoPosition = XmlConverter.XmlNodeToEnum<enmLabelOrthoPosition>(xScale, cLabelOrthoPosition);
                // The nested settings come from the child elements named TickScale and TickGraph,
                // which are the names of the elements that GetXml appends.
                m_TickScale.Initialize(xScale.SelectSingleNode("TickScale"));
                m_TickGraph.Initialize(xScale.SelectSingleNode("TickGraph"));
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
            // This call is outside the try block, so listeners redraw even after a partial read.
            RaiseEventDateTimeScaleChanged();
        }

        /// <summary>
        /// Creates the element nodeName with one child per setting.
        /// </summary>
        internal virtual XmlNode GetXml(XmlDocument xDoc, string nodeName)
        {
            // Any failure is traced and returns null instead of a half-built element, so a caller
            // must handle null.
            try
            {
                XmlElement xScale = xDoc.CreateElement(nodeName);
                AppendChild(xDoc, xScale, cMaxTicks, m_maxTicks.ToString());
                AppendChild(xDoc, xScale, cMaxDensity, m_maxDensity.ToString());
                // bool.ToString writes True or False, and XmlNodeToBool reads this node back.
                AppendChild(xDoc, xScale, cEnableTicks, m_EnableTicks.ToString());
                AppendChild(xDoc, xScale, cFormat, m_Format);
                // The font is stored as the string produced by Font's type converter, and
                // XmlNodeToFont reads the same node back.
                AppendChild(xDoc, xScale, cLabelFont, TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(m_LabelFont));
                AppendChild(xDoc, xScale, cLabelOrientation, m_LabelOrientation.ToString());
                AppendChild(xDoc, xScale, cLabelParalPosition, m_LabelParalPosition.ToString());
                AppendChild(xDoc, xScale, cLabelOrthoPosition, m_LabelOrthoPosition.ToString());
                xScale.AppendChild(m_TickScale.GetXml(xDoc));
                xScale.AppendChild(m_TickGraph.GetXml(xDoc));
                return xScale;
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
                return null;
            }
        }

        /// <summary>
        /// Adds one text-only child element. GetXml uses it for each plain setting.
        /// </summary>
        private static void AppendChild(XmlDocument xDoc, XmlElement xParent, string name, string text)
        {
            XmlElement xChild = xDoc.CreateElement(name);
            xChild.InnerText = text;
            xParent.AppendChild(xChild);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by the owning axis on every update, so it raises no event.
        /// </summary>
        [Browsable(false)]
        public enmScaleType ScaleType
        {
            get { return m_ScaleType; }
            set { m_ScaleType = value; }
        }

        [Browsable(false)]
        public DateTime[] arrTicks
        {
            // Returns the array itself, not a copy, so changing an element changes what the next
            // draw shows.
            get { return m_arrTicks; }
        }

        [Description("Draws the majors of this level: ticks, labels and graph lines")]
        public bool EnableTicks
        {
            get { return m_EnableTicks; }
            set
            {
                // The equality check stops an assignment of the same value from raising a redraw
                // event.
                if (m_EnableTicks != value)
                {
                    m_EnableTicks = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        [Description("Most majors the level may show; 0 means no limit")]
        public int MaxTicks
        {
            get { return m_maxTicks; }
            set
            {
                if (m_maxTicks != value)
                {
                    m_maxTicks = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        [Description("Fewest pixels per major; below it the level shows no majors")]
        public int MaxDensity
        {
            get { return m_maxDensity; }
            set
            {
                if (m_maxDensity != value)
                {
                    m_maxDensity = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        [Description("Date format of the labels; empty means no labels")]
        public string Format
        {
            get { return m_Format; }
            set
            {
                if (m_Format != value)
                {
                    m_Format = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        public Font LabelFont
        {
            get { return m_LabelFont; }
            set
            {
                if (m_LabelFont != value)
                {
                    m_LabelFont = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        public enmLabelOrientation LabelOrientation
        {
            get { return m_LabelOrientation; }
            set
            {
                if (m_LabelOrientation != value)
                {
                    m_LabelOrientation = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        public enmLabelParalPosition LabelParalPosition
        {
            get { return m_LabelParalPosition; }
            set
            {
                if (m_LabelParalPosition != value)
                {
                    m_LabelParalPosition = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        public enmLabelOrthoPosition LabelOrthoPosition
        {
            get { return m_LabelOrthoPosition; }
            set
            {
                if (m_LabelOrthoPosition != value)
                {
                    m_LabelOrthoPosition = value;
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        /// <summary>
        /// Ticks on the axis; the labels take its color.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CTickScale TickScale
        {
            get { return m_TickScale; }
        }

        /// <summary>
        /// Lines a graph draws at the majors.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CTickGraph TickGraph
        {
            get { return m_TickGraph; }
        }

        #endregion

        #region Range / drawing

        /// <summary>
        /// Stores the range; a derived class then computes m_arrTicks. Raises no event.
        /// </summary>
        public virtual void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            // No check is made here. A minimum later than the maximum, or a reversed pixel span,
            // is stored as given.
            m_minDateTime = minDateTime;
            m_maxDateTime = maxDateTime;
            m_pxMinimum = pxMinimum;
            m_pxMaximum = pxMaximum;
        }

        /// <summary>
        /// Same mapping as CDateTimeScale.DateTimeToPx; an empty range gives m_pxMinimum.
        /// </summary>
        private float DateTimeToPx(DateTime dt)
        {
            // Linear mapping. For a range of 00:00 to 02:00 (7200 s) over pixels 0 to 200, 01:00
            // maps to 0 + 200 * 3600 / 7200 = 100. Times outside the range map outside the span,
            // because nothing clamps them.
            double seconds = (m_maxDateTime - m_minDateTime).TotalSeconds;
            if (seconds == 0)
                return m_pxMinimum;
            return (float)(m_pxMinimum + (m_pxMaximum - m_pxMinimum) * (dt - m_minDateTime).TotalSeconds / seconds);
        }

        /// <summary>
        /// Outward from the baseline is down below a bottom axis, up on a top axis and left on a
        /// Y axis; inside is the other way.
        /// </summary>
        private float Outward
        {
            // +1 only for a bottom X axis. Every other type gets -1, so a top X axis and a Y axis
            // both grow toward smaller coordinates.
            get { return (m_ScaleType == enmScaleType.XScaleBottom) ? 1f : -1f; }
        }

        public void DrawTicks(Graphics g, float pxBaseline)
        {
            // Draws nothing when the level is disabled or when the derived class found that no
            // majors fit.
            if (!m_EnableTicks || m_arrTicks == null)
                return;
            try
            {
                using (Pen pen = new Pen(m_TickScale.Color, m_TickScale.Width))
                {
                    pen.StartCap = LineCap.Flat;
                    pen.EndCap = LineCap.Flat;
                    // For example, a bottom axis with baseline 300, Inside 3 and Outside 5 gives
                    // inner 297 and outer 305, so the tick crosses the baseline.
                    float inner = pxBaseline - Outward * m_TickScale.Inside;
                    float outer = pxBaseline + Outward * m_TickScale.Outside;
                    foreach (DateTime dt in m_arrTicks)
                    {
                        float px = DateTimeToPx(dt);
                        // On a Y axis the mapped pixel is a vertical coordinate, so the tick is a
                        // horizontal line from inner to outer.
                        if (m_ScaleType == enmScaleType.YScale)
                            g.DrawLine(pen, inner, px, outer, px);
                        else
                            g.DrawLine(pen, px, inner, px, outer);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Draws the labels that fit, starting at the place LabelOrthoPosition chooses, and moves
        /// OffsetLabel outward past them so the next level stacks beyond. Centered labels keep to
        /// the half-way points between neighbouring majors, near labels to the next major;
        /// interval labels sit between majors, with the partial intervals at both ends of the
        /// range labelled when they fit.
        /// </summary>
        public void DrawLabels(Graphics g, float pxBaseline, ref float OffsetLabel)
        {
            // Labels also need a non-empty array and a format. An empty m_Format switches labels
            // off even while ticks are drawn.
            if (!m_EnableTicks || m_arrTicks == null || m_arrTicks.Length == 0 || string.IsNullOrEmpty(m_Format))
                return;
            try
            {
                float outward = Outward;
                float tickEnd = pxBaseline + outward * m_TickScale.Outside;
                float offset;
                // MeasureFromBaseline starts at the axis line and MeasureFromOutsideTick at the
                // outer tick end. Any other value falls through to the stacking rule below.
                if (m_LabelOrthoPosition == enmLabelOrthoPosition.MeasureFromBaseline)
                    offset = pxBaseline;
                else if (m_LabelOrthoPosition == enmLabelOrthoPosition.MeasureFromOutsideTick)
                    offset = tickEnd;
                else
                    // Beyond the finer levels' labels, but never over the ticks.
                    offset = ((OffsetLabel - tickEnd) * outward > 0) ? OffsetLabel : tickEnd;

                // Each major's pixel position is computed once, because the label loops read
                // neighbouring positions several times.
                int n = m_arrTicks.Length;
                float[] px = new float[n];
                for (int i = 0; i < n; i++)
                    px[i] = DateTimeToPx(m_arrTicks[i]);

                List<CLabelInfo> labels = new List<CLabelInfo>();
                // With n majors there are n + 1 intervals, counting the partial ones before the
                // first major and after the last one.
                if (m_LabelParalPosition == enmLabelParalPosition.CenteredInterval)
                {
                    // Interval k runs from bound k to bound k+1 and is named by its start.
                    for (int k = 0; k <= n; k++)
                    {
                        // For example, with pixels 0 to 300 and majors at 100 and 200, the
                        // intervals are [0,100], [100,200] and [200,300]. An interval of zero
                        // width, which occurs when a major lies exactly on a range end, gets no
                        // label.
                        float from = (k == 0) ? m_pxMinimum : px[k - 1];
                        float to = (k == n) ? m_pxMaximum : px[k];
                        if (to <= from)
                            continue;
                        DateTime start = (k == 0) ? m_minDateTime : m_arrTicks[k - 1];
                        // The first interval takes its text from m_minDateTime, because it has no
                        // major to start from. The last argument is true only for the two partial
                        // end intervals.
                        labels.Add(new CLabelInfo(start.ToString(m_Format), from, (from + to) / 2f, to,
                                                  m_LabelParalPosition, m_LabelOrientation, m_ScaleType,
                                                  (k == 0) || (k == n)));
                    }
                }
                else
                {
                    // For positions other than CenteredTick, a label's window runs from its major
                    // to the next major, or to the end of the range for the last one.
                    for (int i = 0; i < n; i++)
                    {
                        float prev = px[i];
                        float next = (i < n - 1) ? px[i + 1] : m_pxMaximum;
                        if (m_LabelParalPosition == enmLabelParalPosition.CenteredTick)
                        {
                            // Half-way to the neighbours; the end majors get as much room
                            // outward as inward, or the whole range when there is one.
                            float before = (i > 0) ? px[i - 1] : ((n > 1) ? 2 * px[0] - px[1] : 2 * m_pxMinimum - px[0]);
                            // For example, with majors at 100 and 200, the major at index 0 gets
                            // before = 0, so its window is 50 to 150. A single major at 100 in a
                            // range of 0 to 300 gets before = -100 and after = 500, so its window
                            // is 0 to 300.
                            float after = (i < n - 1) ? px[i + 1] : ((n > 1) ? 2 * px[n - 1] - px[n - 2] : 2 * m_pxMaximum - px[0]);
                            prev = (before + px[i]) / 2f;
                            next = (px[i] + after) / 2f;
                        }
                        labels.Add(new CLabelInfo(m_arrTicks[i].ToString(m_Format), prev, px[i], next,
                                                  m_LabelParalPosition, m_LabelOrientation, m_ScaleType, false));
                    }
                }

                // Depth is the largest orthogonal size among the labels actually drawn, and it
                // decides how far OffsetLabel moves.
                float depth = 0;
                using (Brush brush = new SolidBrush(m_TickScale.Color))
                {
                    foreach (CLabelInfo label in labels)
                    {
                        // Size and location are computed first. A label that
                        // CalculateSizeAndLocation marks as disabled is skipped and adds nothing
                        // to the depth.
                        label.CalculateSizeAndLocation(g, m_LabelFont, offset);
                        if (label.IsDisabled)
                            continue;
                        if (label.IsVertical)
                        {
                            // Text turned clockwise by a quarter, filling the label's box.
                            GraphicsState state = g.Save();
                            // The origin moves to the box's top-right corner. After the 90-degree
                            // turn the text runs downward, and its height extends back to the left
                            // across the box.
                            g.TranslateTransform(label.Location.X + label.Size.Width, label.Location.Y);
                            g.RotateTransform(90);
                            g.DrawString(label.LabelText, m_LabelFont, brush, 0, 0);
                            // Restoring the state keeps the rotation from affecting later labels
                            // and other drawing on the same Graphics.
                            g.Restore(state);
                        }
                        else
                        {
                            g.DrawString(label.LabelText, m_LabelFont, brush, label.Location);
                        }
                        depth = Math.Max(depth, label.OrthogonalSize);
                    }
                }

                // OffsetLabel only ever moves outward. It is left alone when no label was drawn or
                // when this level ends inside an earlier level's labels.
                float end = offset + outward * depth;
                if (depth > 0 && (end - OffsetLabel) * outward > 0)
                    OffsetLabel = end;
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        #endregion

        /// <summary>
        /// Exceptions thrown by a handler are traced and not passed on, so a failing subscriber
        /// cannot break a setter, Initialize or the forwarding from the nested objects.
        /// </summary>
        protected void RaiseEventDateTimeScaleChanged()
        {
            try
            {
                if (ScaleChanged != null)
                {
                    ScaleChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }
    }
}
