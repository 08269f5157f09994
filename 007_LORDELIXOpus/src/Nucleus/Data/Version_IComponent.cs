/*
 * Holds one component's version record as read-only values, filled either from explicit arguments
 * or from a DataRow. Clone gives an independent copy.
 */
using System;
using System.Data;

namespace LORDELIX.Opus.Nucleus.Data
   {
   public class Version_IComponent
      {
      private int _version;
      private int _component;
      private string _name;
      private int _inherit;
      private int _state;
      private string _compId;

      public Version_IComponent() {    }

      public Version_IComponent( int version, int component, string name, int inherit, int state, string compId )
         {
         _version = version;
         _component = component;
         _name = name;
         _inherit = inherit;
         _state = state;
         _compId = compId;
         }

      public Version_IComponent( DataRow row )
         {
         _version = Convert.ToInt32( row["version"] );
         // The component number is read from the "configuration" column.
         _component = Convert.ToInt32( row["configuration"] );
         // Only the name column is checked for DBNull. A DBNull in the version, configuration,
         // inherit or state column makes Convert.ToInt32 throw InvalidCastException.
         if ( row["name"] != DBNull.Value )
            {
            _name = row["name"].ToString();
            }
         _inherit = Convert.ToInt32( row["inherit"] );
         _state = Convert.ToInt32( row["state"] );
         // A DBNull here becomes an empty string through ToString, and _ComponentIDAsGuid would
         // then fail to parse it.
         _compId = row["compid"].ToString();
         }

      public int _Version
         {
         get { return _version; }
         }
      public int _Component
         {
         get { return _component; }
         }
      public string _Name
         {
         get { return _name; }
         }
      public int _Inherit
         {
         get { return _inherit; }
         }
      public int _State
         {
         get { return _state; }
         }
      public string _ComponentID
         {
         get { return _compId; }
         }
      public Guid _ComponentIDAsGuid
         {
         // A new Guid is parsed on each read. It throws if _compId is not in a Guid format, or is
         // null as the parameterless constructor leaves it.
         get { return new Guid( _compId ); }
         }

      public Version_IComponent Clone()
         {
         // Every field is an int or an immutable string, so the shallow copy shares nothing
         // mutable with the original.
         return (Version_IComponent)this.MemberwiseClone();
         }

      }
   }
