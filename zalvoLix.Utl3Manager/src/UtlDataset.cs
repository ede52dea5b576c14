/*
 * Captures one logger read-out, or a dataset loaded from disk, and moves it between memory and
 * three file layouts: a binary serialization, an XML document and a tab-separated text layout. The
 * device constructor copies the logger's status, reads its samples and saves straight away, so
 * creating a dataset always writes a file. Save resolves the masks to a path and hands it to
 * SaveAs, which picks the writer by type and records the path in Filename. Open is the reverse: it
 * picks the reader by type and stamps the path it read from onto the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using zalvoLix.Library.Utilities;
using zalvoLix.Utl3Lib;
using zalvoLix.Utl3Lib.UtlDevice;
using zalvoLix.Utl3Manager.Properties;

namespace zalvoLix.Utl3Manager
{
    /// <summary>
    /// File types a dataset is saved in.
    /// </summary>
    public enum enmFiletype
    {
        /// <summary>
        /// Utl selects the BinaryFormatter layout; each member's lower-cased name gives the
        /// extension, except that Txt is written as .csv.
        /// </summary>
        Utl,
        Xml,
        Txt
    }

    /// <summary>
    /// Snapshot of one logger read-out, or a dataset loaded from a file.
    /// </summary>
    [Serializable]
    public class UtlDataset
    {
        /// <summary>
        /// Left out of binary serialization so a file does not carry its own path; SaveAs and Open
        /// set it from the path actually used.
        /// </summary>
        [NonSerialized]
        private string m_Filename;

        /// <summary>
        /// Copies the logger's values, reads its samples and saves them in the file the masks resolve to.
        /// </summary>
        public UtlDataset(IUtlDevice device, string directoryMask, string filenameMask, enmFiletype filetype)
        {
            Project = device.Project;
            Location = device.Location;
            Name = device.Name;
            SerialNumber = device.SerialNumber;
            FirmwareVersion = device.FirmwareVersion;
            IsVirgin = device.IsVirgin;
            IsSampling = device.IsSampling;
            IsFlatBattery = device.IsFlatBattery;
            IsSamplingInterrupted = device.IsSamplingInterrupted;
            IsRawData = device.IsRawData;
            SamplingStartsAt = device.SamplingStartsAt;
            SamplingInterval = device.SamplingInterval;
            StartDelay = device.StartDelay;
            // Reading happens before Save, so the file holds the samples just read; if the
            // read-out fails, SampleList stays null and the file is saved without samples.
            SampleList = device.ReadSamples(Settings.Default.WaitBeforeRead);

            Save(directoryMask, filenameMask, filetype);
        }

        /// <summary>
        /// Gives FromXml and FromText an empty instance to fill through the private setters.
        /// </summary>
        private UtlDataset()
        {
        }

        #region Properties

        public string Filename { get { return m_Filename; } private set { m_Filename = value; } }
        public string Project { get; set; }
        public string Location { get; set; }
        public string Name { get; set; }
        public int SerialNumber { get; private set; }
        public string FirmwareVersion { get; private set; }
        public bool IsVirgin { get; private set; }
        public bool IsSampling { get; private set; }
        public bool IsFlatBattery { get; private set; }
        public bool IsSamplingInterrupted { get; private set; }
        public bool IsRawData { get; private set; }
        public DateTime SamplingStartsAt { get; private set; }
        public TimeSpan SamplingInterval { get; private set; }
        public TimeSpan StartDelay { get; private set; }

        /// <summary>
        /// The samples read; null when the read-out failed.
        /// </summary>
        public SampleList SampleList { get; private set; }

        /// <summary>
        /// Time the logger was programmed: the first sample time less the start delay.
        /// </summary>
        public DateTime ProgrammedAt { get { return SamplingStartsAt - StartDelay; } }

        /// <summary>
        /// Without samples the end falls back to the start, so the span of an empty dataset is
        /// zero.
        /// </summary>
        public DateTime SamplingEndsAt { get { return SampleList != null ? SampleList.SamplingEndsAt : SamplingStartsAt; } }

        public int NumberOfSamples { get { return SampleList != null ? SampleList.Count : 0; } }

        /// <summary>
        /// Lowest value in the current temperature unit; null without values.
        /// </summary>
        public float? MinSample { get { return Extreme(-1); } }

        /// <summary>
        /// Highest value in the current temperature unit; null without values.
        /// </summary>
        public float? MaxSample { get { return Extreme(1); } }

        #endregion

        /// <summary>
        /// A sign of 1 keeps the largest value and -1 the smallest: the comparison is multiplied by
        /// the sign, so a new value wins only when the product is positive. For values 3, 1, 2 with
        /// sign -1, 3 is taken first, then 1 (-1 * -1 = 1), and 2 is rejected (-1 * 1 = -1).
        /// Samples without a value are skipped.
        /// </summary>
        private float? Extreme(int sign)
        {
            float? result = null;
            if (SampleList == null) return null;
            foreach (Sample sample in SampleList)
            {
                float? v = sample.Value;
                if (v.HasValue && (result == null || sign * v.Value.CompareTo(result.Value) > 0))
                    result = v;
            }
            return result;
        }

        /// <summary>
        /// Resolves the masks against this dataset and writes it there; the type decides the extension.
        /// </summary>
        /// <returns>The path written.</returns>
        public string Save(string directoryMask, string filenameMask, enmFiletype type)
        {
            // ResolvePath always ends the path with the type's extension, so SaveAs never has to
            // add one on this route.
            return SaveAs(ResolvePath(this, directoryMask, filenameMask, type), type);
        }

        /// <summary>
        /// Writes the dataset to the file chosen; a name without extension gets the type's.
        /// </summary>
        /// <returns>The path written.</returns>
        public string SaveAs(string path, enmFiletype type)
        {
            // A caller-chosen path that already has an extension keeps it even if it does not
            // match the type; the file is still written in the layout the type names.
            if (!Path.HasExtension(path)) path += Extension(type);
            string directory = Path.GetDirectoryName(path);
            // A bare file name yields an empty directory and is written relative to the working
            // directory; otherwise any missing folders are created first.
            if (directory.Length > 0) Directory.CreateDirectory(directory);

            switch (type)
            {
                case enmFiletype.Xml:
                    GetXml().Save(path);
                    break;
                case enmFiletype.Txt:
                    // Writes the dataset's own full sample list; the graph's copy passes a
                    // different collection to GetText.
                    File.WriteAllText(path, GetText(SampleList));
                    break;
                default:
                    using (FileStream stream = File.Create(path))
                    {
                        new BinaryFormatter().Serialize(stream, this);
                    }
                    break;
            }
            // Filename is set only after the write succeeds, so a throwing writer leaves the
            // previous name in place.
            Filename = path;
            return path;
        }

        /// <summary>
        /// Reads a dataset written by Save; throws where the file is not one.
        /// </summary>
        public static UtlDataset Open(string path, enmFiletype type)
        {
            UtlDataset dataset;
            // The type passed in, not the file's extension, chooses the reader.
            switch (type)
            {
                case enmFiletype.Xml:
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    dataset = FromXml(doc.DocumentElement);
                    break;
                case enmFiletype.Txt:
                    dataset = FromText(File.ReadAllLines(path));
                    break;
                default:
                    using (FileStream stream = File.OpenRead(path))
                    {
                        // A stream holding another serialized type gives null through the as-cast,
                        // and Open returns null without setting Filename.
                        dataset = new BinaryFormatter().Deserialize(stream) as UtlDataset;
                    }
                    break;
            }
            if (dataset != null) dataset.Filename = path;
            return dataset;
        }

        /// <summary>
        /// The file the masks resolve to against the object (a dataset or a logger); the type
        /// decides the extension.
        /// </summary>
        internal static string ResolvePath(object source, string directoryMask, string filenameMask, enmFiletype type)
        {
            // Only the directory goes through ToLocalPath; the resolved file name is used as it
            // is.
            string directory = ToLocalPath(MaskResolver.ResolveMaskedString(directoryMask, source));
            string filename = MaskResolver.ResolveMaskedString(filenameMask, source);
            // ChangeExtension replaces any extension the filename mask produced, so a mask ending
            // in ".txt" with type Xml becomes ".xml".
            return Path.ChangeExtension(Path.Combine(directory, filename), Extension(type));
        }

        private static string Extension(enmFiletype type)
        {
            // Txt maps to ".csv"; the others use their lower-cased name, giving ".xml" and ".utl".
            return type == enmFiletype.Txt ? ".csv" : "." + type.ToString().ToLower();
        }

        /// <summary>
        /// On Unix a Windows path of the settings ("c:\UTL3\...") is taken as one below the home folder.
        /// </summary>
        private static string ToLocalPath(string path)
        {
            // On Windows the path is returned untouched.
            if (Path.DirectorySeparatorChar == '\\') return path;
            path = path.Replace('\\', '/');
            // A drive letter is recognised by a colon in the second character. For "c:\UTL3\Data"
            // the backslashes become "c:/UTL3/Data", the drive prefix is dropped, the leading
            // slash trimmed, and the result is the home folder + "/UTL3/Data".
            if (path.Length > 1 && path[1] == ':')
                path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/" + path.Substring(2).TrimStart('/');
            return path;
        }

        #region Xml

        private XmlDocument GetXml()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, "yes"));
            XmlElement root = doc.CreateElement("UtlDataset");
            doc.AppendChild(root);
            AddElement(doc, root, "Project", Project);
            AddElement(doc, root, "Location", Location);
            AddElement(doc, root, "Name", Name);
            AddElement(doc, root, "SerialNumber", SerialNumber);
            AddElement(doc, root, "FirmwareVersion", FirmwareVersion);
            AddElement(doc, root, "IsVirgin", IsVirgin);
            AddElement(doc, root, "IsSampling", IsSampling);
            AddElement(doc, root, "IsFlatBattery", IsFlatBattery);
            AddElement(doc, root, "IsSamplingInterrupted", IsSamplingInterrupted);
            AddElement(doc, root, "IsRawData", IsRawData);
            // Written without a time zone, in the same pattern FromXml reads back through
            // XmlNodeToDateTime.
            AddElement(doc, root, "SamplingStartsAt", SamplingStartsAt.ToString("yyyy-MM-ddTHH:mm:ss"));
            // TimeSpan values go out through ToString, like "00:05:00" for five minutes.
            AddElement(doc, root, "SamplingInterval", SamplingInterval);
            AddElement(doc, root, "StartDelay", StartDelay);
            // The element is left out when there are no samples, and FromXml then leaves
            // SampleList null, so the round trip keeps that state.
            if (SampleList != null)
                root.AppendChild(SampleList.GetXml(doc, "SampleList"));
            return doc;
        }

        private static void AddElement(XmlDocument doc, XmlElement parent, string name, object value)
        {
            XmlElement element = doc.CreateElement(name);
            // A null value becomes an empty element rather than being omitted, so every property
            // element is always present.
            element.InnerText = value == null ? string.Empty : value.ToString();
            parent.AppendChild(element);
        }

        private static UtlDataset FromXml(XmlNode node)
        {
            UtlDataset dataset = new UtlDataset
            {
                Project = XmlConverter.XmlNodeToString(node, "Project"),
                Location = XmlConverter.XmlNodeToString(node, "Location"),
                Name = XmlConverter.XmlNodeToString(node, "Name"),
                SerialNumber = XmlConverter.XmlNodeToInt(node, "SerialNumber"),
                FirmwareVersion = XmlConverter.XmlNodeToString(node, "FirmwareVersion"),
                IsVirgin = XmlConverter.XmlNodeToBool(node, "IsVirgin"),
                IsSampling = XmlConverter.XmlNodeToBool(node, "IsSampling"),
                IsFlatBattery = XmlConverter.XmlNodeToBool(node, "IsFlatBattery"),
                IsSamplingInterrupted = XmlConverter.XmlNodeToBool(node, "IsSamplingInterrupted"),
                IsRawData = XmlConverter.XmlNodeToBool(node, "IsRawData"),
                SamplingStartsAt = XmlConverter.XmlNodeToDateTime(node, "SamplingStartsAt"),
                SamplingInterval = XmlConverter.XmlNodeToTimespan(node, "SamplingInterval"),
                StartDelay = XmlConverter.XmlNodeToTimespan(node, "StartDelay")
            };
            XmlNode samples = node.SelectSingleNode("SampleList");
            if (samples != null)
                dataset.SampleList = new SampleList(dataset.SamplingStartsAt, dataset.SamplingInterval, samples);
            return dataset;
        }

        #endregion

        #region Txt

        private const string SAMPLELIST_VERSION = "1.0";
        private const string TIME_FORMAT = "yyyy.MM.dd HH:mm:ss";

        /// <summary>
        /// Writes a header of dataset properties followed by one tab-separated time/value line per
        /// sample, with the values in the current unit, which a header line names; a missing value
        /// gives an empty value column. Txt files and the graph's copy use this layout.
        /// </summary>
        internal string GetText(ICollection<Sample> sampleList)
        {
            StringBuilder sb = new StringBuilder();
            // Version of this text layout, written first so a reader can recognise it.
            sb.AppendFormat("Version\t{0}\r\n", SAMPLELIST_VERSION);
            // Each header line is a key, a tab and a value; FromText splits on the first tab only,
            // so a value may itself contain tabs.
            sb.AppendFormat("Project\t{0}\r\n", Project);
            sb.AppendFormat("Location\t{0}\r\n", Location);
            sb.AppendFormat("Name\t{0}\r\n", Name);
            sb.AppendFormat("FirmwareVersion\t{0}\r\n", FirmwareVersion);
            sb.AppendFormat("IsVirgin\t{0}\r\n", IsVirgin);
            sb.AppendFormat("IsSampling\t{0}\r\n", IsSampling);
            sb.AppendFormat("SerialNumber\t{0}\r\n", SerialNumber);
            sb.AppendFormat("SamplingStartsAt\t{0:" + TIME_FORMAT + "}\r\n", SamplingStartsAt);
            // Comes from the dataset's own list, while the NumberOfSamples line counts the
            // collection passed in, so a partial copy can show fewer samples than this span
            // covers.
            sb.AppendFormat("SamplingEndsAt\t{0:" + TIME_FORMAT + "}\r\n", SamplingEndsAt);
            sb.AppendFormat("SamplingInterval\t{0}\r\n", SamplingInterval);
            sb.AppendFormat("StartDelay\t{0}\r\n", StartDelay);
            sb.AppendFormat("NumberOfSamples\t{0}\r\n", sampleList != null ? sampleList.Count : 0);
            sb.AppendFormat("IsRawData\t{0}\r\n", IsRawData);
            // The unit is written so FromText can convert the values back; "(Raw)" matches no unit
            // name, and raw values are never converted in any case.
            sb.AppendFormat("TemperatureUnit\t{0}\r\n", IsRawData ? "(Raw)" : SampleList.TemperatureUnit.ToString());
            // This bare line separates the header from the samples and is the marker FromText
            // searches for.
            sb.Append("Samples\r\n");
            if (sampleList != null)
            {
                foreach (Sample sample in sampleList)
                {
                    // A null Value formats as an empty string, leaving the column after the tab
                    // empty.
                    sb.AppendFormat("{0:" + TIME_FORMAT + "}\t{1}\r\n", sample.Time, sample.Value);
                }
            }
            return sb.ToString();
        }

        private static UtlDataset FromText(string[] lines)
        {
            UtlDataset dataset = new UtlDataset();
            // If the header names no unit, the values are taken to be in the current one.
            string unit = SampleList.TemperatureUnit.ToString();
            int i = 0;
            // Header lines are read in any order up to the "Samples" line; keys it does not know,
            // such as Version, SamplingEndsAt and NumberOfSamples, fall through the switch and are
            // ignored.
            for (; i < lines.Length && lines[i] != "Samples"; i++)
            {
                string[] pair = lines[i].Split(new[] { '\t' }, 2);
                string value = pair.Length > 1 ? pair[1] : string.Empty;
                switch (pair[0])
                {
                    case "Project": dataset.Project = value; break;
                    case "Location": dataset.Location = value; break;
                    case "Name": dataset.Name = value; break;
                    case "FirmwareVersion": dataset.FirmwareVersion = value; break;
                    // A header value that does not parse throws from its parser here, before the
                    // version check below is reached.
                    case "IsVirgin": dataset.IsVirgin = bool.Parse(value); break;
                    case "IsSampling": dataset.IsSampling = bool.Parse(value); break;
                    case "SerialNumber": dataset.SerialNumber = int.Parse(value); break;
                    case "SamplingStartsAt": dataset.SamplingStartsAt = DateTime.ParseExact(value, TIME_FORMAT, CultureInfo.InvariantCulture); break;
                    case "SamplingInterval": dataset.SamplingInterval = TimeSpan.Parse(value, CultureInfo.InvariantCulture); break;
                    case "StartDelay": dataset.StartDelay = TimeSpan.Parse(value, CultureInfo.InvariantCulture); break;
                    case "IsRawData": dataset.IsRawData = bool.Parse(value); break;
                    case "TemperatureUnit": unit = value; break;
                }
            }
            // Fails when no "Samples" line was found or the first line is not the exact version
            // line; with no lines at all the first test is already true, so lines[0] is never read
            // on an empty array.
            if (i == lines.Length || lines[0] != "Version\t" + SAMPLELIST_VERSION)
                throw new FormatException("This file is not a UTL-3 dataset in text layout " + SAMPLELIST_VERSION + ".");

            // Values are in the unit the header names (the current one where it names none); they
            // go back to Kelvin as Sample.Value took them out.
            SampleList sampleList = new SampleList(dataset.SamplingStartsAt, dataset.SamplingInterval, dataset.IsRawData);
            // The time column is skipped; sample times come from the header's start and interval,
            // one step per line.
            for (i++; i < lines.Length; i++)
            {
                string[] pair = lines[i].Split('\t');
                // Lines without a tab, such as a trailing empty line, are skipped and add no
                // sample.
                if (pair.Length < 2) continue;
                float? value = null;
                float v;
                // A value column that does not parse, including the empty one written for a
                // missing value, gives a null sample that still takes its time slot.
                if (float.TryParse(pair[1], out v))
                {
                    value = v;
                    // Celsius goes back by adding 273.15, so 20 becomes 293.15.
                    if (!dataset.IsRawData && unit == enmTemperatureUnit.Celsius.ToString()) value = v + 273.15f;
                    // Fahrenheit goes back as (v + 459.67) * 5 / 9, so 68 becomes 527.67 * 5 / 9 =
                    // 293.15; a Kelvin value, or any other unit name, is kept as read.
                    if (!dataset.IsRawData && unit == enmTemperatureUnit.Fahrenheit.ToString()) value = (v + 459.67f) * 5 / 9;
                }
                sampleList.Add(value);
            }
            dataset.SampleList = sampleList;
            return dataset;
        }

        #endregion
    }
}
