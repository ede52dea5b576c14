using System.Xml;
using System.Text;
using System.Windows.Forms;
using zalvoLix.Library.Utilities;
using System.Collections;
using System.Collections.Generic;
using System;

namespace zalvoLix.Utl3Lib
{
    /// <summary>
    /// SampleList: definition of a list of Samples
    /// </summary>
	[Serializable]
    public class SampleList : IList<Sample>
    {
        /// <summary>
        /// Actual content of the sample list: a list of float values
        /// One value per sampling interval, starting with the time of the first sample
        /// each value is defined as temperature in Kelvin
        /// </summary>
        private readonly List<float?> m_listValue;

        /// <summary>
        /// The time of the first sample
        /// </summary>
        DateTime m_FirstSampleAt;

        /// <summary>
        /// Since the SampleList cannot contain a list of all sample times,
        /// we also store the time span between consecutive samples.
        /// The time of sample nr n is: m_FirstSampleAt + n*m_SamplingInterval
        /// </summary>
        TimeSpan m_SamplingInterval;

        /// <summary>
        /// True when the sample list contains raw data (eg the resistance values of a thermistor)
        /// in stead of temperature samples
        /// </summary>
        bool m_IsRawData;

		/// <summary>
		/// This unit is static, so one setting applies to every SampleList, both for display and
		/// for the unit written by GetXml.
		/// </summary>
		private static enmTemperatureUnit m_enmTemperatureUnit;
		public static enmTemperatureUnit TemperatureUnit
		{
			get => m_enmTemperatureUnit;
			set => m_enmTemperatureUnit = value;
		}

		/// <summary>
		/// Constructor: creates an empty samplelist
		/// </summary>
		/// <param name="firstSampleAt">The time of the first sample</param>
		/// <param name="samplingInterval">The time between two consecutive samples</param>
		/// <param name="isRawData">True if the data is raw data in stead of temperature</param>
		public SampleList(DateTime firstSampleAt, TimeSpan samplingInterval, bool isRawData)
        {
            m_FirstSampleAt = firstSampleAt;
            m_SamplingInterval = samplingInterval;
            m_listValue = new List<float?>();
            m_IsRawData = isRawData;
        }
        /// <summary>
        /// Constructor: creates a samplelist from XML
        /// This is the inverse of SampleList.GetXml
        /// </summary>
        /// <param name="xSampleList"></param>
        public SampleList(DateTime firstSampleAt, TimeSpan samplingInterval, XmlNode xSampleList)
        {
            m_FirstSampleAt = firstSampleAt;
            m_SamplingInterval = samplingInterval;
            m_listValue = new List<float?>();
        
            m_IsRawData = XmlConverter.XmlNodeToBool(xSampleList, "IsRawData", false);

            // The "???" default detects that the TemperatureUnit element is absent, so the older
            // "Unit" element can be read instead. GetXml writes "Unit", so data saved by this
            // class is read through that fallback.
            string unit = XmlConverter.XmlNodeToString(xSampleList, "TemperatureUnit", "???");

            if (unit == "???") unit = XmlConverter.XmlNodeToString(xSampleList, "Unit", "Kelvin"); // backwards compat

            float offset;
            float scale;
            // Raw data and unknown unit names get no conversion, so their values are kept exactly
            // as stored.
            switch (unit)
            {
                case "Celsius":
                    offset = 273.15f;
                    scale = 1.0f;
                    break;
                case "Fahrenheit":
                    offset = 459.67f;
                    scale = 5.0f/9.0f;
                    break;
                case "(Raw)":
                    offset = 0.0f;
                    scale = 1.0f;
                    break;
                default: // Kelvin
                    offset = 0.0f;
                    scale = 1.0f;
                    break;
            }
            foreach (XmlNode xNode in xSampleList.ChildNodes)
            {
                if (xNode.Name == "Sample")
                {
                    float? sampleValue = XmlConverter.XmlNodeToFloatNull(xNode, "Value");
                    if (sampleValue.HasValue)
                    {
                        // Each stored value is converted to Kelvin as (value + offset) * scale.
                        // For example, 20 °C becomes 293.15 K and 32 °F becomes (32 + 459.67) *
                        // 5/9 = 273.15 K. A missing value stays null and marks an invalid sample.
                        sampleValue = (sampleValue + offset)*scale;
                    }
                    m_listValue.Add(sampleValue);
                }
            }
        }

