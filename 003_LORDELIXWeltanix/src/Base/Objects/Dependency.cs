/*
 * Holds one dependency of a property: a parent identifier, a dependency type, an arbitrary value,
 * a sub-dependency flag and a list of sub-dependency identifiers, all serializable. The copying
 * constructor takes type, value, parent identifier and sub-dependency entries from another
 * instance, and Equals compares field by field, with the sub-dependency lists checked position by
 * position through CompareSubDependency.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.Base.Objects
{
	[Serializable]
	public class Dependency : BaseClass
    {
        #region private
        private object _value = null;
		private string _parentGuid = null;
		private DependencyTypes.DependencyType _dependencyType = DependencyTypes.DependencyType.Property;
		/// <summary>
		/// Starts true for every instance, including ones built by the copying constructor, which
		/// leaves this default in place.
		/// </summary>
		private bool _isSubDependency = true;

		[System.Xml.Serialization.XmlArray("SubDependencies")]
		[System.Xml.Serialization.XmlArrayItem("SubDependency")]
		private List<string> _subdependencies = new List<string>();
		#endregion

		public Dependency()
			: base()
		{
			//default initilization
		}

		/// <summary>
		/// A null source yields a default instance. The sub-dependency strings are added to this
		/// instance's own list, so later edits to one list do not show in the other; Value is
		/// assigned, not cloned.
		/// </summary>
		public Dependency(Dependency parentDependency):this()
		{
			if (parentDependency != null)
			{
				this._dependencyType = parentDependency._dependencyType;
				this._value = parentDependency._value;
				this._parentGuid = parentDependency._parentGuid;

				foreach (string subDependency in parentDependency._subdependencies)
				{
					this._subdependencies.Add(subDependency);
				}
			}
		}

		public string ParentGuid
		{
			get { return _parentGuid; }
			set { _parentGuid = value; }
		}

		public DependencyTypes.DependencyType Type
		{
			get { return _dependencyType; }
			set { _dependencyType = value; }
		}

		public bool IsSubDependency
		{
			get { return _isSubDependency; }
			set { _isSubDependency = value; }
		}

		public List<string> SubDependencies
		{
			get { return _subdependencies; }
			set { _subdependencies = value; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Equal only for the same runtime type and matching parent identifier, type, flag,
		/// sub-dependency list and Value (via Value's own Equals); a null field matches only a null
		/// field.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			Dependency comparable = obj as Dependency;
			bool ret = ((this.ParentGuid == null && comparable.ParentGuid == null) || (this.ParentGuid != null && this.ParentGuid.Equals(comparable.ParentGuid)));
			ret &= this.Type.Equals(comparable.Type);
			ret &= this.IsSubDependency.Equals(comparable.IsSubDependency);
			ret &= ((this.SubDependencies == null && comparable.SubDependencies == null) || (this.SubDependencies != null && CompareSubDependency(comparable)));
			ret &= ((this.Value == null && comparable.Value == null) || (this.Value != null && this.Value.Equals(comparable.Value)));

			return ret;
		}

		/// <summary>
		/// Combines type, flag, sub-dependency count and value, then adds 37 * 47 = 1739. Using
		/// only the count keeps lists of equal length but different entries in the same bucket,
		/// which Equals then tells apart.
		/// </summary>
		public override int GetHashCode()
		{
			int i17 = 37;
			int i23 = 47;

			int hash = (ParentGuid == null ? string.Empty.GetHashCode() : ParentGuid.GetHashCode());
			hash = this.Type.GetHashCode();
			hash += this.IsSubDependency.GetHashCode();
			hash += (SubDependencies != null ? SubDependencies.Count.GetHashCode() : 0);
			hash += (this.Value != null ? this.Value.GetHashCode() : 0);

			return (i17 * i23) + hash;
		}

		/// <summary>
		/// Equals calls this only after checking that this list is non-null. Order matters:
		/// ["a","b"] and ["b","a"] have the same count but differ at index 0, so the result is
		/// false.
		/// </summary>
		private bool CompareSubDependency(Dependency comparable)
		{
			if(SubDependencies.Count != comparable.SubDependencies.Count)
			{
				return false;
			}

			for(int i = 0; i < SubDependencies.Count;i++)
			{
				if(comparable.SubDependencies[i].Equals(SubDependencies[i]) == false)
				{
					return false;
				}
			}

			return true;
		}
	}
}
