/*
 * Holds the width and color used to draw ticks on a time axis, and reads them from and writes them
 * to XML child elements named Color and Width. Each property setter stores a value only when it
 * differs and then raises TickGraphChanged, while Initialize(int) raises it even if the width is
 * unchanged; loading from XML raises nothing. Exceptions in loading, saving and event raising are
 * traced rather than thrown, so callers get a null element or unchanged fields instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Pixel drawing parameters for ruter axes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CTickGraph
    {
        private int m_Width;
        private Color m_Color;

        public event EventHandler TickGraphChanged;

        public CTickGraph()
        {
            // These defaults stay in effect until Initialize is called with an XML node or a
            // width.
            m_Width = 1;
            m_Color = Color.Transparent;
        }

        internal void Initialize(XmlNode xTick)
        {
            try
            {
                // Color is read before Width, so if reading Color throws, the width keeps its
                // previous value.
                m_Color = XmlConverter.XmlNodeToColor(xTick, "Color");
                m_Width = XmlConverter.XmlNodeToInt(xTick, "Width");
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        internal XmlElement GetXml(XmlDocument xDoc)
        {
            try
            {
                XmlElement xScaleTick;
                XmlElement xTick = xDoc.CreateElement("TickGraph");

                xScaleTick = xDoc.CreateElement("Color");
                // The color is written by its Name under the same element name that Initialize
                // reads back.
                xScaleTick.InnerText = m_Color.Name;
                xTick.AppendChild(xScaleTick);

                xScaleTick = xDoc.CreateElement("Width");
                xScaleTick.InnerText = m_Width.ToString();
                xTick.AppendChild(xScaleTick);

                return xTick;
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
                // A null result means the element could not be built; the exception has already
                // been traced.
                return null;
            }
        }

        [Category("Tick parameters")]
        [Description("Width of each tick, in pixels")]
	    public int Width
	    {
		    get
		    {
			    return m_Width;
		    }
		    set
            {
                if (m_Width != value)
                {
                    m_Width = value;
                    RaiseTickGraphChanged();
                }
            }
	    }

        [Category("Tick parameters")]
        [Description("Color of each tick")]
        public Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    RaiseTickGraphChanged();
                }
            }
        }

        public void Initialize(int width)
        {
            m_Width = width;
            RaiseTickGraphChanged();
        }

        public override string ToString()
        {
            return "TickGraph";
        }

        private void RaiseTickGraphChanged()
        {
            try
            {
				// A handler that throws is traced here, so the setter that raised the event still
				// returns normally with the new value stored.
				if (TickGraphChanged != null)
				{
					TickGraphChanged(this, EventArgs.Empty);
				}
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }
    }
}
