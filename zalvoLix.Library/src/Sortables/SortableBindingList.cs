using System;
using System.Collections.Generic;
using System.ComponentModel;
using zalvoLix.Library.Traceing;

namespace zalvoLix.Library.Sortables
{
    /// <summary>
    /// Only the list state is serialized. Sort direction and property are NonSerialized, so after
    /// deserializing they are Ascending and null, even if m_IsSorted is true.
    /// </summary>
    [Serializable]
    public class SortableBindingList<T> : BindingList<T>
    {
        /// <summary>
        /// A snapshot in the order before the first sort. It is empty while the list is unsorted,
        /// and RemoveSortCore brings that order back.
        /// </summary>
        private List<T> m_ListOriginal;
        private bool m_IsSorted;
        private bool m_SupportsChangeNotification;
        private bool m_SupportsSorting;

        /// <summary>
        /// PropertyDescriptor cannot be serialized, so the sort settings are left out.
        /// </summary>
        [NonSerialized]
        private ListSortDirection m_SortDirection;

        [NonSerialized]
        private PropertyDescriptor m_SortProperty;

        public SortableBindingList(IEnumerable<T> itemList) 
        {
            Initialize();
            // Every item goes through Add, so list-changed events fire once per item.
            AddRange(itemList);
        }

        public SortableBindingList() 
        {
            Initialize();
        }

        /// <summary>
        /// Shared by both constructors so they start from the same state. Sorting and change
        /// notification are on by default.
        /// </summary>
        private void Initialize()
        {
            m_ListOriginal = new List<T>();
            m_IsSorted = false;

            m_SupportsChangeNotification = true;
            m_SupportsSorting = true;
            m_SortDirection = ListSortDirection.Ascending;
            m_SortProperty = null;
        }

        /// <summary>
        ///     Adds a list of items to the collection.
        /// </summary>
        /// <param name="itemList">
        ///     <code>IEnumerable&lt;T&gt;</code> list.
        /// </param>
        public void AddRange(IEnumerable<T> itemList)
        {
            foreach (T Item in itemList)
            {
                Add(Item);
            }
        }

        /// <summary>
        ///     Gets whether the collection item have support change notifications.
        /// </summary>
        public bool SupportsChangeNotification
        {
            get
            {
                return SupportsChangeNotificationCore;
            }

            protected set
            {
                if (m_SupportsChangeNotification != value)
                {
                    m_SupportsChangeNotification = value;
                    // Turning notification back on raises a Reset, because listeners missed
                    // changes while it was off.
                    if (m_SupportsChangeNotification)
                        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
                }
            }
        }

        /// <summary>
        ///     Gets the whether the collection supports sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get
            {
                return SupportsSortingCore;
            }
            protected set
            {
                // No event is raised here. Bound controls see the new value the next time they
                // query it.
                m_SupportsSorting = value;
            }
        }

        /// <summary>
        ///     Applies the sort to the collection by a property in a given sort direction
        /// </summary>
        /// <param name="sortProperty">
        ///     <code>PropertyDescriptor</code> to sort by.
        /// </param>
        /// <param name="sortDirection">
        ///     The <code>SortDirection</code> to sort by.
        /// </param>
        public void ApplySort(PropertyDescriptor sortProperty, ListSortDirection sortDirection)
        {
            ApplySortCore(sortProperty, sortDirection);
        }

        /// <summary>
        ///     Gets the <code>PropertyDescriptor</code> that is being used for sorting.
        /// </summary>
        public PropertyDescriptor SortProperty
        {
            get
            {
                return SortPropertyCore;
            }
        }

        /// <summary>
        ///     Gets the direction the collection is sorted.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get
            {
                return SortDirectionCore;
            }
        }

        /// <summary>
        ///     Returns true if the list signals item changes via ItemChanged events.
        /// </summary>
        protected override bool SupportsChangeNotificationCore
        {
            get
            {
                return this.m_SupportsChangeNotification;
            }
        }

        /// <summary>
        ///     Gets whether searching is supported.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///     Gets whether sorting is supported.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get
            {
                return this.m_SupportsSorting;
            }
        }

        /// <summary>
        ///     Gets whether the collection is in a sorted state.
        /// </summary>
        protected override bool IsSortedCore
        {
            get
            {
                return this.m_IsSorted;
            }
        }

        /// <summary>
        ///     Gets the direction the collection is sorted.
        /// </summary>
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return this.m_SortDirection;
            }
        }

        /// <summary>
        ///     Gets the <code>PropertyDescriptor</code> for the sort when sorted.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return this.m_SortProperty;
            }
        }

        /// <summary>
        ///     Removes the sort from the collection.
        /// </summary>
        protected override void RemoveSortCore()
        {
            // When not sorted, the current order is kept, because m_ListOriginal is empty at that
            // point.
            if (!m_IsSorted) return;

            // Clear and base.Add each raise list events. The snapshot gives the order of the items
            // still in the list; items added after sorting follow them.
            List<T> current = new List<T>(this);
            Clear();
            foreach (T item in m_ListOriginal) if (current.Remove(item)) base.Add(item);
            foreach (T item in current) base.Add(item);
            m_ListOriginal.Clear();

            m_SortProperty = null;
            m_IsSorted = false;
        }

        /// <summary>
        ///     Applies the sort.
        /// </summary>
        /// <param name="sortProperty">
        ///     The <code>PropertyDescriptor</code> to sort by.
        /// </param>
        /// <param name="sortDirection">
        ///     The <code>ListSortDirection</code> to sort by.
        /// </param>
        protected override void ApplySortCore(PropertyDescriptor sortProperty, ListSortDirection sortDirection)
        {
            try
            {
                m_SortProperty = sortProperty;
                m_SortDirection = sortDirection;

                SortComparer<T> Comparer = new SortComparer<T>(m_SortProperty, m_SortDirection);

                // The snapshot is taken only on the first sort. Later sorts must not replace the
                // order before sorting.
                if (m_ListOriginal.Count == 0)
                {
                    m_ListOriginal.AddRange(this);
                }

                // Only a List<T> backing store can be sorted in place. Any other store leaves the
                // list unchanged and m_IsSorted false.
                List<T> items = Items as List<T>;
                if (items == null) return;
                // List.Sort is not stable, so equal keys can change their relative order.
                items.Sort(Comparer);
                m_IsSorted = true;
                // A Reset with index -1 tells bound controls to reload every row.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }
    }
}
