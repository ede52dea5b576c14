/*
 * Drives the integer, float, time span and date-time boxes as a user would: text is put into the
 * inner TextBox, and the protected OnValidating is invoked by reflection, which is where each box
 * parses, rounds, clamps and raises its events. The constructor forces the invariant culture and
 * Dispose restores the caller's, so decimal points in the expected texts do not depend on the
 * machine; two tests switch to a comma culture part-way and rely on Dispose to undo it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Controls;

namespace zalvoLix.Tests.Library
{
    public class ControlTests : IDisposable
    {
        /// <summary>
        /// Captured when the field is initialised, before the constructor body replaces the
        /// culture, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo m_Culture = Thread.CurrentThread.CurrentCulture;
        public ControlTests() { Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; }
        public void Dispose() { Thread.CurrentThread.CurrentCulture = m_Culture; }

        /// <summary>Types text into the box and leaves it, as the user does; true if accepted.</summary>
        private static bool Enter(Control box, string text)
        {
            // A plain TextBox is used directly; a composite box must hold exactly one TextBox
            // child, or Single throws.
            TextBox txt = box as TextBox ?? box.Controls.OfType<TextBox>().Single();
            txt.Text = text;
            var e = new CancelEventArgs();
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { e });
            // The box rejects an entry by setting Cancel, so false means the text was refused.
            return !e.Cancel;
        }

        private static string Shown(Control box)
        {
            return (box as TextBox ?? box.Controls.OfType<TextBox>().Single()).Text.Trim();
        }

        [Fact]
        public void IntegerBox_ParsesRoundsAndClamps()
        {
            // With a step of 5 and the default rounding, 17 becomes 15, so the default cuts down;
            // under Nearest, 18 goes to 20, -8 to -10 and -7 to -5, and 99 is clamped to 45, the
            // largest multiple of 5 not above 48.
            using (var box = new IntegerBox { minValue = -100, maxValue = 48, RoundingSize = 5 })
            {
                int changed = 0;
                box.ValueChanged += (s, e) => changed++;
                Enter(box, "17");
                Assert.Equal(15, box.Value);
                box.RoundingType = enmRoundingType.Nearest;
                Enter(box, "18");
                Assert.Equal("20", Shown(box));
                box.Value = -8;
                Assert.Equal(-10, box.Value);
                box.Value = -7;
                Assert.Equal(-5, box.Value);
                box.Value = 99;
                Assert.Equal(45, box.Value);
                // Unparsable text is refused and the last value shown again; the five counted
                // changes are 15, 20, -10, -5 and 45, so the refused entry raises no ValueChanged.
                Enter(box, "x");
                Assert.Equal("45", Shown(box));
                Assert.Equal(5, changed);

                enmTypeOutOfRange? seen = null;
                // Cancelling OutOfRange makes the box drop -200 altogether instead of clamping it,
                // so 45 stays.
                box.OutOfRange += (s, e) => { seen = e.TypeOutOfRange; e.Cancel = true; };
                box.Value = -200;
                Assert.Equal(enmTypeOutOfRange.Below, seen);
                Assert.Equal(45, box.Value);
            }
        }

        [Fact]
        public void FloatBox_ParsesRoundsClampsAndFormats()
        {
            using (var box = new FloatBox { Value = 1.5f })
            {
                // The default format shows two decimals.
                Assert.Equal("1.50", box.Text);
                box.minValue = -5f;
                box.maxValue = 5f;
                box.RoundingSize = 0.5f;
                box.RoundingType = enmRoundingType.Nearest;
                // With a step of 0.5, -2.9 rounds to -3.0 and typed 2.8 to 3.0, while under CutOff
                // 2.7 is cut down to 2.5.
                box.Value = -2.9f;
                Assert.Equal("-3.00", box.Text);
                Enter(box, "2.8");
                Assert.Equal(3f, box.Value);
                box.Value = 7f;
                Assert.Equal(5f, box.Value);
                box.RoundingType = enmRoundingType.CutOff;
                Enter(box, "2.7");
                Assert.Equal(2.5f, box.Value);
                // Changing Format reformats the current value at once, without a new entry.
                box.Format = "0.0";
                Assert.Equal("2.5", box.Text);

                // In a comma culture the comma is the decimal separator that may be typed.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var key = new KeyPressEventArgs(',');
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { key });
                // Handled stays false, so the comma is let through as a legal character.
                Assert.False(key.Handled);
                Enter(box, "-2,5");
                Assert.Equal(-2.5f, box.Value);
            }
        }

        [Fact]
        public void TimeSpanBox_ParsesRoundsAndClamps()
        {
            using (var box = new TimeSpanBox { maxValue = TimeSpan.FromHours(30), ShowButton = false })
            {
                int changed = 0;
                box.ValueChanged += (s, e) => changed++;
                // Without a value the box shows three dashes; entering them later sets
                // TimeSpan.Zero.
                Assert.Equal("---", Shown(box));
                // The typed '.' is the decimal point in a comma culture too.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // The point is a decimal point in hours: 1.5 h is 90 minutes.
                Assert.True(Enter(box, "1.5"));
                Assert.Equal(TimeSpan.FromMinutes(90), box.Value);
                // The default step cuts 37 minutes down to 35; "1.2:30" reads as 1 day, 2 hours
                // and 30 minutes, shown as 26:30 in total hours; 40:00 is clamped to the 30-hour
                // maximum; under Nearest, 38 minutes go to 40.
                Enter(box, "0:37");
                Assert.Equal("00:35", Shown(box));
                Enter(box, "1.2:30");
                Assert.Equal("26:30", Shown(box));
                Enter(box, "40:00");
                Assert.Equal(TimeSpan.FromHours(30), box.Value);
                box.RoundingType = enmTimeSpanRoundingType.Nearest;
                Enter(box, "0:38");
                Assert.Equal(TimeSpan.FromMinutes(40), box.Value);
                Enter(box, "---");
                Assert.Equal(TimeSpan.Zero, box.Value);
                Assert.False(Enter(box, "abc"));
                // Six changes: 1:30, 0:35, 26:30, 30:00, 0:40 and zero; the refused "abc" adds
                // none.
                Assert.Equal(6, changed);

                // Leaving the box without an edit keeps the seconds of a seconds step, and a day or
                // more shown with milliseconds is read back.
                box.RoundingUnit = enmTimeSpanRoundingUnit.Second;
                box.RoundingSize = 1;
                Enter(box, "1:02:03");
                // Leaving the box with its own shown text must read back the same value: seconds
                // here, and below a value over a day shown with milliseconds.
                Assert.True(Enter(box, Shown(box)));
                Assert.Equal(new TimeSpan(1, 2, 3), box.Value);
                box.ShowMilliseconds = true;
                box.Value = new TimeSpan(26, 0, 1);
                Assert.True(Enter(box, Shown(box)));
                Assert.Equal(new TimeSpan(26, 0, 1), box.Value);
            }
        }

        [Fact]
        public void DateTimeBox_ParsesRoundsAndClamps()
        {
            using (var box = new DateTimeBox { minTime = TimeSpan.FromHours(8) })
            {
                // 06:00 is before the 08:00 minTime, so the time is raised to 08:00 on the same
                // day.
                box.Value = new DateTime(2024, 5, 6, 6, 0, 0);
                Assert.Equal(new DateTime(2024, 5, 6, 8, 0, 0), box.Value);
                TimeSpanBox time = box.Controls.OfType<TimeSpanBox>().Single();
                // The time part is a TimeSpanBox child: 10:37 is cut to 10:30, and 30:00 is
                // expected to give midnight of the next day, not 30 hours past the date.
                Enter(time, "10:37");
                Assert.Equal(new DateTime(2024, 5, 6, 10, 30, 0), box.Value);
                Enter(time, "30:00");
                Assert.Equal(new DateTime(2024, 5, 7), box.Value);
            }
        }
    }
}
