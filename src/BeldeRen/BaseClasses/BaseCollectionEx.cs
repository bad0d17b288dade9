/*
 * Wraps a public ArrayList as an IList, passing each list operation straight to it, and adds the
 * same reflection lookups and property-based sorting that BaseCollection has. Sort builds a
 * GenericSort from SortField and SortOrder, reorders the list and resets the start page. The
 * remaining members have the shape of IBindingList but report fixed values: no sorting, searching,
 * editing or change notification, and AddNew returns null. The constructor sets nothing, so the
 * sort settings and user context stay at their defaults until assigned.
 */
using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;

namespace BeldeRen.BaseClasses
{
	public class BaseCollectionEx : IList
	{
		protected int m_PageSize;
		protected int m_StartPage;
		protected  SortOrder m_SortOrder;
		protected  string m_SortField;
		protected string m_StatusMessage;
		protected int m_UserContextID;

		/// <summary>
		/// Backing list for every IList member, the enumerator, the lookups and Sort; IsReadOnly,
		/// IsFixedSize, IsSynchronized and SyncRoot report the list's own values.
		/// </summary>
		public ArrayList m_Items = new ArrayList();

		/// <summary>
		/// Leaves m_SortField null, m_SortOrder 0 and m_UserContextID 0; unlike BaseCollection
		/// there is no "Name" default and no context of 1.
		/// </summary>
		public BaseCollectionEx()
		{
		}


		public bool IsReadOnly
		{
			get { return m_Items.IsReadOnly; }
		}

		/// <summary>
		/// Read-write and public; an index outside 0 to Count-1 throws ArgumentOutOfRangeException
		/// from the ArrayList.
		/// </summary>
		public object this [int index]
		{
			get { return m_Items[index]; }
			set { m_Items[index] = value; }
		}

		public void RemoveAt(int index)
		{ m_Items.RemoveAt(index); }

		public void Insert(int index, object value)
		{ m_Items.Insert(index, value); }

		public void Remove(object value)
		{ m_Items.Remove(value); }

		public bool Contains(object value)
		{ return m_Items.Contains(value); }

		public void Clear()
		{ m_Items.Clear(); }

		public int IndexOf(object value)
		{ return m_Items.IndexOf(value); }

		/// <summary>
		/// Returns the index the ArrayList assigned, which is the Count before the add.
		/// </summary>
		public int Add(object value)
		{ return m_Items.Add(value); }

		public bool IsFixedSize
		{
			get { return m_Items.IsFixedSize; }
		}

		public bool IsSynchronized
		{
			get { return m_Items.IsSynchronized; }
		}

		public int Count
		{
			get { return m_Items.Count; }
		}

		public void CopyTo(Array array, int index)
		{ m_Items.CopyTo(array, index); }

		public object SyncRoot
		{ get { return m_Items.SyncRoot; } }

		/// <summary>
		/// Returns a new MyEnumerator rather than the ArrayList's own, so changing the list during
		/// a foreach is not detected; Count is reread at each step.
		/// </summary>
		public IEnumerator GetEnumerator()
		{ return new MyEnumerator(this); }

		// Inner enumerator class
		internal class MyEnumerator : IEnumerator, IDisposable
		{
			int nIndex;
			BaseCollectionEx collection;

			public MyEnumerator(BaseCollectionEx coll) 
			{
				collection = coll;
				// Starts before the first item so that the first MoveNext lands on index 0.
				nIndex = -1;
			}

			public void Reset()
			{ nIndex = -1; }

			public bool MoveNext()
			{
				nIndex++;
				return(nIndex < collection.m_Items.Count);
			}

			public object Current
			{ get { return(collection.m_Items[nIndex]); } }

			object System.Collections.IEnumerator.Current
			{ get{ return Current; } 
			}


			#region IDisposable Members

			public void Dispose()
			{
				// Drops the collection reference, after which MoveNext and Current throw
				// NullReferenceException.
				collection = null;
			}

