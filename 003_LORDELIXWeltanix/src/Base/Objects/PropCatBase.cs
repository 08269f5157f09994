/*
 * Holds the descriptive state that Category inherits: key, long and short name, description, UI
 * destination, visibility, origin flag, text index and per-language texts. Most setters store the
 * value and raise OnChanged with the instance. IsFromUser and TextIndex instead normalize their
 * input and, like LanguageTexts, raise nothing. Equals and GetHashCode compare and hash the same
 * nine values, and GetLanguage looks up the text for a language key.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using static LORDELIX.Weltanix.Base.Objects.UIDestinationType;

namespace LORDELIX.Weltanix.Base.Objects
{
    [Serializable]
    public class PropCatBase : BaseClass
    {
        public delegate void Delegate_OnChanged(PropCatBase cbBase);

        /// <summary>
        /// Handlers receive the changed instance; derived types raise the event through
        /// Call_OnChanged.
        /// </summary>
        public event Delegate_OnChanged OnChanged;

        protected string _descr;
        protected UIType _destination;
        /// <summary>
        /// New instances start visible.
        /// </summary>
        protected bool _isVisible = true;
        protected bool? _isFromUser = null;
        protected string _key;
        protected string _name;
        protected string _shortName;
        protected int? _textIndex = null;
        protected PCLanguageText_List _languageTexts = new PCLanguageText_List();
        /// <summary>
        /// Declared here, but only Category exposes and compares it.
        /// </summary>
        protected bool _visibleIfValue = false;

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
                OnChanged?.Invoke(this);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                OnChanged?.Invoke(this);
            }
        }

        public string Name_Short
        {
            get
            {
                return _shortName;
            }
            set
            {
                _shortName = value;
                OnChanged?.Invoke(this);
            }
        }

        public string Description
        {
            get
            {
                return _descr;
            }
            set
            {
                _descr = value;
                OnChanged?.Invoke(this);
            }
        }

        public UIType Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
                OnChanged?.Invoke(this);
            }
        }

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                OnChanged?.Invoke(this);
            }
        }

        public bool? IsFromUser
        {
            get
            {
                // False is stored as null and null reads back as false, so the getter never yields
                // null, and setting false cannot be told apart from setting null afterward.
                return _isFromUser.HasValue ? (bool?)_isFromUser : false;
            }
            set
            {
                _isFromUser = value;
                if (value.HasValue && value == false)
                    _isFromUser = null;
            }
        }

        public int? TextIndex
        {
            get
            {
                return _textIndex;
            }
            set
            {
                _textIndex = value;
                // Zero is stored as null, so setting 0 reads back as null; every other value,
                // negatives included, is kept.
                if (value.HasValue && (int)value == 0)
                    _textIndex = null;
            }
        }

        /// <summary>
        /// Replacing the whole list raises no OnChanged, unlike the scalar setters.
        /// </summary>
        [XmlArray("LanguageTexts"), XmlArrayItem("LanguageText")]
        public PCLanguageText_List LanguageTexts
        {
            get
            {
                return _languageTexts;
            }
            set
            {
                _languageTexts = value;
            }
        }

        /// <summary>
        /// Lets derived classes raise OnChanged, since C# allows only the declaring class to invoke
        /// an event.
        /// </summary>
        protected internal void Call_OnChanged()
        {
            OnChanged?.Invoke(this);
        }

        /// <summary>
        /// Returns null when LanguageTexts is null or has no entry for languageKey.
        /// </summary>
        public string GetLanguage(string languageKey)
        {
            string result = null;

            if (LanguageTexts != null)
            {
                PCLanguageText pclt = LanguageTexts.GetValue(languageKey);

                if (pclt != null)
                    result = pclt.Text;
            }

            return result;
        }

        /// <summary>
        /// Only objects of the exact same runtime type compare equal, so a derived instance never
        /// equals a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            PropCatBase pcb = obj as PropCatBase;

            // Each string comparison counts two nulls as equal and otherwise compares ordinally
            // and case-sensitively.
            bool equalsLinkData = Description != null && Description.Equals(pcb.Description) || Description == null && pcb.Description == null;
            bool equalsDest = Destination.Equals(pcb.Destination);
            // Because the getter never returns null, this reduces to comparing the two flags.
            bool equalsFromUser = IsFromUser.HasValue && IsFromUser.Equals(pcb.IsFromUser) || (IsFromUser == null && pcb.IsFromUser == null);
            bool equalsVisible = IsVisible.Equals(pcb.IsVisible);
            bool equalsKey = Key != null && Key.Equals(pcb.Key) || Key == null && pcb.Key == null;
            bool equalsLanguageTexts = LanguageTexts != null && LanguageTexts.Equals(pcb.LanguageTexts) || LanguageTexts == null && pcb.LanguageTexts == null;
            bool equalsName = Name != null && Name.Equals(pcb.Name) || Name == null && pcb.Name == null;
            bool equalsShortName = Name_Short != null && Name_Short.Equals(pcb.Name_Short) || Name_Short == null && pcb.Name_Short == null;
            // Nullable Equals counts two nulls as equal, so text indexes set to 0 on both sides
            // match.
            bool equalsTextIndex = TextIndex.Equals(pcb.TextIndex);

            return equalsLinkData && equalsDest
                && equalsFromUser && equalsVisible
                && equalsKey && equalsLanguageTexts
                && equalsName && equalsShortName
                && equalsTextIndex;
        }

        public override int GetHashCode()
        {
            // Adds the hashes of the nine values Equals compares, with null members contributing
            // 0, onto 13 * 79 = 1027.
            int hash = 13;
            int prime = 79;

            int tmp = Description == null ? 0 : Description.GetHashCode();
            tmp += Destination.GetHashCode();
            tmp += IsFromUser.HasValue ? IsFromUser.GetHashCode() : 0;
            tmp += IsVisible.GetHashCode();
            tmp += Key == null ? 0 : Key.GetHashCode();
            tmp += LanguageTexts == null ? 0 : LanguageTexts.GetHashCode();
            tmp += Name == null ? 0 : Name.GetHashCode();
            tmp += Name_Short == null ? 0 : Name_Short.GetHashCode();
            tmp += TextIndex.HasValue ? TextIndex.GetHashCode() : 0;

            return hash * prime + tmp;
        }
    }
}
