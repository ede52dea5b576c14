using System;
using System.ComponentModel;
using System.Xml;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Describes periodically majors and minors ticks on a time axis.
    ///     Majors are placed on the rounded frame minutes on a time axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CScaleMinute : CScaleBase
    {
        /// <summary>
        /// Element name shared by Initialize and GetXml, so a saved file reads back into the same
        /// field.
        /// </summary>
        private const string cFrame = "Frame";

        private int m_Frame;

        public CScaleMinute()
        {
            m_Format = "mm";
            // Fifteen minutes gives majors at :00, :15, :30 and :45; it matches the DefaultValue
            // on Frame.
            m_Frame = 15;
        }

        internal override void Initialize(XmlNode xScaleMinute)
        {
            try
            {
                base.Initialize(xScaleMinute);
                // The base values are read first, then the frame; a failure is traced and leaves
                // the rest at their current values.
                m_Frame = XmlConverter.XmlNodeToInt(xScaleMinute, cFrame);
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        internal override XmlNode GetXml(XmlDocument xDoc, string nodeName)
        {
            try
            {
                // The base builds the node and the frame is appended to it as a child, so
                // Initialize finds it under the same node.
                XmlNode xScaleMinute = base.GetXml(xDoc, nodeName);
                XmlElement xFrame = xDoc.CreateElement(cFrame);
                xFrame.InnerText = m_Frame.ToString();
                xScaleMinute.AppendChild(xFrame);
                return xScaleMinute;
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
                // Callers get null instead of an exception when the XML cannot be built.
                return null;
            }
        }

        /// <summary>
        ///     Frame determines the rounding of major ticks.
        ///     Majors are placed on the rounded frame minutes on a time axis.
        /// </summary>
        [DefaultValue(15)]
        [Description("Gibt das Minutenraster an.  Sinnvolle Werte sind solche, durch die 60 ganzzahlig teilbar ist, z.B. 10, 15, 30")]
        public int Frame
        {
            get
            {
                return m_Frame;
            }

            set
            {
                if (m_Frame != value)
                {
                    m_Frame = value;
                    // Only a real change raises the event, so setting the same frame again causes
                    // no redraw.
                    RaiseEventDateTimeScaleChanged();
                }
            }
        }

        /// <summary>
        /// Rounds down to the start of the frame, counted from DateTime.MinValue. With Frame 15,
        /// 10:37 gives 10:30. A Frame of zero makes the modulo divide by zero.
        /// </summary>
        public DateTime RoundToFrame(DateTime dateTime)
        {
            long frame = m_Frame * TimeSpan.TicksPerMinute;
            long offset = dateTime.Ticks % frame;
            return new DateTime(dateTime.Ticks - offset);
        }

        /// <summary>
        ///     Prepares the array m_arrTicks
        /// </summary>
        public override void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            try
            {
                base.SetDateTimeRange(minDateTime, maxDateTime, pxMinimum, pxMaximum);
                
                // Calculate the time per frame tick
                long frame = m_Frame * TimeSpan.TicksPerMinute;

                // Round minDateTime to the beginning of the next frame
                long offset = m_minDateTime.Ticks % frame;
                // Rounding down can fall before the range, so the first major is moved one frame
                // forward. With Frame 15, 10:07 becomes 10:00 and then 10:15.
                DateTime start = new DateTime(m_minDateTime.Ticks - offset);
                if (start < m_minDateTime)
                {
                    start = start.AddMinutes(m_Frame);
                }

                // Round maxDateTime to the beginning of the frame
                offset = m_maxDateTime.Ticks % frame;
                // The end is rounded down so the last major never lies past maxDateTime.
                DateTime end = new DateTime(m_maxDateTime.Ticks - offset);

                // Count the number of majors
                int tickCount = (int)end.Subtract(start).TotalMinutes / m_Frame + 1;

                // Ticks are made only when at least one fits, the count stays within m_maxTicks
                // (zero or less means no limit), and each tick gets at least m_maxDensity pixels.
                // Otherwise m_arrTicks is null.
                if (tickCount > 0 &&
                    (tickCount <= m_maxTicks || m_maxTicks <= 0) &&
                    Math.Abs(m_pxMaximum - m_pxMinimum + 1) / tickCount >= m_maxDensity)
                {
                    // Construct a date array
                    m_arrTicks = new DateTime[tickCount];
                    int i = 0;
                    // This loop walks from start to end, so it fills exactly tickCount slots.
                    for (DateTime dateTime = start; dateTime <= end; dateTime = dateTime.AddMinutes(m_Frame))
                    {
                        m_arrTicks[i++] = dateTime;
                    }
                }
                else
                {
                    m_arrTicks = null;
                }
            }
            catch (Exception ex)
            {
                // The exception is traced and no ticks are drawn, rather than the ticks of the
                // previous range.
                m_arrTicks = null;
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        public override string ToString()
        {
            // Fixed text, so an expanded property grid shows a label and not the type name.
            return "DateTimeScaleMinute";
        }
    }
}
