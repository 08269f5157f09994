/*
 * Keeps users as an ordered list of key/value pairs, with a parallel Keys list that stops a second
 * Add under the same key. Unlike the ticket lists it raises no change event. GetDataTable turns
 * the list into a two-column table whose value column holds each user's ToString text.
 */
using System;                       
using System.Collections.Generic;
using System.Data;

namespace LORDELIX.Opus.Transferro
{
	[Serializable()]
	public sealed class User_KVP
	{
		public int Key;
		public User Value;

		public User_KVP()
		{

		}

		public User_KVP(int key, User value)
		{
			this.Key = key;
			this.Value = value;
		}
	}


	[Serializable()]
	public sealed class User_List : List<User_KVP>
	{
		public List<int> Keys = new List<int>();

		public User_List()
		{
			this.Keys = new List<int>();
		}

		public bool ContainsKey(int key)
		{
			return this.Keys.Contains(key);
		}

		public bool ContainsValue(User value)
		{
			foreach (User_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Value == value)
					return true;
			}
			return false;
		}

		public User GetValue(int key)
		{
			foreach (User_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
					return KeyValuePair.Value;
			}
			return null;
		}

		/// <summary>
		/// Replaces the value of every pair with this key; unknown keys are ignored and nothing is
		/// signalled.
		/// </summary>
		public void SetValue(int key, User value)
		{
			foreach (User_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
				{
					KeyValuePair.Key = key;
					KeyValuePair.Value = value;
				}
			}
		}

		public void Remove(int key)
		{
			User_KVP gekeyVal = null;
			foreach (User_KVP KeyValuePair in this)
			{
				if (KeyValuePair.Key == key)
				{
					gekeyVal = KeyValuePair;
					break;
				}
			}

			if (gekeyVal != null)
				this.Remove(gekeyVal);

			// Runs whether or not a pair was found; removing an absent key from Keys does nothing.
			this.Keys.Remove(key);
		}

		public void Add(int key, User value)
		{
			//Optimierung: Prüfen, ob key bereits enthalten ist
			if (!this.Keys.Contains(key))
			{
				base.Add(new User_KVP(key, value));
				this.Keys.Add(key);
			}
		}

		public DataTable GetDataTable()
		{
			DataTable tbl = new DataTable();
			// Columns.Add with only a name creates string columns, so key 5 is stored as the text
			// "5"; rows follow list order.
			tbl.Columns.Add("value");
			tbl.Columns.Add("key");

			foreach (User_KVP KeyValuePair in this)
			{
				DataRow row = tbl.NewRow();
				row["value"] = KeyValuePair.Value.ToString();
				row["key"] = KeyValuePair.Key;
				tbl.Rows.Add(row);
			}

			return tbl;
		}
	}
}