        public void CopyToClipboard()
        {
            StringBuilder    sb = new StringBuilder();
            // Raw data has no temperature unit, so its header shows "(Raw)" instead of the current
            // symbol.
            if (m_IsRawData)
            {
                sb.Append("Date&Time\tValue (Raw)\r\n");
            }
            else
            {
                sb.AppendFormat("Date&Time\tTemperature {0}\r\n", TemperatureSymbol);
            }
            foreach (Sample s in this)
            {
                // Invalid samples are written with an empty value column, because a null value
                // formats as an empty string.
                sb.AppendFormat("{0:dd.MM.yyyy HH:mm:ss}\t{1}\r\n", s.Time, s.Value);
            }
            // The clipboard is cleared first and then filled with tab-separated rows, one per
            // sample.
            Clipboard.Clear();
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Search in the collection of Samples for a particular Sample.
		/// Return -1 if not found
        /// </summary>
        /// <param name="sample">The sample to search for</param>
        /// <returns>Index in the SampleList of the sample</returns>
		public int IndexOf(Sample sample)
        {
            // For a list of Samples we already know that
            // - all timestamps are distinct
            // - they appear in the list in increasing order of time
            // Hence the index is computed directly from the timestamp.
            int index = (int)((sample.Time - m_FirstSampleAt).Ticks/m_SamplingInterval.Ticks);
            // The index comes from truncating integer division of the time offset by the interval,
            // so the time must also be that slot's own time. The value must also match; two null
            // values count as equal.
            if ((index >= 0)                // found
                && (index < m_listValue.Count)
                && (SampleTime(index) == sample.Time)
                && (m_listValue[index] == sample.SampleValue)
                )
            {
                return index;
            }
            return -1;  // not found
        }

        /// <summary>
        /// Insertion into the collection of samples is not supported
        /// Adding a new sample can only be done by calling Add, which will
        /// append the new sample at the end of the samplelist, and throw
        /// a ArgumentException if the timestamp of the sample is not the
        /// expected (the timestamp of the last sample + the sampling interval)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, Sample item)
        {
            // Inserting would shift the time of every later sample, so it is always refused.
            throw new UtlException("Inserting a value in a SampleList is not supported");
        }

        /// <summary>
        /// Removal of a sample by index only marks the sample
        /// as invalid (no actual removal)
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // The following asumptions are made:
            // - the index is within the range of the samples. An exception is raised
            //   when this is not the case.
            // - Samples are unique, meaning that no two samples with the same timestamp
            //   exist.
            // - Samples are stored in order of ascending timestamp. Hence if i_1 < i_2
            //   (in index) then this->sample[i_1].Time < this->sample[i_2].Time.
            if ((index >= 0) && (index < m_listValue.Count))                // index in range
            {
                // The slot is kept so the times of the following samples do not change.
                m_listValue[index] = null; // only mark entry as invalid
            }
            else
            {
                // The message shows the valid range. On an empty list this range reads 0..-1.
                throw new ArgumentOutOfRangeException(string.Format("{0} is out of range ({1}..{2})", index, 0, m_listValue.Count - 1));
            }
        }

