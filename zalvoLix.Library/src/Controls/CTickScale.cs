/*
 * Holds the pixel geometry and color of scale ticks: how far each tick reaches inside and outside
 * the axis, its stroke width and its color. Values are loaded from and saved to XML child elements
 * whose names come from the public constants, so reading and writing use the same names. Setters
 * store a value only when it differs and raise TickScaleChanged, the three-value Initialize raises
 * it once for all three, and loading from XML raises nothing. Errors are traced, not thrown.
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
    public class CTickScale
    {
        /// <summary>
        /// These names are shared by Initialize and GetXml, so renaming one changes the XML format
        /// in both directions and previously saved documents would no longer match.
        /// </summary>
        public const string cColor = "Color";
        public const string cInside = "Inside";
        public const string cOutside = "Outside";
        public const string cWidth = "Width";

        private int m_Inside;
        private int m_Outside;
        private int m_Width;
        private Color m_Color;

        public event EventHandler TickScaleChanged;

        public CTickScale()
        {
            // With these defaults Length is 0 + 5 = 5 pixels, all of it on the outside.
            m_Inside = 0;
            m_Outside = 5;
            m_Width = 1;
            m_Color = Color.Black;
        }

        internal void Initialize(XmlNode xTick)
        {
            try
            {
                // Fields are read in this order; if one read throws, that field and every one
                // after it keep their previous values.
                m_Color = XmlConverter.XmlNodeToColor(xTick, cColor);
                m_Inside = XmlConverter.XmlNodeToInt(xTick, cInside);
                m_Outside = XmlConverter.XmlNodeToInt(xTick, cOutside);
                m_Width = XmlConverter.XmlNodeToInt(xTick, cWidth);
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
                XmlElement xTick = xDoc.CreateElement("TickScale");

                xScaleTick = xDoc.CreateElement(cColor);
                xScaleTick.InnerText = m_Color.Name;
                xTick.AppendChild(xScaleTick);

                xScaleTick = xDoc.CreateElement(cInside);
                xScaleTick.InnerText = m_Inside.ToString();
                xTick.AppendChild(xScaleTick);

                xScaleTick = xDoc.CreateElement(cOutside);
                xScaleTick.InnerText = m_Outside.ToString();
                xTick.AppendChild(xScaleTick);

                xScaleTick = xDoc.CreateElement(cWidth);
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
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Inside length of tick, in pixels")]
	    public int Inside
	    {
		    get
		    {
			    return m_Inside;
		    }
		    set
            {
                if (m_Inside != value)
                {
                    m_Inside = value;
                    RaiseTickScaleChanged();
                }
            }
	    }

        [Category("Tick parameters")]
        [Description("Outside length of tick, in pixels")]
        [RefreshProperties(RefreshProperties.Repaint)]
	    public int Outside
	    {
		    get
		    {
			    return m_Outside;
		    }
		    set
            {
                if (m_Outside != value)
                {
                    m_Outside = value;
                    RaiseTickScaleChanged();
                }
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
                    RaiseTickScaleChanged();
                }
            }
        }

        [Description("Color of each tick")]
        [Category("Tick parameters")]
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
                    RaiseTickScaleChanged();
                }
            }
        }

        [Description("Length of each tick, in pixels")]
        [Category("Tick parameters")]
        public int Length
        {
            get
            {
                // Derived, not stored: Inside 3 and Outside 5 give 8. It has no setter and raises
                // no event of its own; changing either part raises TickScaleChanged through that
                // part's setter.
                return m_Outside + m_Inside;
            }
        }

        /// <summary>
        /// Sets all three lengths together and raises TickScaleChanged exactly once, even when
        /// nothing changed; Color is left as it is.
        /// </summary>
        public void Initialize(int inside, int outside, int width)
        {
            m_Inside = inside;
            m_Outside = outside;
            m_Width = width;
            RaiseTickScaleChanged();
        }

        public override string ToString()
        {
            return "TickScale";
        }

        private void RaiseTickScaleChanged()
        {
            try
            {
				// An exception from a handler is traced and swallowed, so the property change
				// stays in place and the setter returns normally.
				if (TickScaleChanged != null)
				{
					TickScaleChanged(this, EventArgs.Empty);
				}
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }
    }
}
