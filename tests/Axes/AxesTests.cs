/*
 * Checks the date-time axis and the linear value axis. Each is built at fixed pixel sizes, and its
 * tick lists, pixel mapping, XML round trip and painted pixels are compared with values worked out
 * by hand. The date-time scale keeps one tick level per calendar unit, from minutes up to years. A
 * level whose ticks would be too many or too close together has no tick array at all. The linear
 * scale spreads its ticks over four gap sizes, and each level leaves out the values a coarser
 * level already holds.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Controls;
using zalvoLix.Utl3Manager;

namespace zalvoLix.Tests.Axes
{
    public class AxesTests
    {
        /// <summary>
        /// Builds a bottom axis 60 px high. With 20 px padding on each side, a 600 px width leaves
        /// 560 px between min and max, the figure all the worked values below rely on.
        /// </summary>
        static CDateTimeScale NewDateTimeScale(DateTime min, DateTime max, int width)
        {
            var scale = new CDateTimeScale { ScaleType = enmScaleType.XScaleBottom, Size = new Size(width, 60), Padding = new Padding(20, 5, 20, 5) };
            scale.minDateTime = min;
            scale.maxDateTime = max;
            return scale;
        }

        static DateTime D(string s)
        {
            // Invariant culture, so the test dates parse the same on any machine.
            return DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// arrScale is indexed by level, 0 to 5, in the order of Scale0_Minute to Scale5_Year.
        /// Every row expects exactly three majors, all inside min and max. At level 1, for
        /// instance, 10:00 lies before the 10:07 minimum and is left out, so 11:00, 12:00 and 13:00
        /// remain, the last equal to max. At level 3 the majors fall seven days apart, on 03-11,
        /// 03-18 and 03-25.
        /// </summary>
        [Theory]
        [InlineData(0, "2024-03-10 10:07", "2024-03-10 10:52", "2024-03-10 10:15", "2024-03-10 10:30", "2024-03-10 10:45")]
        [InlineData(1, "2024-03-10 10:07", "2024-03-10 13:00", "2024-03-10 11:00", "2024-03-10 12:00", "2024-03-10 13:00")]
        [InlineData(2, "2024-03-10 10:00", "2024-03-13 00:00", "2024-03-11", "2024-03-12", "2024-03-13")]
        [InlineData(3, "2024-03-05 09:00", "2024-03-25 12:00", "2024-03-11", "2024-03-18", "2024-03-25")]
        [InlineData(4, "2024-11-15", "2025-02-01", "2024-12-01", "2025-01-01", "2025-02-01")]
        [InlineData(5, "2021-06-01", "2024-01-01", "2022-01-01", "2023-01-01", "2024-01-01")]
        public void EachLevelPutsItsMajorsOnItsBoundaries(int level, string min, string max, string t0, string t1, string t2)
        {
            using (var scale = NewDateTimeScale(D(min), D(max), 600))
            {
                // Array equality also checks the count, so no extra tick may fall before or after
                // the three.
                Assert.Equal(new[] { D(t0), D(t1), D(t2) }, scale.arrScale[level].arrTicks);
            }
        }

        [Fact]
        public void LevelsKeepWithinMaxTicksAndDensity()
        {
            // One day over 560 px: 25 hours get 22 px each, 97 quarter hours too few for 20 px.
            using (var scale = NewDateTimeScale(D("2024-03-10"), D("2024-03-11"), 600))
            {
                // A level with no usable ticks gives null, not an empty array. The day gets its
                // two midnights, and no month boundary lies inside it, so Scale4_Month is null as
                // well.
                Assert.Null(scale.Scale0_Minute.arrTicks);
                Assert.Equal(25, scale.Scale1_Hour.arrTicks.Length);
                Assert.Equal(2, scale.Scale2_Day.arrTicks.Length);
                Assert.Null(scale.Scale4_Month.arrTicks);

                // MaxTicks 24 is below the 25 hourly ticks, so the level is dropped; raising it to
                // 25 brings the level back.
                scale.Scale1_Hour.MaxTicks = 24;
                Assert.Null(scale.Scale1_Hour.arrTicks);
                scale.Scale1_Hour.MaxTicks = 25;
                Assert.Equal(25, scale.Scale1_Hour.arrTicks.Length);
                // The level is also dropped at MaxDensity 23, because the hourly spacing is
                // counted as 560 / 25 = 22.4 px, which falls short of 23.
                scale.Scale1_Hour.MaxDensity = 23;
                Assert.Null(scale.Scale1_Hour.arrTicks);
            }
        }

        [Fact]
        public void DateTimeToPxAndPxToDateTimeInvertEachOther()
        {
            using (var scale = NewDateTimeScale(D("2024-03-10"), D("2024-03-11"), 600))
            {
                // 06:00 is a quarter of 560 px right of the left padding.
                Assert.Equal(160f, scale.DateTimeToPx(D("2024-03-10 06:00")), 3);
                DateTime dt = D("2024-03-10 17:23:10");
                // A round trip through pixels lands within one second of 17:23:10; the check
                // allows for that rounding.
                Assert.InRange((scale.PxToDateTime(scale.DateTimeToPx(dt)) - dt).TotalSeconds, -1, 1);
                // With true the result snaps: 17:23:10 comes back as 17:15, the quarter hour at or
                // before it.
                Assert.Equal(D("2024-03-10 17:15"), scale.PxToDateTime(scale.DateTimeToPx(dt), true));
            }
        }

        [Fact]
        public void GetXmlIsReadBackByInitialize()
        {
            using (var scale = NewDateTimeScale(D("2024-03-10"), D("2024-03-11"), 600))
            using (var copy = new CDateTimeScale())
            {
                // One property is changed on each level, and of several kinds, so a level or
                // attribute that GetXml or Initialize drops shows up in the checks.
                scale.BaselineWidth = 3;
                scale.Scale0_Minute.Frame = 30;
                scale.Scale1_Hour.MaxTicks = 7;
                scale.Scale2_Day.TickScale.Color = Color.Red;
                scale.Scale2_Day.TickGraph.Width = 4;
                scale.Scale3_Week.Format = "dd.MM";
                scale.Scale4_Month.LabelParalPosition = enmLabelParalPosition.CenteredInterval;
                scale.Scale5_Year.EnableTicks = false;
                scale.Scale5_Year.LabelFont = new Font(FontFamily.GenericSerif, 12f);

                string xml = scale.GetXml().OuterXml;
                // The copy is a fresh default scale, filled only from the document element; it
                // gets no size or dates.
                copy.Initialize(scale.GetXml().DocumentElement);

                Assert.Equal(3, copy.BaselineWidth);
                Assert.Equal(30, copy.Scale0_Minute.Frame);
                Assert.Equal(7, copy.Scale1_Hour.MaxTicks);
                Assert.Equal(Color.Red, copy.Scale2_Day.TickScale.Color);
                Assert.Equal(enmLabelParalPosition.CenteredInterval, copy.Scale4_Month.LabelParalPosition);
                Assert.Equal(12f, copy.Scale5_Year.LabelFont.Size);
                // Comparing the copy's own XML with the first covers the settings not checked one
                // by one, such as the tick width, the week format and the disabled year ticks.
                Assert.Equal(xml, copy.GetXml().OuterXml);
            }
        }

        [Fact]
        public void LinearScaleLevelsTickOnTheirGapsLeavingCoarserTicksOut()
        {
            using (var scale = new LinearScale { Size = new Size(60, 320), Padding = new Padding(0, 10, 0, 10), MinValue = 0, MaxValue = 100 })
            {
                // 300 px for 100: gap 10 is 30 px, gap 5 is 15 px, gap 1 is 3 px (under 5 px).
                Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 10f), scale.TickScalerBigGap.ListTick);
                // The main level ticks every 5 but skips the multiples of 10 that the big-gap
                // level holds: 5, 15, ..., 95.
                Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 10f + 5), scale.TickScalerMain.ListTick);
                // The 1-unit gap would be 3 px, so this level stays empty.
                Assert.Empty(scale.TickScalerSmallGap.ListTick);

                // Over 20 to 22, the 300 px give 150 px per unit and 15 px per tenth.
                scale.MinValue = 20;
                scale.MaxValue = 22;
                // Only 20 is a multiple of 10 in this range, and no odd multiple of 5 lies in it,
                // so main is empty. The unit level takes 21 and 22.
                Assert.Equal(new[] { 20f }, scale.TickScalerBigGap.ListTick);
                Assert.Empty(scale.TickScalerMain.ListTick);
                Assert.Equal(new[] { 21f, 22f }, scale.TickScalerSmallGap.ListTick);
                var tenths = scale.TickScalerVerysmallGap.ListTick;
                // The tenths run from 20.1 to 21.9, less 21.0, which the unit level holds: 9 + 9 =
                // 18. They are compared to 4 places because float steps are not exact.
                Assert.Equal(18, tenths.Count);
                Assert.Equal(20.1f, tenths[0], 4);
                Assert.Equal(21.9f, tenths[17], 4);
            }
        }

        [Fact]
        public void BothAxesPaintTicksWhereTheGraphMapsTheirValues()
        {
            // The form hosts both scales, so they are created and laid out before DrawToBitmap
            // paints them.
            using (var form = new Form { ClientSize = new Size(700, 400) })
            using (var dateScale = NewDateTimeScale(D("2024-03-10"), D("2024-03-11"), 600))
            using (var valueScale = new LinearScale { Bounds = new Rectangle(600, 0, 60, 320), Padding = new Padding(0, 10, 0, 10), MinValue = 0, MaxValue = 100, BaselineColor = Color.Black, BaselineWidth = 1 })
            {
                // Top only places the date scale inside the form. DrawToBitmap paints each control
                // from its own origin, so the pixel positions below are in control coordinates.
                dateScale.Top = 330;
                form.Controls.Add(dateScale);
                form.Controls.Add(valueScale);
                form.Show();
                using (var dateBitmap = new Bitmap(600, 60))
                using (var valueBitmap = new Bitmap(60, 320))
                {
                    dateScale.DrawToBitmap(dateBitmap, new Rectangle(0, 0, 600, 60));
                    valueScale.DrawToBitmap(valueBitmap, new Rectangle(0, 0, 60, 320));
                    // Hour 06:00 at x 160, below the baseline (y 5); no tick half-way between.
                    Assert.True(IsDark(dateBitmap.GetPixel(160, 8)));
                    // x 171 lies between the 06:00 tick at 160 and the 07:00 tick at about 183.
                    Assert.False(IsDark(dateBitmap.GetPixel(171, 8)));
                    // Labels below the ticks.
                    Assert.Contains(Enumerable.Range(12, 40), y => Enumerable.Range(0, 600).Any(x => IsDark(dateBitmap.GetPixel(x, y))));
                    // Value 50 at y = 320 - 10 - 150 = 160, left of the baseline (x 60).
                    Assert.True(IsDark(valueBitmap.GetPixel(55, 160)));
                    // y 153 is 7 px above the 50 tick, about value 52.3, where no level has a
                    // tick.
                    Assert.False(IsDark(valueBitmap.GetPixel(55, 153)));
                    // Some dark pixel left of the ticks, near y 160, stands for the 50 label.
                    Assert.Contains(Enumerable.Range(150, 20), y => Enumerable.Range(0, 50).Any(x => IsDark(valueBitmap.GetPixel(x, y))));
                }
            }
        }

        /// <summary>
        /// A pixel counts as drawn only when it is not fully transparent and darker than mid
        /// brightness, so transparent and light background pixels count as empty.
        /// </summary>
        static bool IsDark(Color c)
        {
            return c.A > 0 && c.GetBrightness() < 0.5f;
        }
    }
}