        /// <summary>
        /// Access a sample in this SampleList by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Sample this[int index]
        {
            get
            {
                if ((index >= 0) && (index < m_listValue.Count))                // index in range
                {
		            // Sample times are never stored. They are derived from the slot, so slot n
		            // lies at the first sample time plus n intervals.
		            return new Sample(m_FirstSampleAt.AddTicks(m_SamplingInterval.Ticks*index), m_listValue[index], m_IsRawData);
                }
                throw new ArgumentOutOfRangeException(string.Format("{0} is out of range ({1}..{2})", index, 0, m_listValue.Count - 1));
            }
            set
            {
                // The time of the new sample must match the slot exactly. A wrong time raises the
                // same out-of-range exception as a bad index.
                if ((index >= 0) && (index < m_listValue.Count) // index in range
                    && (value.Time == m_FirstSampleAt.AddTicks(m_SamplingInterval.Ticks*index)) // time point correct
                    )
                {
                    m_listValue[index] = value.SampleValue;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(string.Format("{0} is out of range ({1}..{2})", index, 0, m_listValue.Count - 1));
                }
            }
        }

        /// <summary>
        /// Add a new Sample at the end of the SampleList, throw ArgumentException if the
        /// timestamp of the new Sample is not the expected (timestamp of the last
        /// Sample + the SamplingInterval)
        /// </summary>
        /// <param name="sample"></param>
        public void Add(Sample sample)
        {
            // We assume that the samples are ordered by increasing time
            // (ascending by the DateTime property)
            DateTime expectedTime = m_FirstSampleAt.AddTicks(m_listValue.Count*m_SamplingInterval.Ticks);
            // Only the time of the next free slot is accepted. For example, with 3 values, a 10
            // minute interval and a 12:00 start, the expected time is 12:30.
            if (sample.Time == expectedTime)
            {
                m_listValue.Add(sample.SampleValue);
            }
            else
            {
                throw new ArgumentException(string.Format("Cannot add sample: expected sample time: {0}, received sample time: {1}", expectedTime, sample.Time));
            }
        }

        /// <summary>
        /// Remove all samples from the collection of samples
        /// </summary>
        public void Clear()
        {
            m_listValue.Clear();
        }

        /// <summary>
        /// Check if the collection contains the given sample
        /// </summary>
        /// <param name="sample"></param>
        /// <returns></returns>
        public bool Contains(Sample sample)
        {
            // Contains uses the same lookup, so a sample is found only when both its time slot and
            // its value match.
            int index = IndexOf(sample);
            // When index >= 0 then the item is found in the collection
            return (index >= 0);
        }

        /// <summary>
        /// Copy the samples in this collection into the given array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(Sample[] array, int arrayIndex)
        {
            // Every element of the array from arrayIndex up to arrayIndex + Count - 1 is
            // overwritten, so the array must be at least that long.
            DateTime time = m_FirstSampleAt;
            for (int n = 0; n < m_listValue.Count; n++)
            {
                array[arrayIndex + n] = new Sample(time, m_listValue[n], m_IsRawData);
                // Adding the interval step by step gives the same times as the formula used by the
                // indexer.
                time += m_SamplingInterval;
            }
        }

        /// <summary>
        /// Give the number of Samples in the collection of samples
        /// </summary>
        public int Count
        {
            get
            {
                return m_listValue.Count;
            }
        }

