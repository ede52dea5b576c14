/*
 * Checks small helpers against fixed inputs: rounding dates and finding the next break, filling a
 * text mask from an object's properties, replacing characters invalid in file and path names,
 * picking invalid entries out of a recipient list, typed reads of XML child nodes, and sorting
 * through two SortableBindingList types and SortComparer. Each test builds its own input; only the
 * XML test changes the thread culture, and it restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using Xunit;
using zalvoLix.Library.Extension;
using zalvoLix.Library.Sortables;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Tests.Library
{
    public class UtilityTests
    {
        [Fact]
        public void CDateTime_RoundsCutsAndFindsNextBreak()
        {
            // One base time, 13:37:29.600, for every call below.
            var t = new DateTime(2024, 3, 5, 13, 37, 29, 600);
            // Rounding goes to the nearest multiple: 29.6 s is nearer 30 than 20 at a 10-second
            // step; 37.5 minutes is nearer 35 than 40 at a 5-minute step; 13:37 goes up to 14:00;
            // and past noon goes to the next midnight.
            Assert.Equal(new DateTime(2024, 3, 5, 13, 37, 30), CDateTime.RoundToSecond(t, 10));
            Assert.Equal(new DateTime(2024, 3, 5, 13, 35, 0), CDateTime.RoundToMinute(t, 5));
            Assert.Equal(new DateTime(2024, 3, 5, 14, 0, 0), CDateTime.RoundToHour(t, 1));
            Assert.Equal(new DateTime(2024, 3, 6), CDateTime.RoundToDay(t, 1));
            // Cutting drops the remainder: the 600 ms go, 37 minutes fall to 30 at a 15-minute
            // step, and hour 13 falls to 12 at a 6-hour step.
            Assert.Equal(new DateTime(2024, 3, 5, 13, 37, 29), CDateTime.CutToSecond(t));
            Assert.Equal(new DateTime(2024, 3, 5, 13, 30, 0), CDateTime.CutToMinute(t, 15));
            Assert.Equal(new DateTime(2024, 3, 5, 12, 0, 0), CDateTime.CutToHour(t, 6));
            Assert.Equal(new DateTime(2024, 3, 5), CDateTime.CutToDay(t));
            // A break is the next multiple of the step after the time: 29.6 s goes to 30 s at a
            // 15-second step, and hour 13 goes to 16 at a 4-hour step.
            Assert.Equal(new DateTime(2024, 3, 5, 13, 37, 30), CDateTime.NextSecondBreak(t, 15));
            Assert.Equal(new DateTime(2024, 3, 5, 13, 38, 0), CDateTime.NextMinuteBreak(t));
            Assert.Equal(new DateTime(2024, 3, 5, 16, 0, 0), CDateTime.NextHourBreak(t, 4));
            Assert.Equal(new DateTime(2024, 3, 6), CDateTime.NextDayBreak(t));
            // A step of zero is refused.
            Assert.Throws<ArgumentException>(() => CDateTime.CutToMinute(t, 0));
        }

        public class Logger
        {
            public string Name { get; set; }
            public int Serial { get; set; }
            public DateTime Start { get; set; }
        }

        [Fact]
        public void MaskResolver_FillsPropertiesWithFormats()
        {
            var o = new Logger { Name = "Cellar", Serial = 7, Start = new DateTime(2024, 1, 2, 3, 4, 5) };
            // Each {Name:format} placeholder becomes the property's value formatted with the text
            // after the colon, so Serial 7 with D3 gives 007; a placeholder naming no property,
            // like {Unknown}, becomes empty.
            Assert.Equal(@"C:\Data\Cellar\007_20240102-0304_.utl",
                         MaskResolver.ResolveMaskedString(@"C:\Data\{Name}\{Serial:D3}_{Start:yyyyMMdd-HHmm}_{Unknown}.utl", o));
            // A property without a value gives an empty text.
            Assert.Equal("_7", MaskResolver.ResolveMaskedString("{Name}_{Serial}", new Logger { Serial = 7 }));
        }

        [Fact]
        public void FilenameChecker_ReplacesCharactersInvalidOnThisSystem()
        {
            // The first invalid file-name character of the running system is used, so the check
            // holds on any platform.
            string bad = new string(System.IO.Path.GetInvalidFileNameChars().Take(1).ToArray());
            Assert.Equal("a_b", FilenameChecker.RemoveInvalidFilenameChars("a" + bad + "b", '_'));
            string sep = System.IO.Path.DirectorySeparatorChar.ToString();
            string root = System.IO.Path.GetPathRoot(System.IO.Path.GetTempPath());
            // Separators and the root stay; invalid characters inside a part are replaced.
            Assert.Equal(root + "d" + sep + "x_y" + sep + "f",
                         FilenameChecker.RemoveInvalidPathnameChars(root + "d" + sep + "x\0y" + sep + "f", '_'));
            // In a file name the directory separator is itself invalid and is replaced, unlike in
            // a path.
            Assert.Equal("d_f", FilenameChecker.RemoveInvalidFilenameChars("d" + sep + "f", '_'));
        }

        [Fact]
        public void MailAddressChecker_ReturnsTheInvalidEntries()
        {
            // Entries are split on semicolons, commas and spaces, and only those not accepted come
            // back, in input order; the upper-case domain is accepted.
            Assert.Equal(new[] { "nobody", "c@d.travel" },
                         MailAddressChecker.CheckMailRecipients("a@b.de; nobody, c@d.travel x.y@host.COM"));
            // Separators alone give no entries, and so no invalid ones.
            Assert.Empty(MailAddressChecker.CheckMailRecipients(" ;, "));
        }

        [Fact]
        public void XmlConverter_ReadsTypedChildren()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The number texts use points, so the invariant culture is set for parsing.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml("<n><i>-12</i><e></e><s>300</s><b>255</b><ts>36:30:00</ts><tn>90</tn><h>1F</h>" +
                            "<f>1.5</f><fn>null</fn><d>2.25</d><l>9000000000</l><u>4000000000</u>" +
                            "<u8>18000000000000000000</u8><g>0f8fad5b-d9cb-469f-a165-70867728950e</g><v>1.2.3</v>" +
                            "<t>true</t><ip>192.168.1.2</ip><c>FFFF0000</c><cn>Blue</cn><dt>2000-01-02T03:04:05</dt>" +
                            "<df>02.01.2000</df><en>saturday</en></n>");
                XmlNode n = doc.DocumentElement;
                // Plain readers throw ArgumentException when the node is missing or its text does
                // not parse; the Null variants return null for a missing node, an empty node and,
                // for floats, the text null, but still throw on text like Blue.
                Assert.Equal(-12, XmlConverter.XmlNodeToInt(n, "i"));
                Assert.Equal(-12, XmlConverter.XmlNodeToIntNull(n, "i"));
                Assert.Null(XmlConverter.XmlNodeToIntNull(n, "e"));
                Assert.Null(XmlConverter.XmlNodeToIntNull(n, "missing"));
                Assert.Equal((short)300, XmlConverter.XmlNodeToShort(n, "s"));
                Assert.Equal((byte)255, XmlConverter.XmlNodeToByte(n, "b"));
                // Text with colons reads as hours:minutes:seconds and may pass 24 hours; a bare
                // number is taken in the given unit, so 90 with Minute is 90 minutes.
                Assert.Equal(new TimeSpan(36, 30, 0), XmlConverter.XmlNodeToTimespan(n, "ts"));
                Assert.Equal(TimeSpan.FromMinutes(90), XmlConverter.XmlNodeToTimespan(n, "tn", XmlConverter.enmTimeSpanDefaultUnit.Minute));
                // The hex reader takes 1F as 31.
                Assert.Equal(31, XmlConverter.XmlNodeHexToInt(n, "h"));
                Assert.Equal(1.5f, XmlConverter.XmlNodeToFloat(n, "f"));
                Assert.Equal(1.5f, XmlConverter.XmlNodeToFloatNull(n, "f"));
                Assert.Null(XmlConverter.XmlNodeToFloatNull(n, "fn"));
                Assert.Null(XmlConverter.XmlNodeToFloatNull(n, "e"));
                Assert.Null(XmlConverter.XmlNodeToFloatNull(n, "missing"));
                Assert.Throws<ArgumentException>(() => XmlConverter.XmlNodeToFloatNull(n, "cn"));
                Assert.Equal(2.25, XmlConverter.XmlNodeToDouble(n, "d"));
                Assert.Equal(9000000000L, XmlConverter.XmlNodeToLong(n, "l"));
                Assert.Equal(4000000000u, XmlConverter.XmlNodeToUInt32(n, "u"));
                Assert.Equal(18000000000000000000ul, XmlConverter.XmlNodeToUInt64(n, "u8"));
                Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), XmlConverter.XmlNodeToGuid(n, "g"));
                Assert.Equal(new Version(1, 2, 3), XmlConverter.XmlNodeToVersion(n, "v"));
                Assert.True(XmlConverter.XmlNodeToBool(n, "t"));
                // The default is returned only for a missing node; an empty node reads as an empty
                // string.
                Assert.True(XmlConverter.XmlNodeToBool(n, "missing", true));
                Assert.Equal("", XmlConverter.XmlNodeToString(n, "e"));
                Assert.Equal("dflt", XmlConverter.XmlNodeToString(n, "missing", "dflt"));
                Assert.Equal(IPAddress.Parse("192.168.1.2"), XmlConverter.XmlNodeToIpAddress(n, "ip"));
                // Colors read from ARGB hex or by name; ToArgb is compared because Color equality
                // also compares whether the color is named.
                Assert.Equal(Color.Red.ToArgb(), XmlConverter.XmlNodeToColor(n, "c").ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), XmlConverter.XmlNodeToColor(n, "cn").ToArgb());
                Assert.Equal(new DateTime(2000, 1, 2, 3, 4, 5), XmlConverter.XmlNodeToDateTime(n, "dt"));
                // A format string reads day-first text exactly, and the enum reader ignores case.
                Assert.Equal(new DateTime(2000, 1, 2), XmlConverter.XmlNodeToDateTime(n, "df", "dd.MM.yyyy"));
                Assert.Equal(DayOfWeek.Saturday, XmlConverter.XmlNodeToEnum<DayOfWeek>(n, "en"));
                Assert.Throws<ArgumentException>(() => XmlConverter.XmlNodeToInt(n, "missing"));
                Assert.Throws<ArgumentException>(() => XmlConverter.XmlNodeToInt(n, "f"));
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        public class Row
        {
            public string Name { get; set; }
            /// <summary>
            /// Typed object so that SortComparer meets keys of mixed types.
            /// </summary>
            public object Key { get; set; }
        }

        /// <summary>Comparable with any Plain, which is not comparable itself.</summary>
        public class Keyed : IComparable
        {
            public int K;
            /// <summary>
            /// Takes K from either a Plain or a Keyed, so a Keyed can stand against a Plain.
            /// </summary>
            public int CompareTo(object o) { return K.CompareTo(o is Plain ? ((Plain)o).K : ((Keyed)o).K); }
        }

        /// <summary>
        /// Plain is not IComparable, so SortComparer can order it only through the Keyed on the
        /// other side.
        /// </summary>
        public class Plain { public int K; }

        [Fact]
        public void SortableBindingList_SortsAndRestoresOriginalOrder()
        {
            // The library's list and the Manager's own one.
            foreach (BindingList<Row> list in new BindingList<Row>[] { new SortableBindingList<Row>(), new zalvoLix.Utl3Manager.SortableBindingList<Row>() })
            {
                // Added out of order so that RemoveSort has a distinct order to restore.
                foreach (string s in new[] { "b", "c", "a" }) list.Add(new Row { Name = s });
                PropertyDescriptor name = TypeDescriptor.GetProperties(typeof(Row))["Name"];
                ((IBindingList)list).ApplySort(name, ListSortDirection.Descending);
                Assert.Equal("cba", string.Concat(list.Select(r => r.Name)));
                ((IBindingList)list).ApplySort(name, ListSortDirection.Ascending);
                Assert.Equal("abc", string.Concat(list.Select(r => r.Name)));
                Assert.True(((IBindingList)list).IsSorted);
                // Rows added and removed while sorted stay added and removed.
                list.Add(new Row { Name = "d" });
                // While sorted, abc becomes abcd and c is then removed; RemoveSort returns to
                // insertion order, b a d, keeping the new d and leaving c out.
                list.Remove(list.Single(r => r.Name == "c"));
                ((IBindingList)list).RemoveSort();
                Assert.Equal("bad", string.Concat(list.Select(r => r.Name)));
                Assert.False(((IBindingList)list).IsSorted);
            }
        }

        [Fact]
        public void SortComparer_OrdersMixedComparableValues()
        {
            var cmp = new SortComparer<Row>(TypeDescriptor.GetProperties(typeof(Row))["Key"], ListSortDirection.Ascending);
            var small = new Row { Key = new Plain { K = 1 } };
            var big = new Row { Key = new Keyed { K = 2 } };
            // Only y is comparable: x against y must still come out as x against y.
            Assert.True(cmp.Compare(small, big) < 0);
            Assert.True(cmp.Compare(big, small) > 0);
            // A row with a null Key sorts before one with a value.
            Assert.True(cmp.Compare(new Row(), small) < 0);
        }
    }
}
