using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Xml.Serialization;

namespace LORDELIX.SQLStatements
{
	/// <summary>
	/// Alle Parameter für die Abfragen
	/// </summary>
	[Serializable()]
	public class Parameters : List<Parameter>
	{
		/// <summary>
		/// Standartconstructor der Klasse
		/// </summary>
		public Parameters() { }

		/// <summary>
		/// Specialconstructor zur Steuerung der Anfangsspeichermenge
		/// </summary>
		private Parameters(int capacity)
		    : base(capacity)
		{
		    
		}

		/// <summary>
		/// Specialconstructor zur Weitergabe eines zweitypigen Objects
		/// </summary>
		private Parameters(IEnumerable<Parameter> collection)
		    : base(collection)
		{
		    
		}

		/// <summary>
		/// Hinzufügen von Parameterdaten
		/// </summary>
		/// <param name="name">Name bzw. Parameterplatzhalter</param>
		/// <param name="value">Wert für den Parameter</param>
		public bool Add(string name, string value)
		{
			// Without a type the parameter is stored as DbType.Object and gets no default value.
			return Add(name, DbType.Object, value);
		}

		/// <summary>
		/// Hinzufügen von Parameterdaten
		/// </summary>
		/// <param name="name">Name bzw. Parameterplatzhalter</param>
		/// <param name="type">Datentype des Parameters</param>
		/// <param name="value">Wert für den Parameter</param>
		/// <param name="defaultValue">Standartwert für den Parameter</param>
		public bool Add(string name, DbType type, string value, params string[] defaultValue)
		{
			// Names are compared ignoring case, so "Id" and "ID" count as the same parameter; a
			// duplicate is not added and false is returned.
			foreach (Parameter parameter in this)
			{
				if (String.Compare(parameter.Name, name, true) == 0)
				{
					return false;
				}
			}

			Parameter obj = new Parameter() { Name = name, DbType = type };
			// Only the first of the optional default values is used; any further ones are ignored.
			if (defaultValue.Length > 0)
			    obj.DefaultValue = defaultValue[0];
			// A null value leaves Value as the new Parameter object sets it.
			if (value != null)
			    obj.Value = value;

			base.Add(obj);
			return true;
		}

		/// <summary>
		/// Hinzufügen eines Parameters in die Collection
		/// </summary>
		/// <param name="parameter">Parameter-Object, welches zur Collection hinzugefügt werden soll</param>
		public bool Add(Parameter parameter)
		{   
			// Same case-insensitive name rule as above; the passed object itself is stored, so
			// later changes to it show up in the collection.
			foreach (Parameter paramter in this)
			{
				if (String.Compare(paramter.Name, parameter.Name, true) == 0)
				{
					return false;
				}
			}

			base.Add(parameter);
			return true;
		}

		/// <summary>
		/// Holt einen Parameter der Collection
		/// </summary>
		/// <param name="name">Name des Parameters</param>
		public Parameter Get(string name)
		{
			// Returns the first match ignoring case, or null when no name matches.
			foreach (Parameter parameter in this)
			{
				if (String.Compare(parameter.Name, name, true) == 0)
				{
					return parameter;
				}
			}

			return null;
		}

		/// <summary>
		/// Setzt den Wert eines vorhandenen Paramters
		/// </summary>
		/// <param name="name">Name des Parameters</param>
		/// <param name="value">Wert des Parameters</param>
		public bool SetParameterValue(string name, object value)
		{
			// Only existing parameters are changed; an unknown name returns false and adds
			// nothing.
			Parameter parameter = Get(name);

			// Parameter nicht gefunden
			if (parameter == null)
			    return false;

			if (value == null)
				parameter.Value = null;
			else
				parameter.Value = value;

			return true;
		}
	}
}
