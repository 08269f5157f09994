/*
 * Holds a serializable pair of strings, Short and Text, with value equality: Equals matches both
 * strings by content, and GetHashCode combines their hashes so that equal objects hash alike.
 */
using System;
using LORDELIX;

namespace LORDELIX.Weltanix.Base.Objects
{
	[Serializable]
	public class PCLanguageText : BaseClass
	{
		#region private
		private string _languageShort;
		private string _languageText;

		#endregion

		public PCLanguageText() : base()
		{
		}

		public PCLanguageText(string languageShort, string languageText)
		{
			_languageShort = languageShort;
			_languageText = languageText;
		}

		public string Short
		{
			get { return _languageShort; }
			set { _languageShort = value; }
		}

		public string Text
		{
			get { return _languageText; }
			set { _languageText = value; }
		}

		/// <summary>
		/// Each field must be null on both sides or equal as strings; the XOR catches the case
		/// where exactly one side is null.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			PCLanguageText comparable = obj as PCLanguageText;

			//Text
			if (Text == null ^ comparable.Text == null)
			{
				return false;
			}
			else if (Text != null && Text.Equals(comparable.Text) == false)
			{
				return false;
			}

			//Short
			if (Short == null ^ comparable.Short == null)
			{
				return false;
			}
			else if (Short != null && Short.Equals(comparable.Short) == false)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Equal objects have equal Text and Short and so the same sum; 13 * 79 = 1027 is added to
		/// every result.
		/// </summary>
		public override int GetHashCode()
		{
			int i32 = 13;
			int i12 = 79;

			int hash = (Text == null ? string.Empty.GetHashCode() : Text.GetHashCode());
			hash += (Short == null ? 0 : Short.GetHashCode());
			return (i32 * i12) + hash;
		}
	}
}
