/*
 * Text box that accepts only digits and backspace typed from the keyboard and swallows every other
 * key press. Only key presses are filtered, so text that is pasted or set in code is not checked.
 * IntValue and DecimalValue parse the current text again on every read.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace LORDELIX.Opus.DeliveryTimeSettings.tabControls
{
    [Description("TextBox only accepts digits and space\n(white space is not allowed as default)")]
    [DefaultEvent("TextChanged")]
    public class NumericTextBox : TextBox
    {
        bool allowSpace = false;
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            NumberFormatInfo numberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
            string groupSeparator = numberFormatInfo.NumberGroupSeparator;
            string negativeSign = numberFormatInfo.NegativeSign;          

            string keyInput = e.KeyChar.ToString();

            // Char.IsDigit accepts any Unicode decimal digit, not just 0 to 9.
            if (Char.IsDigit(e.KeyChar))
            {
                // Digits are OK
            }
            else if (e.KeyChar == '\b')
            {
                // Backspace key is OK
            }
            else
            {
                // Swallow this invalid key
                e.Handled = true;
            }
        }


        public int IntValue{
            // An empty box throws FormatException, and more than ten digits can overflow int.
            get { return int.Parse(Text); }
        }

        public decimal DecimalValue
        {
            // Decimal.Parse uses the current culture's number format.
            get { return Decimal.Parse(Text); }
        }


        public bool AllowSpace
        {
            get { return allowSpace; }
            set { allowSpace = value; }
        }


        
    }
}
