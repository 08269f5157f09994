using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORDELIX.Extensions;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
	/// <summary>
	/// Object that holds multiple objects of class "Share" together
	/// </summary>
	public class ShareCollection : IList<Share>
	{
		#region Events
		/// <summary>
		/// Event-Delegate
		/// </summary>
		public delegate void Delegate_OnChanged();
		/// <summary>
		/// Event for saving all Shares
		/// </summary>
		public static event Delegate_OnChanged OnChanged;
		/// <summary>
		/// Handlers called on every change of the collection
		/// </summary>
		public static List<Delegate_OnChanged> Events = new List<Delegate_OnChanged>();
		#endregion

		#region Variables
		/// <summary>
		/// Private list variable
		/// </summary>
		private List<Share> m_shares;						

		/// <summary>
		/// Syncronisation
		/// </summary>
		private readonly object _lock = new object();
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initialises a new ShareCollection
		/// </summary>
		internal ShareCollection()
		{
			m_shares = new List<Share>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Internal Call of a Function or from external
		/// </summary>
		private static bool internalCall = false;
		/// <summary>
		/// Internal Call of a Function or from external
		/// </summary>
		public bool InternalCall
		{
			get { return internalCall; }
			set
			{
				// internalCall is static, so setting it on any instance, including a temporary
				// result collection, suppresses CallChange for every ShareCollection until it is
				// reset.
				internalCall = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds a Share to the collection
		/// </summary>
		/// <param name="share">Share to add</param>
		/// <returns>Share is added</returns>
		public bool Add(Share share)
		{
			if (share == null) return false;

			// A Share with the same Guid updates the stored object in place instead of adding a
			// second entry, so Guids stay unique in the list.
			if (this.Contains(share))
			{
				Share setShare = this.Get(share.Guid);
				if (setShare != null)
				{
					// Contains and Get each take the lock separately, so another thread can remove
					// the entry between them; the null check covers that.
					setShare.Set(share);
				}
			}
			else
			{
				lock (_lock)
				{
					m_shares.Add(share);
				}
			}

			// AddRange calls Add per item with internalCall still false, so listeners fire once
			// per item and then once more after the loop.
			if (!internalCall)
			{
				CallChange();
			}

			return true;
		}
		/// <summary>
		/// Adds multiple Shares
		/// </summary>
		/// <param name="shares">Shares to add</param>
		public bool AddRange(IEnumerable<Share> shares)
		{
			bool rv = true;
			foreach (Share userData in shares)
			{
				// Null items are skipped and do not make the result false, although Add(null)
				// alone returns false.
				if (userData == null) continue;
				if (!this.Add(userData)) rv = false;
			}
			if (!internalCall)
			{
				CallChange();
			}
			return rv;
		} // AddRange

		/// <summary>
		/// Does the Collection contains a Share?
		/// </summary>
		/// <param name="share">Share to test existance in Collection</param>
		/// <returns>Share is in Collection</returns>
		public bool Contains(Share share)
		{
			if( share == null ) return false;
			return Contains( share.Guid );
		}
		private bool Contains(string guid)
		{
			if (string.IsNullOrEmpty(guid)) return false;

			// Monitor locks are re-entrant, so this same thread can take _lock again inside Add or
			// GetEnumerator without blocking.
			lock (_lock)
			{
				// Enumerating with foreach relies on List<Share>'s enumerator, which throws
				// InvalidOperationException if the list changes during the loop.
				foreach ( Share share in this )
				{
					if ( string.Compare( share.Guid, guid ) == 0 )
					{
						return true;
					}
				}
				return false;
			}
		} // Contains

		/// <summary>
		/// Remove Share from collection
		/// </summary>
		/// <param name="share">Share to remove</param>
		/// <returns>Is removed?</returns>
		public bool Remove(Share share)
		{
			return this.Remove(share, false);
		}
		private bool Remove(Share share, bool realRemove)
		{
			// A null Share counts as removed and returns true.
			if (share == null) return true;
			return this.Remove(share.Guid, realRemove);
		}

		/// <summary>
		/// Remove Share from collection
		/// </summary>
		/// <param name="guid">Guid to search in collection and remove result</param>
		/// <returns>Is removed</returns>
		public bool Remove(string guid)
		{
			return this.Remove(guid, false);
		}

		/// <summary>
		/// Remove Share from collection
		/// </summary>
		/// <param name="guid">Guid to search in collection and remove result</param>
		/// <param name="realRemove">Remove object realy</param>
		/// <returns>Is removed</returns>
		internal bool Remove(string guid, bool realRemove)
		{
			// An empty Guid, or a Guid not in the list, still returns true and still raises
			// CallChange.
			if( string.IsNullOrEmpty(guid) ) return true;

			Share findShare = null;

			lock (_lock)
			{
				foreach (Share share in this)
				{
					if (string.Compare(share.Guid, guid) == 0)
					{
						findShare = share;
						break;
					}
				}
			}

			bool rv = true;

			if (findShare != null)
			{
				// A normal Remove only marks the Share deleted and keeps it in the list;
				// GetDataTable skips it, but Get, Contains and the GetBy filters still return it.
				if( !realRemove )
				{
					findShare.SetStateDeleted();
				}
				else
				{
					// Only SetShares passes realRemove = true, so this is the only path in this
					// class that shrinks the list by Guid.
					rv = m_shares.Remove( findShare );
				}
			}
			if (!internalCall)
			{
				CallChange();
			}

			return rv;
		} // Remove

		/// <summary>
		/// Remove all Shares from a specified User
		/// </summary>
		/// <param name="userGuid">Guid of User</param>
		public void RemoveFromUser(string userGuid)
		{
			List<string> guids = new List<string>();

			lock (_lock)
			{
				foreach (Share s in this)
				{
					// Either direction matches, so both shares given by and shares received by the
					// user are collected.
					if ((string.Compare(userGuid, s.UserFrom) == 0) ||
						(string.Compare(userGuid, s.UserTo) == 0))
					{
						if (guids.Contains(s.Guid) == false)
						{
							guids.Add(s.Guid);
						}
					}
				}
			}

			// Listeners are silenced while each Share is marked, then notified once after the
			// loop, not once per Share.
			internalCall = true;
			foreach (string i_guid in guids)
				this.Remove(i_guid);
			internalCall = false;
			this.CallChange();
		} // RemoveFromUser

		/// <summary>
		/// Remove Shares From a User
		/// </summary>
		/// <param name="userGuid">Guid of User</param>
		public void RemoveByUserFrom(string userGuid)
		{
			List<string> guids = new List<string>();
			lock (_lock)
			{
				foreach (Share s in this)
				{
					if ((string.Compare(userGuid, s.UserFrom) == 0) &&
						(guids.Contains(s.Guid) == false))
					{
						guids.Add(s.Guid);
					}
				}
			}

			internalCall = true;
			foreach (string i_guid in guids)
				this.Remove(i_guid);
			internalCall = false;
			this.CallChange();
		} // RemoveByUserFrom
		
		/// <summary>
		/// Remove shares from a Section
		/// </summary>
		public void RemoveBySection(string sectionGuid)
		{
			List<string> guids = new List<string>();
			lock (_lock)
			{
				foreach (Share s in this)
				{
					// A Section target may carry a suffix after a space, but this match is exact
					// on the whole UserTo, so suffixed targets are not collected here.
					if ((s.ShareType == Share.ShareTypes.Section) && (string.Compare(s.UserTo, sectionGuid) == 0))
						guids.Add(s.Guid);
				}
			}
			internalCall = true;
			foreach (string i_guid in guids)
				this.Remove(i_guid);
			internalCall = false;
			this.CallChange();
		}
		#endregion

		#region Fill
		/// <summary>
		/// Fills an ShareCollection from DataTable
		/// </summary>
		internal void Fill(DataTable table)
		{
			// The list is cleared before the null check, so Fill(null) leaves the collection
			// empty.
			this.Clear();

			if (table == null) return;

			internalCall = true;
			foreach (DataRow row in table.Rows)
			{
				Share share = new Share();
				// Share.InternalCall is set while the fields are assigned and reset before the
				// Share is added.
				share.InternalCall = true;
				share.Guid = row["guid"].ToString();
				share.UserFrom = (row["from"] != System.DBNull.Value) ? row["from"].ToString() : string.Empty;
				share.UserTo = (row["to"] != System.DBNull.Value) ? row["to"].ToString() : string.Empty;
				// The type column must convert to an int that maps to a ShareTypes value; a DBNull
				// here makes Convert.ToInt32 return 0.
				share.ShareType = (Share.ShareTypes)Convert.ToInt32(row["type"]);
				share.FromAdmin = Convert.ToBoolean(row["fromAdmin"]);
				if (row["dateFrom"] != System.DBNull.Value)
				{
					share.DateFrom = row["dateFrom"].ToString().DateTime_FromString();
				}
				if (row["dateTo"] != System.DBNull.Value)
				{
					share.DateTo = row["dateTo"].ToString().DateTime_FromString();
				}
				share.InternalCall = false;

				// Rows with a Guid that is already loaded are ignored, so the first row wins
				// instead of being merged as Add would do.
				if (this.Get(share.Guid) == null)
				{
					this.Add(share);
				}
			}

			// No CallChange is raised for a Fill; the caller is left to notify.
			internalCall = false;
		} // Fill

		#endregion


		#region GetDataTable
		/// <summary>
		/// Gets ShareCollection as a DataTable
		/// </summary>
		public DataTable GetDataTable(CUserConfig CUserConfig)
		{
			DataTable table = new DataTable("Shares");

			table.Columns.Add("Guid", typeof(string));
			table.Columns.Add("UserFrom", typeof(string));
			table.Columns.Add("UserTo", typeof(string));
			table.Columns.Add("UserName_To", typeof(string));
			table.Columns.Add("ShareType", typeof(string));
			table.Columns.Add("FromAdmin", typeof(bool));
			table.Columns.Add("DateFrom", typeof(DateTime));
			table.Columns.Add("DateTo", typeof(DateTime));
			table.Columns.Add("UserName_From", typeof(string));

			DataRow row;
			User user;
			Group group;
			string sectionGuid;
			string rest;
			int restIndex;
			Section section;

			lock (_lock)
			{
				foreach (Share share in this)
				{
					// Deleted Shares stay in the list but are left out of the display table.
					if (share.IsDeleted == false)
					{
						row = table.NewRow();
						row["Guid"] = share.Guid;
						row["UserFrom"] = share.UserFrom;
						user = CUserConfig.User.Get(share.UserFrom);
						// When the user cannot be resolved, the raw Guid is shown as the name.
						if (user == null)
							row["UserName_From"] = share.UserFrom;
						else
							row["UserName_From"] = user.GetRealName();

						row["UserTo"] = share.UserTo;
						// The column is typed string, so the enum number is stored as text, for
						// example "2" rather than the enum name.
						row["ShareType"] = (int)share.ShareType;
						switch (share.ShareType)
						{
							case Share.ShareTypes.User:
								user = CUserConfig.User.Get(share.UserTo);
								if (user == null)
									row["UserName_To"] = share.UserTo;
								else
									row["UserName_To"] = user.GetRealName();
								break;
							case Share.ShareTypes.Group:
								group = CUserConfig.Groups.Get(share.UserTo);
								if (group == null)
									row["UserName_To"] = share.UserTo;
								else
									row["UserName_To"] = group.Get_Name();
								break;
							case Share.ShareTypes.Section:
								// UserTo may hold "sectionGuid rest"; only the part before the
								// first space is looked up. For "abc 1" the Guid is "abc", rest is
								// "1", and the label is the section name followed directly by "1"
								// with no space.
								sectionGuid = share.UserTo;
								rest = string.Empty;
								restIndex = sectionGuid.IndexOf(" ");
								if (restIndex != -1)
								{
									rest = sectionGuid.Substring(restIndex + 1);
									sectionGuid = sectionGuid.Substring(0, restIndex);
								}
								section = CUserConfig.Sections.Get(sectionGuid);
								if (section == null)
								{
									row["UserName_To"] = share.UserTo;
								}
								else
								{
									row["UserName_To"] = section.Name + rest;
								}
								break;
							case Share.ShareTypes.Store:
								row["UserName_To"] = share.UserTo;
								break;
						}
						row["FromAdmin"] = share.FromAdmin;
						// Missing dates leave the DateTime cells as DBNull.
						if (share.DateFrom != null)
						{
							row["DateFrom"] = share.DateFrom.Value;
						}
						if (share.DateTo != null)
						{
							row["DateTo"] = share.DateTo.Value;
						}

						table.Rows.Add(row);
					}
				}
			}

			return table;
		} // GetDataTable

		#endregion

		#region Get
		/// <summary>
		/// Searchs for a Share in Collection
		/// </summary>
		/// <param name="guid">Guid to search</param>
		/// <returns>Found Share</returns>
		public Share Get( string guid )
		{
			lock (_lock)
			{
				foreach (Share share in this)
				{
					// A null guid only matches a Share whose Guid is also null; no match gives
					// null.
					if (string.Compare(share.Guid, guid) == 0)
					{
						return share;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Getting Shares from a specified User
		/// </summary>
		/// <param name="userGuid">Guid of the User</param>
		/// <param name="userFrom">
		/// defined if User is the one from which the Share comes (true) or the one who
		/// get it (false)
		/// </param>
		/// <returns>ShareCollection containing shares</returns>
		public ShareCollection GetByUser(string userGuid, params bool[] userFrom)
		{
			ShareCollection sC = new ShareCollection();
			bool i_userFrom = true;
			// Without a flag the filter defaults to the sending user, UserFrom.
			if (userFrom.Length > 0)
				i_userFrom = userFrom[0];

			lock (_lock)
			{
				foreach (Share share in this)
				{
					// Results share the same Share objects as this collection; only the list is
					// new.
					if (((i_userFrom == true) && (string.Compare(share.UserFrom, userGuid) == 0)) ||
						((i_userFrom == false) && (string.Compare(share.UserTo, userGuid) == 0)))
					{
						internalCall = true;
						sC.Add(share);
						internalCall = false;
					}
				}
			}

			return sC;
		} // GetByUser

		/// <summary>
		/// Gets Shares of a User limited by a store
		/// </summary>
		/// <param name="userGuid">User guid</param>
		/// <param name="storeID">Store to filter</param>
		/// <param name="userFrom">
		/// defined if User is the one from which the Share comes (true) or the one who
		/// get it (false)
		/// </param>
		/// <returns>ShareCollection</returns>
		internal ShareCollection GetByUser(string userGuid, int storeID, CUserConfig CUserConfig, params bool[] userFrom)
		{
			ShareCollection sC = new ShareCollection();
			bool i_userFrom = true;
			if (userFrom.Length > 0)
				i_userFrom = userFrom[0];

			string guid = string.Empty;
			User user;

			lock (_lock)
			{
				foreach (Share share in this)
				{
					guid = (i_userFrom) ? share.UserFrom : share.UserTo;
					if (string.Compare(guid, userGuid) == 0)
					{
						// A share is kept only if the matched user exists and is assigned to the
						// store.
						user = CUserConfig.User.Get(guid);
						if (user != null)
						{
							if (user.HasStore(storeID))
							{
								internalCall = true;
								sC.Add(share);
								internalCall = false;
							}
						}
					}
				}
			}
			
			return sC;
		} // GetByUser

		/// <summary>
		/// Gets Shares of a Group limited by a store
		/// </summary>
		/// <param name="groupGuid">Guid of the Group</param>
		/// <param name="storeId">Store to limit the search</param>
		/// <returns>ShareCollection</returns>
		internal ShareCollection GetByGroup(string groupGuid, int storeId, CUserConfig CUserConfig)
		{
			ShareCollection sharesOut = new ShareCollection();
			Group group = CUserConfig.Groups.Get(groupGuid);
			// An unknown group or a group outside the store gives an empty collection, not null.
			if (group == null) return sharesOut;
			if (group.Contains_Store(storeId) == false) return sharesOut;
			User user;

			lock (_lock)
			{
				foreach (Share share in this)
				{
					if (share.ShareType == Share.ShareTypes.Group)
					{
						if (string.Compare(share.UserTo, groupGuid) == 0)
						{
							// The store check applies to the sharing user, not to the group
							// members.
							user = CUserConfig.User.Get(share.UserFrom);
							if (user != null)
							{
								if (user.HasStore(storeId))
								{
									// This sets the collection's static internalCall, so adding
									// to sharesOut does not raise CallChange.
									sharesOut.InternalCall = true;
									sharesOut.Add(share);
									sharesOut.InternalCall = false;
								}
							}
						}
					}
				}
			}

			return sharesOut;
		} // GetByGroup

		/// <summary>
		/// Gets Shares of a Section limited by a store
		/// </summary>
		/// <param name="sectionGuid">Guid of Section</param>
		/// <param name="storeId">Store to filter</param>
		internal ShareCollection GetBySection(string sectionGuid, int storeId, CUserConfig CUserConfig)
		{
			ShareCollection sharesOut = new ShareCollection();
			Section I_Section = CUserConfig.Sections.Get(sectionGuid);
			if (I_Section == null) return sharesOut;
			if (I_Section.Contains_Store(storeId) == false) return sharesOut;

			string value;
			int restIndex;
			User user;

			lock (_lock)
			{
				foreach (Share share in this)
				{
					if (share.ShareType == Share.ShareTypes.Section)
					{
						value = share.UserTo;
						// The part after the first space is dropped so suffixed Section targets
						// still match the bare section Guid.
						restIndex = value.IndexOf(" ");
						if (restIndex != -1)
						{
							value = value.Substring(0, restIndex);
						}
						if (string.Compare(value, sectionGuid) == 0)
						{
							user = CUserConfig.User.Get(share.UserFrom);
							if (user != null)
							{
								if (user.HasStore(storeId))
								{
									sharesOut.InternalCall = true;
									sharesOut.Add(share);
									sharesOut.InternalCall = false;
								}
							}
						}
					}
				}
			}

			return sharesOut;
		} // GetBySection

		/// <summary>
		/// Gets Shares by a Store
		/// </summary>
		/// <param name="storeId">the store to Search in</param>
		/// <returns>
		/// ShareCollection with all Shares for that Collection
		/// </returns>
		internal ShareCollection GetByStore(int storeId)
		{
			ShareCollection sharesOut = new ShareCollection();

			lock (_lock)
			{
				foreach (Share share in this)
				{
					if (share.ShareType == Share.ShareTypes.Store)
					{
						// Store targets hold the store id as text; the match is an exact
						// ordinal-style string compare with storeId.ToString(), so "05" does not
						// match 5.
						if (string.Compare(share.UserTo, storeId.ToString()) == 0)
						{
							sharesOut.InternalCall = true;
							sharesOut.Add(share);
							sharesOut.InternalCall = false;
						}
					}
				}
			}

			return sharesOut;
		} // GetByStore

		/// <summary>
		/// Clones the ShareCollection as new Instance
		/// </summary>
		/// <returns>cloned ShareCollection</returns>
		public ShareCollection Clone()
		{
			ShareCollection CL = new ShareCollection();

			lock (_lock)
			{
				foreach (Share share in this)
				{
					internalCall = true;
					// Each Share is copied with new Share(share), so the clone has its own Share
					// objects.
					CL.Add( new Share(share) );
					internalCall = false;
				}
			}

			return CL;
		} // Clone

		#endregion

		#region Set
		/// <summary>
		/// Sets Shares of Collection from lists of changed and deleted Shares
		/// </summary>
		/// <param name="changedShares">Shares to Chane/Add</param>
		/// <param name="deleteShares">Shares to delete</param>
		public void SetShares(List<Share> changedShares, List<Share> deleteShares)
		{
			internalCall = true;
			if(changedShares != null)
			{
				foreach (Share share in changedShares)
				{
					if (this.Contains(share.Guid) == false)
					{
						this.Add(share);
					}
					else
					{
						// The existing Share is updated in place, and internalCall (true here) is
						// passed on to Set.
						this.Get(share.Guid).Set(share, internalCall);
					}
				}
			}
			if (deleteShares != null)
			{
				foreach (Share share in deleteShares)
				{
					// Deletions here remove the Share from the list, not just mark it.
					this.Remove(share.Guid, true);
				}
			}
			// Like Fill, SetShares raises no CallChange itself.
			internalCall = false;
		}

		#endregion

		#region CallChanged

		/// <summary>
		/// Calls all Events
		/// </summary>
		public void CallChange()
		{
			// Only handlers in the static Events list are called; handlers attached to the
			// OnChanged event are never invoked here. A handler that throws stops the rest.
			foreach (Delegate_OnChanged d in ShareCollection.Events)
			{
				d();
			}
		} // CallChange

		#endregion

		#region IList<Share> methods

		public int IndexOf( Share item )
		{
			int i_rtn;
			lock( _lock )
			{
				i_rtn = m_shares.IndexOf( item );
			}
			return i_rtn;
		}
		
		public void Insert( int index, Share item )
		{
			lock( _lock )
			{
				m_shares.Insert( index, item );
			}
		}
		
		public void RemoveAt( int index )
		{
			lock( _lock )
			{
				m_shares.RemoveAt( index );
			}
		}
		
		public Share this[ int index ]
		{
			get
			{
				Share o_rtn;
				lock( _lock )
				{
					o_rtn = m_shares[ index ];				
				}
				return o_rtn;
			}
			set
			{
				lock( _lock )
				{
					m_shares[ index ] = value;
				}
			}
		}
			
		/// <summary>
		/// The explicit ICollection Add appends without the Guid check or CallChange, so duplicates
		/// are possible through this path.
		/// </summary>
		void ICollection<Share>.Add( Share item )
		{
			lock( _lock )
			{
				m_shares.Add( item );			
			}
		}

		public void Clear()
		{
			lock( _lock )
			{
				m_shares.Clear();
			}
		}
		
		public void CopyTo( Share[] array, int arrayIndex )
		{
			lock( _lock )
			{
				m_shares.CopyTo( array, arrayIndex );
			}
		}
		
		public int Count
		{
			get
			{
				int i_rtn;
				lock( _lock )
				{
					i_rtn = m_shares.Count;
				}
				return i_rtn;
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public IEnumerator<Share> GetEnumerator()
		{
			IEnumerator<Share> o_rtn;
			lock( _lock )
			{
				// The lock only covers creating the enumerator; the iteration itself is
				// unprotected unless the caller holds _lock.
				o_rtn = m_shares.GetEnumerator();
			}
			return o_rtn;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator o_rtn;
			lock( _lock )
			{
				o_rtn = m_shares.GetEnumerator();
			}
			return o_rtn;
		}
		#endregion
	} // class ShareCollection
} // namespace LORDELIX.Weltanix.UserConfig.Objects
