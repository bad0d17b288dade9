/*
 * Holds objects in a public ArrayList and exposes them through ICollection. Items can be looked up
 * by reflection on their Name or ID property, and sorted by the property named in SortField. Sort
 * builds a GenericSort comparer from SortField and SortOrder, reorders the list and resets the
 * start page to 0. Enumeration walks m_Items by index through MyEnumerator. GetItemIndex maps a
 * BaseObject to its position within pages of ten items.
 */
using System;
using System.Reflection;
using System.Collections;

namespace BeldeRen.BaseClasses
{
	/// <summary>
	/// Basic collection of BaseObjects.
	/// </summary>
	public class BaseCollection : ICollection
	{
		#region declaration

		/// <summary>
		/// Shared store read by the enumerator, both lookups, Sort and GetItemIndex; Clear and
		/// Release empty it.
		/// </summary>
		public ArrayList m_Items = new ArrayList();

		#region fields

		protected int m_PageSize;
		protected int m_StartPage;
		protected  SortOrder m_SortOrder;
		protected  string m_SortField;
		protected string m_StatusMessage;

		#endregion

		protected object this [int index]
		{
			get { return m_Items[index]; }
		}

		#endregion


		#region constructor

		public BaseCollection()
		{
			m_PageSize = 0;
			m_StartPage = 0;
			m_SortOrder = SortOrder.Ascending;
			m_SortField = "Name";
		}

		/// <summary>
		/// Its initializer runs before either constructor body, so the parameterless constructor
		/// leaves it at 1 and the other constructor overwrites it.
		/// </summary>
		protected int m_UserContextID = 1;

		public BaseCollection(int iUserContextID)
		{
			m_PageSize = 0;
			m_StartPage = 0;
			m_SortOrder = SortOrder.Ascending;
			m_SortField = "Name";
			m_UserContextID = iUserContextID;
		}
		#endregion


		#region Enumerator

		internal MyEnumerator GetEnumerator() 
		{ return new MyEnumerator(this); }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
		{
			  return GetEnumerator();
		}

		// Inner enumerator class
		internal class MyEnumerator : IEnumerator, IDisposable
		{
			private int nIndex;
			BaseCollection collection;

			public MyEnumerator(BaseCollection coll) 
			{
				collection = coll;
				// Starts before the first item, so Current is only valid after MoveNext has
				// returned true; index -1 is out of range for the ArrayList.
				nIndex = -1;
			}

			public void Reset()
			{ nIndex = -1; }

			public bool MoveNext()
			{
				nIndex++;
				// Reads Count on every call, so items added during enumeration are visited; past
				// the end it keeps returning false.
				return(nIndex < collection.m_Items.Count);
			}

			public object Current
			{ get { return(collection.m_Items[nIndex]); } }

			object IEnumerator.Current
			{ get{ return Current; } 
			}

			#region IDisposable Members

			public void Dispose()
			{
				// After Dispose the collection reference is gone, so MoveNext or Current throws
				// NullReferenceException.
				collection = null;
			}

			#endregion
		}
		#endregion

		#region Collection functions

		public void Clear()
		{
			this.m_Items.Clear();
		}

		public int Count
		{
			get
			{
				return this.m_Items.Count; 
			}
		}

		/// <summary>
		/// Get BaseObject from Collection using given Name.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		protected object ItemByID(string Name)
		{
			foreach (object d in m_Items)
			{
				// Returns the first item whose Name property, read by reflection on the item's
				// runtime type, converts to a string equal to Name; null when none matches.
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
		protected object ItemByID(int ID)
		{
			foreach (object d in m_Items)
			{
				// Convert.ToInt32 lets the ID property be any convertible type, e.g. a long 7 or
				// the string "7" both match 7; the first match wins, null if none.
				if(Convert.ToInt32((d.GetType().GetProperty("ID").GetValue(d, null))) == ID)
					return d;
			}
			return null;
		}


		#endregion

		#region release methods

		public void Release()
		{
			this.Clear();
		}

		#endregion

		#region public properties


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

		public int ContextUserID
		{
			get { return m_UserContextID; }
			set { m_UserContextID = value; }
		}

		public string StatusMessage
		{
			get { return m_StatusMessage; }
			set { m_StatusMessage = value; }
		}
		#endregion

		#region sorting

		
		public void Sort()
		{
			// Requires m_SortField to name a public property on every item; the list is reordered
			// in place and paging goes back to the first page.
			m_Items.Sort(new GenericSort(m_SortField.ToString(), m_SortOrder)); 
			m_StartPage = 0;
		}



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
					// Both values are read anew for every comparison; a missing property, a null
					// value or a value that is not IComparable throws here, is caught below and
					// makes the pair compare as equal.
					IComparable xVal = (IComparable)(x.GetType().GetProperty(sortMethodName).GetValue(x, null));
					IComparable yVal = (IComparable)(y.GetType().GetProperty(sortMethodName).GetValue(y, null));
					if (sortOrder == BeldeRen.SortOrder.Ascending)
					{
						return xVal.CompareTo(yVal);
					}
					else
					{
						// Descending swaps the operands instead of negating the result, e.g. 3
						// against 5 gives a positive result, so the larger value comes first.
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

		#endregion

		public bool IsSynchronized
		{
			get { return false; }
		}

		public void CopyTo(Array array, int index)
		{
		}

		public object SyncRoot
		{
			get { return null; }
		}

		/// <summary>
		/// Returns an array with page number and index of a given BaseObject 
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static int[] GetItemIndex(BaseCollection collection, BaseObject obj)
		{
			int i = 0; 
			int count = collection.Count;
			int index = 0;

			int[] ItemIndex = new int[2];

			for (i = 0; i < count; i++)
			{
				// index resets to 0 every ten items, so it always equals i % 10, the position
				// within a page of ten.
				if ((index % 10) == 0)
				{
					index = 0;
				}

				// Every item must be a BaseObject, and obj must not be null when the list is not
				// empty.
				if (((BaseObject)collection.m_Items[i]).ID == obj.ID)
				{
					// i / 10 is integer division done before the conversion to double, so item 23
					// gives page 2 and index 3, returned as {3, 2}.
					double pageNumber = i / 10;
					ItemIndex[0] = index;
					ItemIndex[1] = (int)Math.Round(pageNumber);
				}
				index++;
			}
			// Page and position are zero-based; if no ID matches, the result is {0, 0}, the same
			// as for the first item, and with duplicate IDs the last match wins.
			return ItemIndex;
		}

	}
}
