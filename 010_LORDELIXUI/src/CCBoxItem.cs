/*
 * Pairs a display name with a separate string value, so a list control that shows items by
 * ToString displays the name while code reads Value.
 */
namespace LORDELIX.UI
{
    public class CCBoxItem
    {
        string val = null;
        string name = null;
        public string Value { get { return this.val; } set { this.val = value; } }
        public string Name { get { return this.name; } set { this.name = value; } }

        public CCBoxItem()
        {

        }

        public CCBoxItem(string name, string val)
        {
            this.name = name;
            this.val = val;
        }

        /// <summary>
        /// Returns the name alone; Value never appears in the display text.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }
}
