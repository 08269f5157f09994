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
	/// [MODUL: 6433] 
	/// </summary>
	public class DistributionBurnUser
	{
		private int _dstrang;
		private User _user;


		public DistributionBurnUser()
		{
		}

		public DistributionBurnUser(DataRow row)
		{
			_user = new User(row);
			_dstrang = Convert.ToInt32(row["dstrang"]);
		}

		public DistributionBurnUser(int Distributionstrang, User u)
		{
			// Stores the result of u.Clone() rather than u itself.
			_user = u.Clone();
			_dstrang = Distributionstrang;
		}

		public int _DistributionStrang { get { return _dstrang; } }
		public User _User { get { return _user; } }


		public DistributionBurnUser Clone()
		{
			// MemberwiseClone is shallow, so the copy shares the same User instance.
			return (DistributionBurnUser)this.MemberwiseClone(); 
		}
	}
}
