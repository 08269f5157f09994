/*
 * Stores TicketData under long keys as an ordered list of pairs, with a parallel Keys list for
 * duplicate checks and OnListChanged raised by Add, Remove(long) and SetValue. Besides lookups by
 * key, it finds data by column name or by content through TicketData.Compare, and it can copy the
 * cells of one entry into a new list.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Opus.Transferro.Tickets
{
	[Serializable()]
	public sealed class TicketData_KVP
	{
		public long Key;
		public TicketData Value;

		public TicketData_KVP()
		{

		}

		public TicketData_KVP(long key, TicketData value)
		{
			this.Key = key;
			this.Value = value;
		}
	}


	[Serializable()]
	public sealed class TicketData_List : List<TicketData_KVP>
	{
        public delegate void ListChangedDelegate();
        public event ListChangedDelegate OnListChanged;
        public List<long> Keys = new List<long>();

		public TicketData_List()
		{
			this.Keys = new List<long>();
		}

		public bool ContainsKey(long key)
		{
			return this.Keys.Contains(key);
		}

		public bool ContainsValue(TicketData value)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Value == value)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike the column list, column names here compare case-sensitively.
		/// </summary>
		public bool ContainsColumn(string columnName)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Value.ColumnName == columnName)
					return true;
			}
			return false;
		}

		public TicketData GetValue(long key)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
					return KeyValuePair.Value;
			}
			return null;
		}

		public TicketData GetValue(string columnName)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Value.ColumnName == columnName)
					return KeyValuePair.Value;
			}
			return null;
		}

		/// <summary>
		/// Returns clones of the entry's cells under fresh keys counted from 1; for example, cells
		/// of entry 7 stored under keys 40 and 52 come back under keys 1 and 2.
		/// </summary>
		public TicketData_List GetTicketDataByEntry(int entryId)
		{
			TicketData_List ticketDataList = new TicketData_List();
			int index = 1;

			foreach (TicketData_KVP ticketDataKVP in this)
			{
				if (ticketDataKVP.Value.EntryID == entryId)
				{
					ticketDataList.Add(index, (TicketData)ticketDataKVP.Value.Clone());
					index++;
				}
			}
			return ticketDataList;
		}


		/// <summary>
		/// Matches by content rather than by reference and returns the key of the first equal cell,
		/// or -1 when none matches.
		/// </summary>
		public long GetKey(TicketData value)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Value.Compare(value) == true)
					return KeyValuePair.Key;
			}
			return -1;
		}

		public void SetValue(int key, TicketData value)
		{
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
				{
					KeyValuePair.Key = key;
					KeyValuePair.Value = value;

					if (OnListChanged != null)
						OnListChanged();
				}
			}
		}

		/// <summary>
		/// Removes the pair and its key in two steps after the search; no event fires when the key
		/// is absent.
		/// </summary>
		public void Remove(long key)
		{
			TicketData_KVP gekeyVal = null;
			foreach (TicketData_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
				{
					gekeyVal = KeyValuePair;
					break;
				}
			}

			if (gekeyVal != null)
			{
				this.Remove(gekeyVal);
				this.Keys.Remove(key);
				
				if (OnListChanged != null)
					OnListChanged();
			}
		}

		/// <summary>
		/// A key already in Keys is skipped without an event, so the first value stays.
		/// </summary>
		public void Add(long key, TicketData value)
		{
			//Optimierung: Prüfen, ob key bereits enthalten ist
			if (!this.Keys.Contains(key))
			{
				base.Add(new TicketData_KVP(key, value));
				this.Keys.Add(key);
				
				if (OnListChanged != null)
					OnListChanged();
			}
		}
	}
}