        /// <summary>
        /// The SampleList supports adding and (limited) removal of samples
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Remove a Sample from the collection of Samples
        /// This is only supported for the first and last Sample, since these
        /// do not break the spacing between the other Samples (all in the range
        /// defined by SamplingInterval)
        /// </summary>
        /// <param name="sample"></param>
        /// <returns>True if the Sample was found and removed</returns>
        public bool Remove(Sample sample)
        {
            int index = IndexOf(sample);
            if (index >= 0)  // found
            {
                // Dropping the first value moves the start time forward by one interval, so every
                // remaining value keeps its own timestamp.
                if (index == 0)  // removal of the first sample
                {
                    m_listValue.RemoveAt(0);
                    m_FirstSampleAt += m_SamplingInterval;
                }
                else if (index == m_listValue.Count-1) // removal of the last sample
                {  // removal of the last sample
                    m_listValue.RemoveAt(index);
                }
                else
                {
                    // Removing a value in the middle would shift the time of every later sample,
                    // so it is only marked null. Count therefore stays the same.
                    m_listValue[index] = null;  // Only mark it as invalid
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get an enumerator for iterating the samples
        /// </summary>
        /// <returns>The enumerator</returns>
        public IEnumerator<Sample> GetEnumerator()
        {
            // Both enumerators wrap this list, so they return samples with derived times,
            // including invalid (null) ones.
            return new SampleEnumerator<Sample>(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SampleEnumerator<Sample>(this);
        }

        /// <summary>
        /// Get the sample time of sample nr. 'index'
        /// This sample time is calculated on the basis of the
        /// time of the first sample and the sampling interval
        /// Hence this does not need knowledge of the Sample because we
		/// maintain only the sample value in 'm_listvalues'
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DateTime SampleTime(int index)
        {
            return m_FirstSampleAt.AddTicks(m_SamplingInterval.Ticks*index);
        }

        /// <summary>
        /// Append a new value to the defined samplelist
        /// </summary>
        /// <param name="value"></param>
        public void Add(float? value)
        {
            // This overload checks no time; the value simply takes the next slot.
            m_listValue.Add(value);
        }

        /// <summary>
        /// Time of the first sample
        /// </summary>
        public DateTime SamplingStartsAt
        {
            get
            {
                return m_FirstSampleAt;
            }
            set
            {
                // Changing the start time re-times every sample at once, because all times are
                // computed from it.
                m_FirstSampleAt = value;
            }
        }

        /// <summary>
        /// Time of the last sample
        /// </summary>
        public DateTime SamplingEndsAt
        {
            get
            {
                // With an empty list this gives one interval before the first sample time.
                return m_FirstSampleAt.AddTicks((Count - 1) * m_SamplingInterval.Ticks);
            }
        }

        /// <summary>
        /// Time between two consecutive samples
        /// </summary>
        public TimeSpan SamplingInterval
        {
            get
            {
                return m_SamplingInterval;
            }
            set
            {
                // Changing the interval also re-times every sample except the first.
                m_SamplingInterval = value;
            }
        }
        /// <summary>
        /// True if the data in this SampleList is raw data (a unit is not yet converted)
        /// </summary>
		public bool IsRawData
        {
            get
            {
                return m_IsRawData;
            }
        }
        /// <summary>
        /// The string that identifies which unit is used for the temperature: °C, °F, or °K
        /// </summary>
        public static string TemperatureSymbol
        {
            get
            {
                // Any unit other than Celsius and Fahrenheit is shown with the Kelvin symbol.
                return (TemperatureUnit == enmTemperatureUnit.Celsius) ? "°C"
                        : (TemperatureUnit == enmTemperatureUnit.Fahrenheit) ? "°F"
                        : "°K";
            }
        }

        /// <summary>
        /// Create an Xml representation of this SampleList
        /// that can be used to store the samples in a file
        /// and restore the SampleList from that file with the
        /// SampleList(XmlNode) constructor
        /// </summary>
        /// <param name="xDoc"></param>
        /// <param name="nodeName">Name of the element to create</param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument xDoc, string nodeName)
        {
            XmlElement xmlSampleList = xDoc.CreateElement(nodeName);
            XmlElement xmlIsRawData = xDoc.CreateElement("IsRawData");
            xmlIsRawData.InnerText = m_IsRawData.ToString();
            xmlSampleList.AppendChild(xmlIsRawData);
            XmlElement xmlUnit = xDoc.CreateElement("Unit");
            // For raw data "(Raw)" is written, and the constructor reads it back without
            // conversion.
            xmlUnit.InnerText = m_IsRawData ? "(Raw)" : TemperatureUnit.ToString();
            xmlSampleList.AppendChild(xmlUnit);

            // The samples are written in slot order. Their times are not needed on reading,
            // because the constructor receives the start time and the interval separately.
            foreach (Sample s in this)
            {
                xmlSampleList.AppendChild(s.GetXml(xDoc));
            }
            return xmlSampleList;
        }
    }
}
