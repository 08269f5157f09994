/*
 * Holds named stylings; StylingList looks them up by name ignoring case and adds a new one only
 * when no such name exists.
 */
using System;
using System.Collections.Generic;

namespace LORDELIX.Weltanix.Objects.PricePreview
{
    /* Styling */
    public class Styling
    {
        public Styling()
        {
        }

        public Styling(string bez)
        {
            Name = bez;
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
    }

    public class StylingList : List<Styling>
    {
        public bool Contains(string styleName)
        {
            foreach (Styling style in this)
                if (String.Compare(styleName, style.Name, true) == 0)
                    return true;

            return false;
        }

        public Styling Get(string styleName)
        {
            foreach (Styling style in this)
                if (String.Compare(styleName, style.Name, true) == 0)
                    return style;

            return null;
        }

        /// <summary>
        /// Returns the existing style when the name matches ignoring case, so Add("Oak") after
        /// Add("oak") gives back the first object and the list keeps one entry; otherwise base.Add
        /// appends the new object.
        /// </summary>
        public Styling Add(string styleName)
        {
            Styling style = Get(styleName);
            if (style == null)
            {
                style = new Styling(styleName);
                base.Add(style);
            }

            return style; 
                
        }
    }
}
