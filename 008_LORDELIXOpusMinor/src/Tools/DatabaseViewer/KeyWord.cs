using System;
using System.Drawing;

namespace LORDELIX.Opus.Minor.Tools.DatabaseViewer
{
    /// <summary>
    /// Serializable class to save the formatting of a keyword / formatted string.
    /// </summary>
    [Serializable]
    public class KeyWord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyWord"/> class.
        /// </summary>
        public KeyWord()
        {
            // The parameterless constructor is required by XmlSerializer. Its defaults remain for
            // any attribute missing from the XML.
            this.Color = Color.Black;
            this.FontStyle = FontStyle.Regular;
            this.Text = null;
        }
        /// <summary>
        /// Constructor used to initialize all parameters at once.
        /// </summary>
        /// <param name="text">text to find</param>
        /// <param name="color">color to use to highlight the text</param>
        /// <param name="style">font style to use to highlight the text (Bold, Italic, Strikeout, Underline or Regular)</param>
        public KeyWord(string text, Color color, FontStyle style)
        {
            this.Text = text;
            this.Color = color;
            this.FontStyle = style;
        }
        /// <summary>
        /// Text to find
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("text")]
        public string Text { get; set; }

        /// <summary>
        /// Color of the text to be found
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Color Color { get; set; }
        /// <summary>
        /// XmlSerializer cannot write a Color, so the color round-trips through its name. For
        /// example, Color.Red is saved as "Red" and read back with Color.FromName.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("color")]
        public string ColorName
        {
            get
            {
                return this.Color.Name;
            }
            set
            {
                // An unknown name does not throw here; it leaves Color holding that name with no
                // ARGB value. A color made from ARGB values is saved under its hex name, for
                // example "ff123456", and that name is not read back as the same color.
                try
                {
                    this.Color = Color.FromName(value);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Style of the text to be found
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("style")]
        public FontStyle FontStyle { get; set; }
    }
}
