/*
 * Covers the sample list as read from a simulated logger and as built by hand. It checks saving to
 * XML and loading back across cultures and units, matching samples by their time, and copying to
 * the clipboard. The read helper leaves a gap at index 1, and each path must keep that gap.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using zalvoLix.Utl3Lib;

namespace zalvoLix.Tests.Device
{
    /// <summary>
    /// A logger's samples, read out, with one sample marked invalid: saved as XML and copied.
    /// </summary>
    public class SampleListTests
    {
        /// <summary>
        /// RemoveAt(1) keeps the entry with a null value instead of shifting the rest: the count
        /// stays the same, and a 3-sample list still gives 3 data lines.
        /// </summary>
        private static SampleList ReadWithGap(int samples)
        {
            int id = SimulatedLoggers.Plug("2.00 " + samples)[0];
            ListUtlDevice devices = new ListUtlDevice();
            devices.UtlRescan();
            SampleList list = devices.Single(d => d.SerialNumber == id).ReadSamples(TimeSpan.Zero);
            list.RemoveAt(1);
            return list;
        }

        /// <summary>
        /// Runs the action under the given static unit and restores the old unit even if the action
        /// throws.
        /// </summary>
        private static void InUnit(enmTemperatureUnit unit, Action action)
        {
            enmTemperatureUnit old = SampleList.TemperatureUnit;
            SampleList.TemperatureUnit = unit;
            try
            {
                action();
            }
            finally
            {
                SampleList.TemperatureUnit = old;
            }
        }

        [Fact]
        public void XmlRoundTripKeepsValuesAndGap()
        {
            SampleList list = ReadWithGap(40);
            XmlDocument doc = new XmlDocument();
            XmlNode node = null;
            // Written in a comma culture, read in another one.
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // The list is written in Fahrenheit under de-DE and read back under the previous
            // culture. The values still match in kelvin to 0.01.
            InUnit(enmTemperatureUnit.Fahrenheit, () => node = list.GetXml(doc, "SampleList"));
            Thread.CurrentThread.CurrentCulture = culture;
            SampleList back = new SampleList(list.SamplingStartsAt, list.SamplingInterval, node);
            Assert.Equal(list.Count, back.Count);
            Assert.Null(back[1].SampleValue);
            for (int i = 0; i < list.Count; i++)
            {
                Assert.Equal(list[i].Time, back[i].Time);
                // The gap compares as 0 on both sides.
                Assert.Equal(list[i].SampleValue ?? 0, back[i].SampleValue ?? 0, 0.01);
            }
        }

        [Fact]
        public void ContainsAndRemoveTakeOnlyASampleAtItsOwnTime()
        {
            SampleList list = new SampleList(new DateTime(2024, 1, 1), TimeSpan.FromMinutes(1), false);
            list.Add(293f);
            list.Add(294f);
            // A sample 30 s off an existing time is not matched, even with the same value. Only
            // the list's own entry is removed.
            Assert.False(list.Contains(new Sample(list[0].Time.AddSeconds(-30), 293f, false)));
            Assert.False(list.Remove(new Sample(list[1].Time.AddSeconds(30), 294f, false)));
            Assert.True(list.Remove(list[1]));
            Assert.Equal(1, list.Count);
        }

        [Fact]
        public void CopyToClipboardWritesOneLinePerSample()
        {
            SampleList list = ReadWithGap(3);
            string text = null;
            // The clipboard needs a single-threaded apartment, so the copy runs on an STA thread
            // that is joined before the checks.
            Thread sta = new Thread(() => InUnit(enmTemperatureUnit.Celsius, () =>
            {
                list.CopyToClipboard();
                text = Clipboard.GetText();
            }));
            sta.SetApartmentState(ApartmentState.STA);
            sta.Start();
            sta.Join();
            string[] lines = text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Date&Time\tTemperature °C", lines[0]);
            // The gap line keeps its time and a tab but has no value.
            Assert.Equal(string.Format("{0:dd.MM.yyyy HH:mm:ss}\t", list[1].Time), lines[2]);
            // Values are written in Celsius, as the header says, and times in dd.MM.yyyy HH:mm:ss
            // format.
            Assert.Equal(string.Format("{0:dd.MM.yyyy HH:mm:ss}\t{1}", list[2].Time, list[2].ValueCelsius), lines[3]);
            Assert.Equal(4, lines.Length);
        }
    }
}
