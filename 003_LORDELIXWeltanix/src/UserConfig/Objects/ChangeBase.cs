using System;

namespace LORDELIX.Weltanix.UserConfig.Objects
{
    /// <summary>
    /// Base of the user-configuration entries: the guid and the change state that CUserConfig.Write
    /// turns into INSERT, UPDATE or DELETE.
    /// </summary>
    [Serializable]
    public class ChangeBase
    {
        /// <summary>
        /// Saved is an extra bit: Write checks IsDeleted, IsNew and IsChanged after SetStateSaved.
        /// </summary>
        [Flags]
        public enum ChangeStates
        {
            None = 0,
            UnChanged = 0,
            DoNothing = 0,
            New = 1,
            IsNew = 1,
            Changed = 2,
            Change = 2,
            Deleted = 4,
            Saved = 8
        }

        public string _guid;
        public ChangeStates _state;

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public bool IsNew { get { return (_state & ChangeStates.New) != 0; } }
        public bool IsChanged { get { return (_state & ChangeStates.Changed) != 0; } }
        public bool IsDeleted { get { return (_state & ChangeStates.Deleted) != 0; } }
        public bool IsSaved { get { return (_state & ChangeStates.Saved) != 0; } }

        public void SetStateNew()
        {
            _state = ChangeStates.New;
        }

        /// <summary>
        /// An entry not yet written stays new, so Write still inserts it.
        /// </summary>
        public void SetStateChanged()
        {
            _state = (_state & ChangeStates.New) | ChangeStates.Changed;
        }

        public void SetStateDeleted()
        {
            _state = (_state & ~ChangeStates.Saved) | ChangeStates.Deleted;
        }

        public void SetStateSaved()
        {
            _state |= ChangeStates.Saved;
        }
    }
}
