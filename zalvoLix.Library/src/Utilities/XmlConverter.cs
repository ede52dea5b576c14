using System;
using System.Net;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Xml;

namespace zalvoLix.Library.Utilities
{
    /// <summary>Utility class used to convert XML text to native types traversing
    /// XmlNodes.</summary>
    public static class XmlConverter
    {
        /// <summary>Convert an inner XML text from an XmlNode child to a nullable integer.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Integer value that has been extracted from the XmlNode, or null if the
        /// child is missing or empty.</returns>
        /// <exception cref="Exception">If the parent XmlNode is null, throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid integer value, an exception is thrown.</exception>
        public static int? XmlNodeToIntNull(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToInt(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            // A missing child and an empty child both give null. Text that is present but not a
            // number throws.
            if (xChild == null || string.IsNullOrEmpty(xChild.InnerText))
            {
                return null;
            }

            // Try to convert the inner XML from the node..
            int result;
            // TryParse uses the current culture and accepts surrounding whitespace and a leading
            // sign.
            if (int.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid integer: '{1}'", xChild.Name, xChild.InnerText));
            }
        }
        /// <summary>Convert an inner XML text from an XmlNode child to an integer.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Integer value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid integer value, an exception is thrown.</exception>
        public static int XmlNodeToInt(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToInt(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to convert the inner XML from the node..
            int result;
            if (int.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid integer: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a short integer.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Short integer value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid short integer value, an exception is thrown.</exception>
        public static short XmlNodeToShort(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToShort(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to convert the inner XML from the node..
            short result;
            if (short.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid short integer: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a byte.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Byte value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid byte value, an exception is thrown.</exception>
        public static byte XmlNodeToByte(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToByte(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to convert the inner XML from the node..
            byte result;
            if (byte.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid byte: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a timespan.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>TimeSpan value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid timespan value, an exception is thrown.</exception>
        public static TimeSpan XmlNodeToTimespan(XmlNode xNode, string name)
        {
            return XmlNodeToTimespan(xNode, name, enmTimeSpanDefaultUnit.Second);
        }

        /// <summary>
        /// Unit applied to a timespan written as a bare number with no ':'.
        /// </summary>
        public enum enmTimeSpanDefaultUnit { Second, Minute, Hour, Day }
        /// <summary>Convert an inner XML text from an XmlNode child to a timespan.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <param name="defaultUnit">Description of which default unit to use in case
        /// the XML text contains no timespan indications..</param>
        /// <returns>TimeSpan value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid timespan value, an exception is thrown.</exception>
        public static TimeSpan XmlNodeToTimespan(XmlNode xNode, string name, enmTimeSpanDefaultUnit defaultUnit)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToTimeSpan(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Text with a ':' is parsed as a timespan. Any other text is a number counted in
            // defaultUnit, e.g. "90" with Minute gives 1 h 30 min.
            string innerTxt = xChild.InnerText;

            TimeSpan result;

            // If the contents contains either a milli-second or second indicator, use
            // normal parsing to convert..
            if (innerTxt.Contains(":"))
            {
                // Standard parsing rejects an hour field of 24 or more, e.g. "36:00:00", so the
                // text is split by hand and the first field is converted to hours, so "1.12:30"
                // gives 36 h 30 min.
                if (false == TimeSpan.TryParse(innerTxt, out result))
                {
                    // The first token might be the hour number as sometimes a
                    // milk-path can be > 24 hours
                    // Specific date-time code needed..
                    string[] tokens = xChild.InnerText.Split(':');
                    int h, m, s;

                    switch (tokens.Length)
                    {
                        case 3:
                            h = StringToHour(tokens[0]);
                            // int.Parse throws FormatException, not ArgumentException, when the
                            // minutes or seconds are not numbers.
                            m = int.Parse(tokens[1]);
                            s = int.Parse(tokens[2]);
                            break;

                        case 2:
                            h = StringToHour(tokens[0]);
                            m = int.Parse(tokens[1]);
                            s = 0;
                            break;

                        default:
                            h = StringToHour(tokens[0]);
                            m = 0;
                            s = 0;
                            break;
                    }

                    // The TimeSpan constructor lets minutes and seconds above 59 carry over, e.g.
                    // h=0, m=90 gives 1 h 30 min.
                    result = new TimeSpan(h, m, s);
                }
            }
            else
            {
                double resConverted;

                // The number is read with the current culture, so the decimal separator follows
                // that culture.
                if (double.TryParse(innerTxt, out resConverted))
                {
                    switch(defaultUnit)
                    {
                        case enmTimeSpanDefaultUnit.Second:
                            result = TimeSpan.FromSeconds(resConverted);
                            break;
                        case enmTimeSpanDefaultUnit.Minute:
                            result = TimeSpan.FromMinutes(resConverted);
                            break;
                        case enmTimeSpanDefaultUnit.Hour:
                            result = TimeSpan.FromHours(resConverted);
                            break;
                        default:
                            result = TimeSpan.FromDays(resConverted);
                            break;
                    }
                }
                else
                {
                    throw new ArgumentException(string.Format("Node '{0}' contains invalid timespan: '{1}'", xChild.Name, xChild.InnerText));
                }
            }

            return (result);
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a hex-coded octed.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Hex value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid hex-value, an exception is thrown.</exception>
        public static int XmlNodeHexToInt(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeHexToInt(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to convert the inner XML from the node..
            int result;
            // AllowHexSpecifier takes digits only, with no "0x" prefix, e.g. "FF" gives 255. Eight
            // digits with the top bit set give a negative value, e.g. "FFFFFFFF" gives -1.
            if (int.TryParse(xChild.InnerText, NumberStyles.AllowHexSpecifier, null, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid hexadecimal integer: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a floating point.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Floating point value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid floating point value, an exception is thrown.</exception>
        public static float XmlNodeToFloat(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToFloat(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }
             
            // Try to converter the inner XML from the node..
            float result;
            // float.TryParse depends on the current culture, so "1.5" may fail where the decimal
            // separator is a comma.
            if (float.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid float: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        
        /// <summary>Convert an inner XML text from an XmlNode child to a floating point nullable.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Floating point nullable value that has been extracted from the XmlNode, or
        /// null if the child is missing, empty or holds the text null.</returns>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid floating point value, an exception is thrown.</exception>
        public static float? XmlNodeToFloatNull(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToFloatNull(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            // A missing child, an empty child and the text null (an invalid sample) give null.
            if (xChild == null || string.IsNullOrEmpty(xChild.InnerText) || xChild.InnerText == "null")
            {
                return null;
            }

            // Try to converter the inner XML from the node; samples are written with a decimal
            // point in every culture.
            float result;
            if (float.TryParse(xChild.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid float: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a double.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Double value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid double value, an exception is thrown.</exception>
        public static double XmlNodeToDouble(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToDouble(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            double result;
            // Parsed with the current culture, in the same way as XmlNodeToFloat.
            if (double.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid double: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a long.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Long value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid long value, an exception is thrown.</exception>
        public static long XmlNodeToLong(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToLong(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            long result;
            if (long.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid long: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to an unsigned
        /// integer.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Unsigned integer value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid unsigned integer value, an exception is thrown.</exception>
        public static UInt32 XmlNodeToUInt32(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToUInt32(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            UInt32 result;
            if (UInt32.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid UInt32: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to an unsigned
        /// long integer.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Unsigned long integer value that has been extracted from
        /// the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid unsigned long integer value, an exception is thrown.</exception>
        public static UInt64 XmlNodeToUInt64(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToUInt64(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            UInt64 result;
            if (UInt64.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid UInt64: '{1}'", xChild.Name, xChild.InnerText));
            }
        }
        
        /// <summary>Convert an inner XML text from an XmlNode child to a guid.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Guid value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid guid value, an exception is thrown.</exception>
        public static Guid XmlNodeToGuid(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToGuid(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            try
            {
                // The Guid constructor throws on malformed text. That error is rethrown as
                // ArgumentException with the parser's message added.
                return new Guid(xChild.InnerText);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid GUID: '{1}': {2}", xChild.Name, xChild.InnerText, ex.Message));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a version.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Version value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid guid value, an exception is thrown.</exception>
        public static Version XmlNodeToVersion(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToVersion(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            try
            {
                // Version needs two to four numeric parts, e.g. "1.2.3". Anything else is rethrown
                // as ArgumentException.
                return (new Version(xChild.InnerText));
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid Version: '{1}': {2}", xChild.Name, xChild.InnerText, ex.Message));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a bool.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Bool value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid guid value, an exception is thrown.</exception>
        public static bool XmlNodeToBool(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToBool(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            bool value;
            // bool.TryParse accepts only "True" or "False", in any case and with surrounding
            // whitespace. "1" and "yes" throw.
            if (bool.TryParse(xChild.InnerText, out value))
            {
                return value;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid bool: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a bool.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Bool value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid guid value, an exception is thrown.</exception>
        public static bool XmlNodeToBool(XmlNode xNode, string name, bool defaultIfMissing)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToBool(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                // The default is used only when the child is absent. A child that is present with
                // bad text still throws.
                return defaultIfMissing;
            }

            bool value;
            if (bool.TryParse(xChild.InnerText, out value))
            {
                return value;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid bool: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a string.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>String value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid string value, an exception is thrown.</exception>
        public static string XmlNodeToString(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToString(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Return the inner XML text..
            return xChild.InnerText;
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a string.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <param name="defaultIfMissing">String value to return in case the node is missing.</param>
        /// <returns>String value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid string value, an exception is thrown.</exception>
        public static string XmlNodeToString(XmlNode xNode, string name, string defaultIfMissing)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToString(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                // The default is used only when the child is absent. An empty child returns an
                // empty string.
                return defaultIfMissing;
            }

            // Return the inner XML text..
            return xChild.InnerText;
        }

        /// <summary>Convert an inner XML text from an XmlNode child to an IP address.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>IP Address value that has been extracted from the XmlNode.</returns> 
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid IP address value, an exception is thrown.</exception>
        public static IPAddress XmlNodeToIpAddress(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToIpAddress(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            IPAddress result;
            // IPAddress.TryParse accepts IPv4 and IPv6 text.
            if (IPAddress.TryParse(xChild.InnerText, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid IP address: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a Color.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Color value that has been extracted from the XmlNode.</returns> 
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid Color value, an exception is thrown.</exception>
        public static Color XmlNodeToColor(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToColor(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            Color res;
            string innerText = xChild.InnerText;

            int intCol;
            // Hex text is read as a packed ARGB value, e.g. "FFFF0000" gives opaque red.
            // "000000FF" has alpha 0, so it gives a fully transparent blue.
            if (int.TryParse(innerText, NumberStyles.AllowHexSpecifier, null, out intCol))
            {
                res = Color.FromArgb(intCol);
            }
            else
            {
                // Text that is not hex is taken as a known color name. An unknown name gives a
                // color with zero ARGB values and no exception, so bad text is not reported.
                res = Color.FromName(innerText);
            }

            return res;
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a Font.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Font value that has been extracted from the XmlNode.</returns> 
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid Font value, an exception is thrown.</exception>
        public static Font XmlNodeToFont(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToFont(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
            // Parsing follows the Font type converter's current-culture rules, and its errors are
            // not wrapped in ArgumentException.
            return (Font)converter.ConvertFromString(xChild.InnerText);
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a Cursor.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Cursor value that has been extracted from the XmlNode.</returns> 
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid Cursor value, an exception is thrown.</exception>
        public static Cursor XmlNodeToCursor(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToCursor(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Cursor));
            // The Cursor converter's errors pass through unwrapped.
            return (Cursor)converter.ConvertFromString(xChild.InnerText);
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a DateTime.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>DateTime value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid DateTime value, an exception is thrown.</exception>
        public static DateTime XmlNodeToDateTime(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToDateTime(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            DateTime result;
            // The format is fixed, with no fraction and no zone, e.g. "2000-01-02T03:04:05". A
            // null provider uses the current culture, and the result has Kind Unspecified.
            if (DateTime.TryParseExact(xChild.InnerText, "yyyy-MM-ddTHH:mm:ss", null, DateTimeStyles.None, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid DateTime: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to a DateTime.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <param name="format">Format with which the datetime value should be decoded..</param>
        /// <returns>DateTime value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid DateTime value, an exception is thrown.</exception>
        public static DateTime XmlNodeToDateTime(XmlNode xNode, string name, string format)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToDateTime(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            DateTime result;
            if (DateTime.TryParseExact(xChild.InnerText, format, null, DateTimeStyles.None, out result))
            {
                return result;
            }
            else
            {
                throw new ArgumentException(string.Format("Node '{0}' contains invalid DateTime: '{1}'", xChild.Name, xChild.InnerText));
            }
        }

        /// <summary>Convert an inner XML text from an XmlNode child to an enumerator.</summary>
        /// <param name="xNode">Node containing the name element.</param>
        /// <param name="name">Name of the element containing the value to convert.</param>
        /// <returns>Enumerator value that has been extracted from the XmlNode.</returns>
        /// <exception cref="Exception">If the XmlNode does not contain the specified child,
        /// throw an exception.</exception>
        /// <exception cref="ArgumentException">If the specified XmlNode does not contain
        /// a valid enumerator value, an exception is thrown.</exception>
        public static T XmlNodeToEnum<T>(XmlNode xNode, string name)
        {
            // Check XmlNode to validate that we have a valid element..
            if (xNode == null)
            {
                throw new Exception(string.Format("XmlConverter.XmlNodeToEnum(): The parent node is null.  Requested element: {0}", name));
            }

            // Try to find requested element..
            XmlNode xChild = xNode.SelectSingleNode(name);
            if (xChild == null)
            {
                throw new ArgumentException(string.Format("Node '{0}' does not contain child node '{1}'", xNode.Name, name));
            }

            // Try to converter the inner XML from the node..
            try
            {
                // Matching ignores case. Numeric text such as "3" is accepted even when no member
                // has that value, and a comma list combines members. T must be an enum type, or
                // Enum.Parse throws, which is wrapped below.
                return (T)Enum.Parse(typeof(T), xChild.InnerText, true);
            }
            catch (Exception ex)
            {
                // Placeholder {1} holds the enum type and {2} the node text, which is why they
                // appear out of order in the message.
                throw new ArgumentException(string.Format("Node '{0}' contains invalid value ({2}) for enumerator type {1}: '{3}'", xChild.Name, typeof(T), xChild.InnerText, ex.Message));
            }
        }

        #region private methods..
        /// <summary>Private utility method used to convert string to integer representing
        /// the amount of hours.</summary>
        /// <param name="s">String.</param>
        /// <returns>Integer value extracted from the string.</returns>
        private static int StringToHour(string s)
        {
            // Handles an optional "days." prefix, e.g. "1.12" gives 1*24+12 = 36 and ".5" gives 5.
            // Text with more than one dot gives 0 hours and no error.
            string[] tokens = s.Split('.');
            int day, hour;

            switch (tokens.Length)
            {
                case 2:
                    day = (string.IsNullOrEmpty(tokens[0]) ? 0 : int.Parse(tokens[0]));
                    hour = (string.IsNullOrEmpty(tokens[1]) ? 0 : int.Parse(tokens[1]));
                    break;

                case 1:
                    day = 0;
                    hour = (string.IsNullOrEmpty(tokens[0]) ? 0 : int.Parse(tokens[0]));
                    break;

                default:
                    day = 0;
                    hour = 0;
                    break;
            }

            return (day * 24 + hour);
        }
        #endregion
    }
}