			#endregion
		}

		/// <summary>
		/// Get BaseObject from Collection using given Name.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		protected virtual object ItemByID(string Name)
		{
			// Virtual so a derived collection can replace the lookup; this version returns the
			// first item whose reflected Name converts to an equal string, or null.
			foreach (object d in m_Items)
			{
				if (d.GetType().GetProperty("Name").GetValue(d, null).ToString() == Name)
					return d;
			}
			return null;
		}
		/// <summary>
		/// Get BaseObject from Collection using given ID.
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		protected virtual object ItemByID(int ID)
		{
			foreach (object d in m_Items)
			{
				// Matches on the ID property converted with Convert.ToInt32, so any convertible ID
				// type works; returns the first match or null.
				if(Convert.ToInt32((d.GetType().GetProperty("ID").GetValue(d, null))) == ID)
					return d;
			}
			return null;
		}


		public SortOrder SortOrder
		{
			get { return m_SortOrder; }
			set { m_SortOrder = value; }
		}

		public string SortField
		{
			get { return m_SortField; }
			set { m_SortField = value; }
		}

		public string StatusMessage
		{
			get { return m_StatusMessage; }
			set { m_StatusMessage = value; }
		}
			
		public void Sort()
		{
			// SortField must be assigned first, since the constructor leaves it null and calling
			// ToString on null throws; an unset SortOrder is 0, which Compare treats as
			// descending.
			m_Items.Sort(new GenericSort(m_SortField.ToString(), m_SortOrder)); 
			m_StartPage = 0;
		}



		#region IBindingList Members



		internal class GenericSort : IComparer
		{
			string sortMethodName;
			SortOrder sortOrder;

			public GenericSort(string sortMethodName, SortOrder sortOrder)
			{
				this.sortMethodName = sortMethodName;
				this.sortOrder = sortOrder;
			}

			public int Compare(object x, object y)
			{
				try
				{
					// Values are read by reflection for each pair; any exception from a missing
					// property or from a value that is not IComparable is caught below, and the
					// pair compares as 0.
					IComparable xVal = (IComparable)(x.GetType().GetProperty(sortMethodName).GetValue(x, null));
					IComparable yVal = (IComparable)(y.GetType().GetProperty(sortMethodName).GetValue(y, null));
					if (sortOrder == BeldeRen.SortOrder.Ascending)
					{
						return xVal.CompareTo(yVal);
					}
					else
					{
						// Descending reverses the operands, e.g. 2 against 8 gives a positive
						// result, so 8 sorts first.
						return yVal.CompareTo(xVal);
					}
				}
				catch(Exception ex)
				{
					string s = ex.Message;
				}
				return 0;
			}
		}



		/// <summary>
		/// The class does not declare IBindingList, so these members are reached only through a
		/// BaseCollectionEx reference.
		/// </summary>
		public void AddIndex(PropertyDescriptor property)
		{
		}

		public bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
		}

		public PropertyDescriptor SortProperty
		{
			get
			{
				return null;
			}
		}

		public int Find(PropertyDescriptor property, object key)
		{
			return 0;
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public bool IsSorted
		{
			get
			{
				return false;
			}
		}

		public bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		public bool SupportsSearching
		{
			get
			{
				return false;
			}
		}

		public ListSortDirection SortDirection
		{
			get
			{
				return ListSortDirection.Ascending;
			}
		}

		/// <summary>
		/// Unlike the fixed-value members around it, this property stores a value in
		/// m_UserContextID, which stays 0 until set.
		/// </summary>
		public int ContextUserID
		{
			get
			{
				return m_UserContextID;
			}
			set
			{
				m_UserContextID = value;
			}
		}

		public bool SupportsChangeNotification
		{
			get
			{
				return false;
			}
		}

		public void RemoveSort()
		{
		}

		public object AddNew()
		{
			return null;
		}

		public bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
		}

		#endregion
	}
}
