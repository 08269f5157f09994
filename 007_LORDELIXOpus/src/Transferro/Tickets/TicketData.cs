/*
 * Holds one cell of ticket data: the entry it belongs to, a column name and that column's value as
 * text. Compare tests all three for equality, and SetData copies them plus ObjectAction from
 * another instance.
 */
using System;

namespace LORDELIX.Opus.Transferro.Tickets
{
	[Serializable()]
	public sealed class TicketData : BaseClass
	{
		private int _entryId;
		private string _columnName;
		private string _columnValue;

		public TicketData()
		{
		}

		public TicketData(int entryId, string columnName, string columnValue)
		{
			_entryId = entryId;
			_columnName = columnName;
			_columnValue = columnValue;
		}

		public int EntryID
		{
			get { return _entryId; }
			set { _entryId = value; }
		}

		public string ColumnName
		{
			get { return _columnName; }
			set { _columnName = value; }
		}

		public string ColumnValue
		{
			get { return _columnValue; }
			set { _columnValue = value; }
		}

		/// <summary>
		/// Equal only when column name, value and entry id all match; the strings compare ordinally
		/// and case-sensitively, and two nulls count as equal.
		/// </summary>
		public bool Compare(TicketData compareTicket)
		{
			if (compareTicket.ColumnName != _columnName)
				return false;

			if (compareTicket._columnValue != _columnValue)
				return false;

			if (compareTicket.EntryID != _entryId)
				return false;

			return true;
		}

		public void SetData(TicketData ticketData)
		{
			EntryID = ticketData.EntryID;
			ColumnName = ticketData.ColumnName;
			ColumnValue = ticketData.ColumnValue;
			ObjectAction = ticketData.ObjectAction;
		}
	}
}
