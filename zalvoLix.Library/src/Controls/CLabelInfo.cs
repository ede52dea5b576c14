/*
 * Holds one candidate label for a scale: its text, the coordinate of its tick, and the
 * neighbouring coordinates that bound it, plus its placement options. CalculateSizeAndLocation
 * measures the text, swapping width and height when the text runs vertically, and works out the
 * label's extent along the axis. If that extent overruns either neighbour, the label is disabled;
 * otherwise it is placed against the caller's label offset on the side matching the scale type.
 * Size, IsDisabled and Location hold defaults until that method has run.
 */
using System;
using System.Drawing;
using zalvoLix.Library.Traceing;

namespace zalvoLix.Library.Controls
{
    public class CLabelInfo
    {
        #region Label Attributes

        readonly string m_LabelText;

        readonly float m_PrevCoord;
        readonly float m_ThisCoord;
        readonly float m_NextCoord;

        readonly bool m_IsOptional;

        readonly enmLabelParalPosition m_LabelParalPosition;
        readonly enmLabelOrientation m_LabelOrientation;
        readonly enmScaleType m_ScaleType;

        readonly bool m_IsVertical;
        bool m_IsDisabled;

        SizeF m_Size;
        PointF m_Location;

        #endregion

        #region Constructor

        public CLabelInfo(string LabelText,
                          float PrevCoord, float ThisCoord, float NextCoord,
                          enmLabelParalPosition LabelParalPosition,
                          enmLabelOrientation LabelOrientation,
                          enmScaleType ScaleType,
                          bool IsOptional)
        {
            m_LabelText = LabelText;

            m_PrevCoord = PrevCoord;
            m_ThisCoord = ThisCoord;
            m_NextCoord = NextCoord;

            m_LabelParalPosition = LabelParalPosition;
            m_LabelOrientation = LabelOrientation;
            m_ScaleType = ScaleType;

            // True when the text runs along a Y axis or across an X axis. For example, Orthogonal
            // text on XScaleBottom is vertical, and Parallel text on XScaleTop is not.
            m_IsVertical = (((m_LabelOrientation == enmLabelOrientation.Parallel) &&
                             (m_ScaleType == enmScaleType.YScale)) ||
                            ((m_LabelOrientation == enmLabelOrientation.Orthogonal) &&
                             ((m_ScaleType == enmScaleType.XScaleTop) ||
                              (m_ScaleType == enmScaleType.XScaleBottom))));

            m_IsOptional = IsOptional;
        }

        #endregion

        #region Properties

        public string LabelText
        {
            get { return m_LabelText; }
        }

        public float PrevCoord
        {
            get { return m_PrevCoord; }
        }

        public float ThisCoord
        {
            get { return m_ThisCoord; }
        }

        public float NextCoord
        {
            get { return m_NextCoord; }
        }

        public bool IsVertical
        {
            get { return m_IsVertical; }
        }

        public bool IsOptional
        {
            get { return m_IsOptional; }
        }

        public bool IsDisabled
        {
            get { return m_IsDisabled; }
        }

        public SizeF Size
        {
            get { return m_Size; }
        }

        public PointF Location
        {
            get { return m_Location; }
        }

        /// <summary>
        /// Extent along the axis: height on a Y scale, width otherwise. Because m_Size is already
        /// swapped for vertical text, this is the on-screen extent.
        /// </summary>
        public float ParallelSize
        {
            get
            {
                if (m_ScaleType == enmScaleType.YScale)
                    return m_Size.Height;
                else
                    return m_Size.Width;
            }
        }

        public float OrthogonalSize
        {
            get
            {
                if (m_ScaleType == enmScaleType.YScale)
                    return m_Size.Width;
                else
                    return m_Size.Height;
            }
        }

        #endregion

        #region Calculate size and location

        /// <summary>
        /// OffsetLabel is the coordinate across the axis where the label edge nearest the baseline
        /// should sit. It is read here and never changed.
        /// </summary>
        public void CalculateSizeAndLocation(
                        Graphics graphics, Font font,
                        float OffsetLabel)
        {

            try
            {

                // Determine the size of the label
                SizeF size = graphics.MeasureString(m_LabelText, font);
                // Vertical text occupies the measured box turned by a quarter turn.
                if (m_IsVertical)
                    m_Size = new SizeF(size.Height, size.Width);
                else
                    m_Size = new SizeF(size.Width, size.Height);

                // Determine the location (only valid if !m_IsDisabled)
                m_Location = new PointF();

                float LeftLimit;
                float RightLimit;

                // The centred modes centre the label on ThisCoord; any other mode starts it at
                // ThisCoord. For example, ThisCoord 100 and ParallelSize 30 give 85..115 when
                // centred, so NextCoord 110 disables the label.
                if ((m_LabelParalPosition == enmLabelParalPosition.CenteredTick) ||
                    (m_LabelParalPosition == enmLabelParalPosition.CenteredInterval))
                {
                    LeftLimit = m_ThisCoord - ParallelSize / 2f;
                    RightLimit = m_ThisCoord + ParallelSize / 2f;
                }
                else
                {
                    LeftLimit = m_ThisCoord;
                    RightLimit = m_ThisCoord + ParallelSize;
                }

                // Determine if the label should be disabled
                // because it is outside the Next/Prev limits
                m_IsDisabled = (LeftLimit < m_PrevCoord) || (RightLimit > m_NextCoord);

                // A disabled label keeps Location at (0, 0).
                if (!m_IsDisabled)
                {
                    // Location of the upper-left corner of the label
                    if (m_ScaleType == enmScaleType.XScaleBottom)
                    {
                        m_Location.X = LeftLimit;
                        m_Location.Y = OffsetLabel;
                    }
                    else if (m_ScaleType == enmScaleType.XScaleTop)
                    {
                        m_Location.X = LeftLimit;
                        m_Location.Y = OffsetLabel - m_Size.Height;
                    }
                    else
                    {
                        // On a Y scale the parallel limit is the top edge, and the label's right
                        // edge touches OffsetLabel.
                        m_Location.Y = LeftLimit;
                        m_Location.X = OffsetLabel - m_Size.Width;
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure leaves m_Size, m_Location and m_IsDisabled as they were when the
                // exception was thrown.
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);
            }
        }

        #endregion
    }
}
