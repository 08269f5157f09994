/*
 * Keeps a list of extra buttons and funnels their events into two list-level events: an add, a
 * remove or a member's property change raises OnChange, and a member's click raises OnButtonClick
 * with that button.
 */
using System.Collections.Generic;
using LORDELIX.UI.DHDevExpress.GridFilter;


namespace LORDELIX.UI.DHDevExpress.GridFilter
{
    /// <summary>
    /// Liste von Extrabuttons.
    /// </summary>
    public class ExtraButtonList : List<ExtraButton>
    {
        internal delegate void Delegate_OnChange();
        /// <summary>
        /// Tritt auf, wenn an der Liste etwas geändert wurde.
        /// </summary>
        internal event Delegate_OnChange OnChange;

        public delegate void Delegate_OnButtonClick( ExtraButton sender );
        /// <summary>
        /// Tritt auf, wenn der Benutzer einen Button anklickt.
        /// </summary>
        public event Delegate_OnButtonClick OnButtonClick;


        /// <summary>
        /// Hides List.Add with new, so adding through a List&lt;ExtraButton&gt; or interface
        /// reference skips these event subscriptions.
        /// </summary>
        public new void Add( ExtraButton button )
        {
            base.Add( button );
            button.OnChange += new ExtraButton.Delegate_OnChange( button_OnChange );
            button.OnClick += new ExtraButton.Delegate_OnClick( button_OnClick );
            if( OnChange != null )
                OnChange();
        }

        private void button_OnClick( ExtraButton sender )
        {
            if( OnButtonClick != null )
                OnButtonClick( sender );
        }

        public new void Remove( ExtraButton button )
        {
            base.Remove( button );
            if( OnChange != null )
                OnChange();
        }
        /// <summary>
        /// Relays a member's property change as a list change without the sender, so listeners must
        /// re-read the whole list.
        /// </summary>
        private void button_OnChange( ExtraButton sender )
        {
            if( OnChange != null )
                OnChange();
        }
    }
}
