using System;
using System.Globalization;
using System.Xml;

namespace zalvoLix.Utl3Lib
{
   /// <summary>
   /// Saved sample in SampleList
   /// </summary>
   [Serializable]
   public class Sample
   {
      /// <summary>
      /// Time when the measurement was made
      /// </summary>
      public DateTime Time { get; private set; }
      /// <summary>
      /// Temperature in Kelvins if IsRawData is false, if it is null no temperature is measured at this time, if IsRawData is true it represents 
      /// the last pulse count from the sensor 
      /// </summary>
      public float? SampleValue { get; private set; }
      /// <summary>
      /// Indicates if HoldTime and SampleValue are represented in raw counts of the sensor, or already calculated with reference tables
      /// </summary>
      public bool IsRawData { get; private set; }

      /// <summary>
      /// Initalizes a new temperature and time object
      /// </summary>
      /// <param name="time">
      /// Time that is saved as the time where the measurement was made
      /// </param>
      /// <param name="sampleValue">
      /// Value in Kelvins saved.  If it is null it indicates a time where the sensor couldn't provide and value at all
      /// </param>
      /// <param name="isRawData">
      /// Indicates that the value has not to be interpreted as Kelvins but raw sensor data.
      /// </param>
      public Sample(DateTime time, float? sampleValue, bool isRawData)
      {
         Time = time;
         SampleValue = sampleValue;
         IsRawData = isRawData;
      }
      /// <summary>
      /// Calculated the temperatur in Degree Celcius
      /// </summary>
      public float? ValueCelsius
      {
         get
         {
            // Raw counts have no temperature meaning, so conversions return NaN instead of null.
            if (IsRawData) return float.NaN;
            return (SampleValue != null) ? SampleValue - 273.15f : null;
         }
      }
      /// <summary>
      /// Calculated the temperatur in Degree Fahrenheit
      /// </summary>
      public float? ValueFahrenheit
      {
         get
         {
            if (IsRawData) return float.NaN;
            // Kelvin times 9/5 minus 459.67, so 273.15 K gives 32 F.
            return (SampleValue != null) ? SampleValue * 9 / 5 - 459.67f : null;
         }
      }
      /// <summary>
      /// Calculates the temperature in current chosen unit
      /// </summary>
      public float? Value
      {
         get
         {
            if (IsRawData)
            {
               return SampleValue;
            }
            // The unit is a static setting on SampleList, so changing it affects every sample at
            // once.
            switch (SampleList.TemperatureUnit)
            {
               case enmTemperatureUnit.Fahrenheit:
                  return ValueFahrenheit;
               case enmTemperatureUnit.Celsius:
                  return ValueCelsius;
               default:
                  return SampleValue;
            }
         }
      }
      /// <summary>
      /// Visualization of the temperture and time saved at this point
      /// </summary>
      /// <returns>
      /// String of measured values and time when was the measurement was made
      /// </returns>
      public override string ToString()
      {
         // Raw values carry no unit symbol and no fixed decimals.
         return IsRawData
            ? string.Format("{0} (Raw) @ {1:dd.MM.yyyy HH:mm:ss}", Value, Time)
            : string.Format("{0:##0.00}{1} @ {2:dd.MM.yyyy HH:mm:ss}", Value, SampleList.TemperatureSymbol, Time);
      }

      /// <summary>
      /// Returns current measurement as XmlNode
      /// </summary>
      /// <param name="xDoc"></param>
      /// <returns>
      /// Current sample is returned as xml node
      /// </returns>
      internal XmlNode GetXml(XmlDocument xDoc)
      {
         XmlElement xmlSample = xDoc.CreateElement("Sample");

         XmlElement xmlTime = xDoc.CreateElement("Time");
         // Written in local time without a time zone designator.
         xmlTime.InnerText = Time.ToString("yyyy-MM-ddTHH:mm:ss");
         xmlSample.AppendChild(xmlTime);

         XmlElement xmlValue = xDoc.CreateElement("Value");
         // Converted to the current unit, which SampleList.GetXml writes beside the samples, with
         // a decimal point in every culture; a missing value is written as the text "null".
         xmlValue.InnerText = (SampleValue.HasValue) ? Value.Value.ToString(CultureInfo.InvariantCulture) : "null";
         xmlSample.AppendChild(xmlValue);

         return xmlSample;
      }
   }
}
