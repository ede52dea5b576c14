/*
 * A Windows Forms control that draws a date/time axis. It maps a DateTime range linearly onto the
 * pixel span between its padding edges, either horizontally or vertically depending on ScaleType.
 * Drawing of ticks and labels is delegated to six sub-scale objects, minute through year. A change
 * to the range, orientation, size, padding or any sub-scale's ScaleChanged runs UpdateScales,
 * which recomputes the span and the seconds-to-pixel factor, pushes them to every sub-scale,
 * raises DateTimeScaleChanged and repaints. Initialize and GetXml load and save the settings as
 * XML, and most members trace exceptions instead of throwing them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using zalvoLix.Library.Utilities;
using zalvoLix.Library.Traceing;

namespace zalvoLix.Library.Controls
{

  public class CDateTimeScale : Control
  {

    #region XML member names

    /// <summary>
    /// Element names shared by Initialize and GetXml, so renaming one stops previously saved
    /// documents from loading into that part.
    /// </summary>
    const string cDateTimeScale = "DateTimeScale";
    const string cBaselineColor = "BaselineColor";
    const string cBaselineWidth = "BaselineWidth";
    const string cScaleMinute = "ScaleMinute";
    const string cScaleHour = "ScaleHour";
    const string cScaleDay = "ScaleDay";
    const string cScaleWeek = "ScaleWeek";
    const string cScaleMonth = "ScaleMonth";
    const string cScaleYear = "ScaleYear";

    #endregion

    #region Scale indices

    /// <summary>
    /// Slot of each sub-scale in m_arrScales. The typed properties, Initialize and GetXml all index
    /// by these, and the loops in OnPaint visit the scales in this minute-to-year order.
    /// </summary>
    const int cIndexScaleMinute = 0;
    const int cIndexScaleHour = 1;
    const int cIndexScaleDay = 2;
    const int cIndexScaleWeek = 3;
    const int cIndexScaleMonth = 4;
    const int cIndexScaleYear = 5;

    #endregion

    #region Events

    /// <summary>
    /// Raised at the end of a successful UpdateScales, after the factor is recomputed, so handlers
    /// already see the new mapping in DateTimeToPx and PxToDateTime.
    /// </summary>
    public event EventHandler DateTimeScaleChanged;

    #endregion

    #region Private Members

    readonly CScaleBase[] m_arrScales;
    enmScaleType m_ScaleType;
    DateTime m_minDateTime;
    DateTime m_maxDateTime;
    int m_BaselineWidth;
    Color m_BaselineColor;

    /// <summary>
    /// Pixels per second of the range; 0 when the range is empty. m_pxMinimum and m_pxMaximum are
    /// the pixel positions of the range ends along the axis, inside the padding.
    /// </summary>
    double m_factorDateTimeToPx;
    int m_pxMinimum;
    int m_pxMaximum;

    #endregion

    #region Constructor

    public CDateTimeScale()
    {

      try
      {
        InitializeComponent();

        SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);

        m_ScaleType = enmScaleType.YScale;
      
        // Default range is local midnight today to midnight tomorrow. The fields are set directly,
        // so no UpdateScales runs from these assignments.
        m_minDateTime = DateTime.Now.Date;
        m_maxDateTime = DateTime.Now.Date.AddDays(1);

        m_BaselineColor = Color.Black;
        m_BaselineWidth = 2;

        // Each sub-scale's ScaleChanged is wired to OnScaleChanged, so editing one sub-scale
        // recomputes the whole axis; Dispose removes these handlers.
        m_arrScales = new CScaleBase[6];

        CScaleBase scale = new CScaleMinute();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleMinute] = scale;

        scale = new CScaleHour();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleHour] = scale;
        
        scale = new CScaleDay();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleDay] = scale;
        
        scale = new CScaleWeek();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleWeek] = scale;
        
        scale = new CScaleMonth();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleMonth] = scale;
        
        scale = new CScaleYear();
        scale.ScaleChanged += new EventHandler(OnScaleChanged);
        m_arrScales[cIndexScaleYear] = scale;
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);
      }
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Reads the baseline colour and width, then passes each named child node to the matching
    /// sub-scale. SelectSingleNode returns null for an absent child, and that null is handed to the
    /// sub-scale as is. An exception is traced and stops the sequence, so settings read before it
    /// stay applied.
    /// </summary>
    public virtual void Initialize(XmlNode xDateTimeScale)
    {

      try
      {

        m_BaselineColor = XmlConverter.XmlNodeToColor(xDateTimeScale, cBaselineColor);
        m_BaselineWidth = XmlConverter.XmlNodeToInt(xDateTimeScale, cBaselineWidth);

        XmlNode xScale = xDateTimeScale.SelectSingleNode(cScaleMinute);
        m_arrScales[cIndexScaleMinute].Initialize(xScale);
        
        xScale = xDateTimeScale.SelectSingleNode(cScaleHour);
        m_arrScales[cIndexScaleHour].Initialize(xScale);
        
        xScale = xDateTimeScale.SelectSingleNode(cScaleDay);
        m_arrScales[cIndexScaleDay].Initialize(xScale);
        
        xScale = xDateTimeScale.SelectSingleNode(cScaleWeek);
        m_arrScales[cIndexScaleWeek].Initialize(xScale);
        
        xScale = xDateTimeScale.SelectSingleNode(cScaleMonth);
        m_arrScales[cIndexScaleMonth].Initialize(xScale);
        
        xScale = xDateTimeScale.SelectSingleNode(cScaleYear);
        m_arrScales[cIndexScaleYear].Initialize(xScale);
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);
      }
    }

    #endregion

    #region GetXml

    /// <summary>
    /// The document has a declaration with standalone="yes" and a DateTimeScale root. Its children
    /// are the baseline colour (Color.Name), the baseline width, and one element per sub-scale in
    /// minute-to-year order, named with the same constants Initialize reads. Returns null if any
    /// step throws.
    /// </summary>
    public XmlDocument GetXml()
    {

      try
      {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", null, "yes"));

        XmlElement xmlElement = xmlDocument.CreateElement(cDateTimeScale);
        xmlDocument.AppendChild(xmlElement);

        XmlElement xmlBaselineColor = xmlDocument.CreateElement(cBaselineColor);
        xmlBaselineColor.InnerText = m_BaselineColor.Name;
        xmlElement.AppendChild(xmlBaselineColor);

        XmlElement xmlBaselineWidth = xmlDocument.CreateElement(cBaselineWidth);
        xmlBaselineWidth.InnerText = m_BaselineWidth.ToString();
        xmlElement.AppendChild(xmlBaselineWidth);

        xmlElement.AppendChild(m_arrScales[cIndexScaleMinute].GetXml(xmlDocument, cScaleMinute));
        xmlElement.AppendChild(m_arrScales[cIndexScaleHour].GetXml(xmlDocument, cScaleHour));
        xmlElement.AppendChild(m_arrScales[cIndexScaleDay].GetXml(xmlDocument, cScaleDay));
        xmlElement.AppendChild(m_arrScales[cIndexScaleWeek].GetXml(xmlDocument, cScaleWeek));
        xmlElement.AppendChild(m_arrScales[cIndexScaleMonth].GetXml(xmlDocument, cScaleMonth));
        xmlElement.AppendChild(m_arrScales[cIndexScaleYear].GetXml(xmlDocument, cScaleYear));

        return xmlDocument;
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

        return null;
      }
    }

    #endregion

    #region OnPaddingChanged / OnResize

    /// <summary>
    /// Padding moves the ends of the pixel span, so the mapping has to be recomputed.
    /// </summary>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      UpdateScales();
    }

    /// <summary>
    /// A new width or height changes the span as well.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      UpdateScales();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Each of these setters recomputes the scales immediately. There is no ordering check between
    /// minDateTime and maxDateTime; a minimum later than the maximum makes the factor negative.
    /// </summary>
    [Category("DateTimeAxis")]
    public enmScaleType ScaleType
    {
      get { return m_ScaleType; }

      set { m_ScaleType = value; UpdateScales(); }
    }

    [Category("DateTimeAxis")]
    public DateTime minDateTime
    {
      get { return m_minDateTime; }

      set { m_minDateTime = value; UpdateScales(); }
    }

    [Category("DateTimeAxis")]
    public DateTime maxDateTime
    {
      get { return m_maxDateTime; }

      set { m_maxDateTime = value; UpdateScales(); }
    }

    /// <summary>
    /// Returns the live array rather than a copy, and hides it from the property grid.
    /// </summary>
    [Browsable(false)]
    public CScaleBase[] arrScale
    {
      get { return m_arrScales; }
    }

    /// <summary>
    /// Typed views for the designer. Content serialization makes the designer write out the
    /// sub-scale's own properties instead of replacing the object. If the slot holds another type,
    /// the cast throws and the catch returns null.
    /// </summary>
    [Category("DateTimeAxis")]
    [Description("Details about the year scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleYear Scale5_Year
    {
      get
      {
        try
        {
          return (CScaleYear)m_arrScales[cIndexScaleYear];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    [Category("DateTimeAxis")]
    [Description("Details about the month scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleMonth Scale4_Month
    {
      get
      {
        try
        {
          return (CScaleMonth)m_arrScales[cIndexScaleMonth];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    [Category("DateTimeAxis")]
    [Description("Details about the week scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleWeek Scale3_Week
    {
      get
      {
        try
        {
          return (CScaleWeek)m_arrScales[cIndexScaleWeek];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    [Category("DateTimeAxis")]
    [Description("Details about the day scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleDay Scale2_Day
    {
      get
      {
        try
        {
          return (CScaleDay)m_arrScales[cIndexScaleDay];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    [Category("DateTimeAxis")]
    [Description("Details about the hour scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleHour Scale1_Hour
    {
      get
      {
        try
        {
          return (CScaleHour)m_arrScales[cIndexScaleHour];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    [Category("DateTimeAxis")]
    [Description("Details about the minute scale")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public CScaleMinute Scale0_Minute
    {
      get
      {
        try
        {
          return (CScaleMinute)m_arrScales[cIndexScaleMinute];
        }
        catch (Exception exception)
        {
          TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

          return null;
        }
      }
    }

    /// <summary>
    /// Baseline width and colour only affect drawing, so Invalidate is enough and the mapping is
    /// left alone.
    /// </summary>
    [Category("DateTimeAxis")]
    [Description("Width of the baseline, in pixels")]
    public int BaselineWidth
    {
      get { return m_BaselineWidth; }

      set { m_BaselineWidth = value; this.Invalidate(); }
    }

    [Category("DateTimeAxis")]
    [Description("Color of the baseline")]
    public Color BaselineColor
    {
      get { return m_BaselineColor; }

      set { m_BaselineColor = value; this.Invalidate(); }
    }

    #endregion

    #region DateTime / Conversions

    /// <summary>
    /// Linear mapping from the range start. With Padding.Left = Padding.Right = 10, Width 500 and a
    /// one-day range, the span is 10..490 and the factor is 480/86400 ≈ 0.005556. Noon (43200 s)
    /// then maps to 10 + 240 = 250.
    /// </summary>
    public float DateTimeToPx(DateTime dt)
    {
      TimeSpan span = dt - m_minDateTime;

      return (float)(m_pxMinimum + m_factorDateTimeToPx * span.TotalSeconds);
    }

    public DateTime PxToDateTime(float px)
    {
      return PxToDateTime(px, false);
    }

    /// <summary>
    /// Inverse of DateTimeToPx. When the factor is 0, the division yields NaN or infinity,
    /// TimeSpan.FromSeconds throws, and the catch returns DateTime.MinValue. With roundToFrame set,
    /// snapping is left to the minute scale's RoundToFrame.
    /// </summary>
    public DateTime PxToDateTime(float px, bool roundToFrame)
    {

      try
      {
        TimeSpan span = TimeSpan.FromSeconds( (px - m_pxMinimum) / m_factorDateTimeToPx);

        if (roundToFrame)
        {
          CScaleMinute scaleMinute = m_arrScales[cIndexScaleMinute] as CScaleMinute;

          if (scaleMinute != null)
            return scaleMinute.RoundToFrame(m_minDateTime + span);
          else
            throw new Exception("DateTimeScaleMinute is null");
        }
        else
          return m_minDateTime + span;
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);

        return DateTime.MinValue;
      }
    }

    #endregion

    #region UpdateScales / OnPaint / Dispose

    private void OnScaleChanged(object sender, EventArgs e)
    {
      UpdateScales();
    }

    /// <summary>
    /// XScaleTop and XScaleBottom use the horizontal span; every other value uses the vertical one.
    /// Each sub-scale gets the orientation before SetDateTimeRange. The factor is computed after
    /// the loop, and the event fires only once both are done.
    /// </summary>
    void UpdateScales()
    {

      try
      {

        if ((m_ScaleType == enmScaleType.XScaleTop) || (m_ScaleType == enmScaleType.XScaleBottom))
        {
          m_pxMinimum = Padding.Left;
          m_pxMaximum = Width - Padding.Right;
        }
        else
        {
          m_pxMinimum = Padding.Top;
          m_pxMaximum = Height - Padding.Bottom;
        }

        foreach (CScaleBase scale in m_arrScales)
        {
          scale.ScaleType = m_ScaleType;

          scale.SetDateTimeRange(m_minDateTime, m_maxDateTime, m_pxMinimum, m_pxMaximum);
        }

        TimeSpan totalSpan = m_maxDateTime - m_minDateTime;

        // Guards against division by zero when min equals max, leaving a zero factor.
        if (totalSpan.TotalSeconds != 0)
          m_factorDateTimeToPx = (m_pxMaximum - m_pxMinimum) / totalSpan.TotalSeconds;
        else
          m_factorDateTimeToPx = 0;

        if (DateTimeScaleChanged != null)
          DateTimeScaleChanged(this, EventArgs.Empty);

        Invalidate();
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);
      }
    }

    /// <summary>
    /// The baseline is inset from the padding by the largest inward tick length among the
    /// sub-scales. For XScaleBottom with Padding.Top 5 and a largest Inside of 8, it lies at y =
    /// 13. Ticks are drawn next, then labels. Each scale receives the same baseline and the shared
    /// OffsetLabel by reference, so any change one scale makes to the offset is what the next scale
    /// starts from.
    /// </summary>
    protected override void OnPaint(PaintEventArgs pe)
    {

      try
      {
        base.OnPaint(pe);

        pe.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        float pxBaseline;

        // Draw the baseline after determining the maximum tick height
        using (Pen pen = new Pen(m_BaselineColor, m_BaselineWidth))
        {
          // Flat caps keep the line from extending past the padding edges.
          pen.EndCap = LineCap.Flat;
          pen.StartCap = LineCap.Flat;

          int maxInside = 0;
          foreach (CScaleBase scale in m_arrScales)
            maxInside = Math.Max(maxInside, scale.TickScale.Inside);

          // XScaleBottom puts the baseline near the top of the control, XScaleTop near the bottom,
          // and a vertical axis near the right edge.
          if (m_ScaleType == enmScaleType.XScaleBottom)
          {
            pxBaseline = Padding.Top + maxInside;
            pe.Graphics.DrawLine(pen, Padding.Left, pxBaseline,
                                      Width - Padding.Right, pxBaseline);
          }
          else if (m_ScaleType == enmScaleType.XScaleTop)
          {
            pxBaseline = Height - Padding.Bottom - maxInside;
            pe.Graphics.DrawLine(pen, Padding.Left, pxBaseline,
                                      Width - Padding.Right, pxBaseline);
          }
          else
          {
            pxBaseline = Width - Padding.Right - maxInside;
            pe.Graphics.DrawLine(pen, pxBaseline, Padding.Top,
                                      pxBaseline, Height - Padding.Bottom);
          }
        }

        // Draw the tick-marks
        foreach (CScaleBase scale in m_arrScales)
          scale.DrawTicks(pe.Graphics, pxBaseline);

        // Draw the labels
        float OffsetLabel = pxBaseline;
        foreach (CScaleBase scale in m_arrScales)
          scale.DrawLabels(pe.Graphics, pxBaseline, ref OffsetLabel);
      }
      catch (Exception exception)
      {
        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, exception);
      }
    }

    /// <summary>
    /// Detaches the handler added in the constructor, so scales kept elsewhere no longer update
    /// this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (m_arrScales != null)
      {
        // A new delegate for the same target and method compares equal, so this removes the
        // handler added in the constructor.
        foreach (CScaleBase scale in m_arrScales)
          scale.ScaleChanged -= new EventHandler(OnScaleChanged);
      }
 
      // The container created in InitializeComponent is disposed only on an explicit Dispose, not
      // during finalization.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Component Designer Methods

    private void InitializeComponent()
    {
      components = new Container();
    }

    #endregion

    #region ComponentModel.IContainer

    System.ComponentModel.IContainer components = null;

    #endregion

  }
}
