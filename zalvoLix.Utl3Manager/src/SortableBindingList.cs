/*
 * Provides a BindingList that can be sorted by any item property and later returned to its
 * unsorted order. SortComparer reads the chosen property from two items through a
 * PropertyDescriptor and orders them. SortableBindingList sends ApplySort through BindingList's
 * IBindingList plumbing to ApplySortCore. ApplySortCore saves the pre-sort order once, sorts the
 * inner List<T> in place and raises a Reset. RemoveSortCore rebuilds the list from that saved
 * order and then discards it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using zalvoLix.Library.Traceing;

namespace zalvoLix.Utl3Manager
{
    public class SortComparer<T> : IComparer<T>
    {
        // Compare two generic objects

        private readonly PropertyDescriptor m_PropDesc;
        private readonly ListSortDirection m_Direction = ListSortDirection.Ascending;

        public SortComparer(PropertyDescriptor propertyDescriptor, ListSortDirection listSortDirection)
        {
            m_PropDesc = propertyDescriptor;
            m_Direction = listSortDirection;
        }

        /// <summary>
        /// A null value sorts before any non-null one: x null and y 5 gives -1. Non-null pairs use
        /// IComparable from x, else from y, then Equals, and last a comparison of their ToString
        /// text.
        /// </summary>
        public int Compare(T x, T y)
        {
            object xValue = m_PropDesc.GetValue(x);
            object yValue = m_PropDesc.GetValue(y);

            int result;

            if (xValue == null && yValue == null)
            {
                result = 0;
            }
            else if (xValue != null && yValue == null)
            {
                result = 1;
            }
            else if (xValue == null)
            {
                result = -1;
            }
            else if (xValue is IComparable)
            {
                result = ((IComparable)xValue).CompareTo(yValue);
            }
            else if (yValue is IComparable)
            {
                // y against x, negated to give x against y.
                result = -((IComparable)yValue).CompareTo(xValue);
            }
            else if (xValue.Equals(yValue))
            {
                result = 0;
            }
            else
            {
                result = xValue.ToString().CompareTo(yValue.ToString());
            }

            // Direction is applied only here, after every case, so descending also moves nulls to
            // the end: the -1 above becomes 1.
            if (m_Direction == ListSortDirection.Ascending)
                return result;
            else
                return result * -1;
        }
    }

    public class SortableBindingList<T> : BindingList<T>
    {
        /// <summary>
        /// Order of the items as they stood before the first sort; emptied again when the sort is
        /// removed.
        /// </summary>
        private readonly List<T> m_ListOriginal;
        private bool m_IsSorted;
        private bool m_SupportsChangeNotification;
        private bool m_SupportsSorting;

        [NonSerialized]
        private ListSortDirection m_SortDirection;

        [NonSerialized]
        private PropertyDescriptor m_SortProperty;

        public SortableBindingList()
        {
            m_ListOriginal = new List<T>();

            m_IsSorted = false;
            m_SupportsChangeNotification = true;
            m_SupportsSorting = true;

            m_SortDirection = ListSortDirection.Ascending;
            m_SortProperty = null;
        }

        /// <summary>
        /// Adds items one at a time through Add, so each goes through BindingList's normal add path
        /// and its change events.
        /// </summary>
        public void AddRange(IEnumerable<T> itemList)
        {
            foreach (T item in itemList)
            {
                this.Add(item);
            }
        }

        public bool SupportsChangeNotification
        {
            get { return ((IBindingList)this).SupportsChangeNotification; }
            // Turning notification back on raises a Reset so bound controls reload anything they
            // missed; turning it off raises nothing.
            protected set
            {
                if (m_SupportsChangeNotification != value)
                {
                    m_SupportsChangeNotification = value;

                    if (m_SupportsChangeNotification)
                        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }

        public bool SupportsSorting
        {
            get { return ((IBindingList)this).SupportsSorting; }
            protected set { m_SupportsSorting = value; }
        }

        /// <summary>
        /// Goes through BindingList's IBindingList implementation, which calls ApplySortCore below.
        /// </summary>
        public void ApplySort(PropertyDescriptor sortProperty, ListSortDirection sortDirection)
        {
            ((IBindingList)this).ApplySort(sortProperty, sortDirection);
        }

        public PropertyDescriptor SortProperty
        {
            get { return ((IBindingList)this).SortProperty; }
        }

        public ListSortDirection SortDirection
        {
            get { return ((IBindingList)this).SortDirection; }
        }

        /// <summary>
        /// The public properties above read IBindingList, which gets its answers from these Core
        /// overrides and the fields behind them.
        /// </summary>
        protected override bool SupportsChangeNotificationCore
        {
            get { return m_SupportsChangeNotification; }
        }

        /// <summary>
        /// Searching is reported as unsupported.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get { return false; }
        }

        protected override bool SupportsSortingCore
        {
            get { return m_SupportsSorting; }
        }

        protected override bool IsSortedCore
        {
            get { return m_IsSorted; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return m_SortDirection; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_SortProperty; }
        }

        /// <summary>
        /// Removes any sort applied with ApplySortCore if sorting is implemented
        /// </summary>
        protected override void RemoveSortCore()
        {
            if (!m_IsSorted) return; // fast exit

            // Clear and Add raise list-changed events, so bound controls follow the restore. The
            // copy gives the order of the rows still in the list; rows added after sorting follow.
            List<T> current = new List<T>(this);
            Clear();

            foreach (T item in m_ListOriginal)
            {
                // Remove matches each saved item once against the current rows, so rows deleted
                // since sorting are dropped. Example: saved [a,b,c], current [c,a,d] after
                // deleting b and adding d, restores [a,c,d].
                if (current.Remove(item)) Add(item);
            }
            foreach (T item in current)
            {
                Add(item);
            }
            // Emptying the snapshot lets the next ApplySortCore capture the order as it is then.
            m_ListOriginal.Clear();

            m_SortProperty = null;
            m_IsSorted = false;
        }

        protected override void ApplySortCore(PropertyDescriptor sortProperty, ListSortDirection sortDirection)
        {
            try
            {
                m_SortProperty = sortProperty;
                m_SortDirection = sortDirection;

                IComparer<T> sortComparer = new SortComparer<T>(m_SortProperty, m_SortDirection);

                // Snapshot only while empty, so a second sort on another column still keeps the
                // order from before the first sort.
                if (m_ListOriginal.Count == 0)
                {
                    m_ListOriginal.AddRange(this);
                }

                // Sorting the inner list directly raises no per-item events. If the inner store is
                // not a List<T>, the method returns without sorting, with property and direction
                // already stored.
                List<T> itemsList = this.Items as List<T>;
                if (itemsList == null) return;

                itemsList.Sort(sortComparer);
                m_IsSorted = true;

                // Reset with index -1 tells bound controls to reload the whole list in its new
                // order.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
            catch (Exception ex)
            {
                // A failure, such as values CompareTo cannot compare, is traced as a warning and
                // not rethrown.
                TraceHandler.DateTimeTrace(enmMessageSeverity.Warning, ex);
            }
        }
    }
}
