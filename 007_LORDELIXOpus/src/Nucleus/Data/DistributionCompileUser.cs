/*
 * Pairs a dstrang id with a User, built either from one DataRow that holds both or from a given
 * User.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
{

	/// <summary>
	/// Beschreibt die Datenstruktur eine Distributionsstranges
	/// [MODUL: 6411] 
	/// </summary>
	public class DistributionCompileUser
	{
		private int _dstrang;
		private User _user;


		public DistributionCompileUser()
		{
		}

		public DistributionCompileUser(DataRow row)
		{
			_user = new User(row);
			_dstrang = Convert.ToInt32(row["dstrang"]);
		}

		public DistributionCompileUser(int Distributionstrang, User u)
		{
			// Stores the result of u.Clone() rather than u itself.
			_user = u.Clone();
			_dstrang = Distributionstrang;
		}

		public int _DistributionStrang { get { return _dstrang; } }
		public User _User { get { return _user; } }


		public DistributionCompileUser Clone()
		{
			// MemberwiseClone is shallow, so the copy shares the same User instance as the
			// original.
			return (DistributionCompileUser)this.MemberwiseClone(); 
		}
	}
}
