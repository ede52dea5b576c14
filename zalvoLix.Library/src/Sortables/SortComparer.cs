/*
 * Orders two objects by the value one property descriptor reads from each, for use when sorting a
 * list, and reverses that order when the direction is descending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace zalvoLix.Library.Sortables
{
    /// <summary>
    ///     Comparer to sort an generic class.
    /// </summary>
    /// <typeparam name="T">
    ///     Any type of class <className>T</className>.
    /// </typeparam>
    [Serializable]
    public class SortComparer<T> : IComparer<T>
    {
        private readonly PropertyDescriptor m_PropDesc;
        private readonly ListSortDirection m_Direction = ListSortDirection.Ascending;

        /// <summary>
        /// The descriptor must not be null, because Compare calls GetValue on it for every pair.
        /// </summary>
        public SortComparer(PropertyDescriptor propertyDescriptor, ListSortDirection listSortDirection) 
        {
            m_PropDesc = propertyDescriptor;
            m_Direction = listSortDirection;
        }

        /// <summary>
        /// Nulls sort before non-null values when ascending: x null and y 5 gives -1, and
        /// descending turns it into 1.
        /// </summary>
        public int Compare(T x, T y)
        {
            object xValue = m_PropDesc.GetValue(x);
            object yValue = m_PropDesc.GetValue(y);

            int returnValue;

            if (xValue == null && yValue == null)
            {
                returnValue = 0;
            }
            else if (xValue != null && yValue == null)
            {
                returnValue = 1;
            }
            else if (xValue == null)
            {
                returnValue = -1;
            }
            else if (xValue is IComparable)
            {
                returnValue = ((IComparable)xValue).CompareTo(yValue);
            }
            else if (yValue is IComparable)
            {
                // The operands are swapped here, so the result is negated.
                returnValue = -((IComparable)yValue).CompareTo(xValue);
            }
            else if (xValue.Equals(yValue))
            {
                // Only values where neither side implements IComparable reach here; unequal ones
                // are then ordered by their ToString text.
                returnValue = 0;
            }
            else returnValue = xValue.ToString().CompareTo(yValue.ToString());

            // Every branch above yields an ascending result; descending negates it here, so 1
            // becomes -1.
            if (m_Direction == ListSortDirection.Ascending)
            {
                return returnValue;
            }
            else return returnValue * -1;
        }
    }
}
