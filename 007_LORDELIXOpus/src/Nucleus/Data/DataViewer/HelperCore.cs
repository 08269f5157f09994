/*
 * Maps SQL type names to DbType ignoring case: "NVarChar" gives String, "INT" gives Int32, any
 * other name gives Object, and a null name throws.
 */
using System;
using System.Data;


namespace LORDELIX.Opus.Nucleus.Data.DataViewer
{
	public class HelperCore
	{
		public static DbType GetType(string sqlTyp) 
		{
			switch (sqlTyp.ToLower())
			{
				case "nvarchar":
					return DbType.String;
				case "int":
					return DbType.Int32;
			}
			return DbType.Object;
		}
	}
}
