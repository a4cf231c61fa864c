/*
 * A binding list that bound grids can sort by clicking a column. A sort arrives through
 * ApplySortCore, which records the property and direction for the Sort*Core getters, builds a
 * PropertyComparer and sorts the underlying list in place. A Reset notification then makes bound
 * controls reread every row. Searching is reported as unsupported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TalvoNix.ServiceProviders.Common.Controls
{
    public class SortableBindingList<T> : BindingList<T>, IRaiseItemChangedEvents
    {
        private bool m_Sorted;
        private ListSortDirection m_SortDirection;
        private PropertyDescriptor m_SortProperty;
        protected override bool SupportsSearchingCore
        { get { return false; } }
        protected override bool SupportsSortingCore
        { get { return true; } }
        protected override bool IsSortedCore
        { get { return m_Sorted; } }
        protected override ListSortDirection SortDirectionCore
        { get { return m_SortDirection; } }
        protected override PropertyDescriptor SortPropertyCore
        { get { return m_SortProperty; } }
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            m_SortDirection = direction;
            m_SortProperty = prop;
            PropertyComparer<T> pc = new PropertyComparer<T>(prop, direction);
            ApplySortInternal(pc);
        }

        private void ApplySortInternal(PropertyComparer<T> comparer)
        {
            // Items can only be sorted in place when it is a List<T>. Otherwise the call returns
            // without sorting and without marking the list sorted, though the property and
            // direction are already recorded.
            List<T> items = this.Items as List<T>;
            if (items == null)
                return;
            items.Sort(comparer);
            m_Sorted = true;
            // A Reset with index -1 tells listeners that the whole list changed rather than one
            // item.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
    }
    class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor m_PropDesc;
        private ListSortDirection m_Direction;

        public PropertyComparer(PropertyDescriptor propDesc, ListSortDirection direction)
        {
            m_PropDesc = propDesc;
            m_Direction = direction;
        }
        int IComparer<T>.Compare(T x, T y)
        {
            object xValue = m_PropDesc.GetValue(x);
            object yValue = m_PropDesc.GetValue(y);
            return CompareValues(xValue, yValue, m_Direction);
        }

        private int CompareValues(object xValue, object yValue, ListSortDirection direction)
        {
            // Two nulls, or two equal values that are not comparable, stay at 0. For x null and y
            // 5, the second branch gives -(5.CompareTo(null)) = -1, so nulls come first in
            // ascending order.
            int retValue = 0;
            
            if (xValue is IComparable) // can ask the x value
            {
                retValue = ((IComparable)xValue).CompareTo(yValue);
            }
            else if (yValue is IComparable) //can ask the y value
            {
                retValue = -((IComparable)yValue).CompareTo(xValue);
            }
            else if (xValue != null && !xValue.Equals(yValue)) // not comparable, compare the String representations
            {
                retValue = xValue.ToString().CompareTo(yValue == null ? null : yValue.ToString());
            }

            // descending order flips the sign
            if (direction == ListSortDirection.Ascending)
                return retValue;
            else
                return retValue * -1;
        }
    }
}
