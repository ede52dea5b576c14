using System.ComponentModel;
using System.Text;
using System;
using System.Text.RegularExpressions;

namespace zalvoLix.Library.Utilities
{
    /// <summary>Utility class used to replace masked strings in a string by matching
    /// properies of an object.</summary>
    public static class MaskResolver
    {
        /// <summary>Resolve a masked string (string containing mask tags) by
        /// substitution of mask tags with runtime values. In combination
        /// with the property grid with expandable object, this technique
        /// makes one able to create very flexible string replacements.</summary>
        /// <remarks>
        /// The format for a property mask is:
        /// {PropertyName}
        /// With the following configuration class:
        /// class Config
        /// {
        ///     private int m_address = 42;
        ///     public  int Address { get { return m_address; } set { m_address = value; } }
        /// }
        /// ..calling the method with Config as property object and "Property = {Address}"
        /// as mask string will return "Property = 42".
        /// If an object implements IFormattable interface, it will be assumed that
        /// the masked value returned from ToString should be formatted according
        /// to:
        /// {PropertyName:Format}
        /// With the following configuration class:
        /// class Config
        /// {
        ///     private int m_address = 42;
        ///     public  int Address { get { return m_address; } set { m_address = value; } }
        /// }
        /// ..calling the method with Config as property object and
        /// "Formatted output = {Address:X2}" as mask string will return
        /// "Formatted output = 2A".
        /// Masks naming a property that does not exist are removed.
        /// </remarks>
        /// <param name="maskedString">The masks string.</param>
        /// <param name="o">The property object containing the masked fields.</param>
        /// <returns>The resolved string.</returns>
        public static string ResolveMaskedString(string maskedString, object o)
        {
            StringBuilder sb = new StringBuilder(maskedString);
            // Property descriptors are looked up on the runtime type of o, so properties of a
            // derived type are found. A null o throws here.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(o.GetType());

            // Matches are found in the original string, while replacements go into the builder. A
            // lazy format part ends at the first '}', so "{Address:X2}" gives the property
            // "Address" and the format "X2".
            foreach (Match m in Regex.Matches(maskedString, @"\{(?'property'\w+?)(:(?'format'.*?))?\}"))
            {
                string masked   = m.Value;
                string property = m.Groups["property"].Value;
                string format   = m.Groups["format"].Value;
                PropertyDescriptor pd = properties[property];
                if (pd == null)
                {
                    // Replace removes every copy of the tag, so a repeated tag is handled by its
                    // first match and later matches find nothing to replace.
                    sb.Replace(masked, string.Empty);
                    continue;
                }

                object propertyValue = pd.GetValue(o);
                // A format on a value that is not IFormattable is ignored and plain ToString is
                // used. A null property value gives an empty text.
                if (string.IsNullOrEmpty(format) || false == (propertyValue is IFormattable))
                {
                    sb.Replace(masked, Convert.ToString(propertyValue));
                }
                else
                {
                    // A null provider applies the current culture's formatting.
                    sb.Replace(masked, ((IFormattable)propertyValue).ToString(format, null));
                }
            }
            return sb.ToString();
        }

    }

}
