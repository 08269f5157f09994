/*
 * Converts between plain text and decimal numeric character references ("&#NNN;"). String2NCR
 * keeps ASCII and code 167 as they are and writes every other UTF-16 code unit as its decimal
 * code. NCR2String turns decimal references back into characters. Both map the platform newline
 * sequence to and from "&#10;".
 */
using System;
using System.Text;
using System.Web;
using System.Globalization;

namespace LORDELIX.Texts.Encoding
{
    public class CNCRConverter
    {
        public static string String2NCR(string sNormalString)
        {
            string sReturn = "";
            try
            {
                byte[] bytes, baTemp;
                string sTemp = "";
                bytes = System.Text.Encoding.Unicode.GetBytes(sNormalString);
                // Round-tripping through Unicode bytes gives back the same text, and the loop then
                // handles one UTF-16 code unit at a time.
                string sBytes = System.Text.Encoding.Unicode.GetString(bytes);
                for (int i = 0; i < sBytes.Length; i++)
                {
                    baTemp = System.Text.Encoding.Unicode.GetBytes(sBytes.Substring(i, 1));
                    if (Convert.ToInt32(Convert.ToChar(sBytes.Substring(i, 1))) < 128 || Convert.ToInt32(Convert.ToChar(sBytes.Substring(i, 1))) == 167) // hide common character
                    {
                        sReturn = sReturn + sBytes.Substring(i, 1);
                    }
                    else
                    {
                        for (int j = 0; j < baTemp.Length; j++)
                        {
                            // Unicode encoding is little-endian, so prepending each byte's hex
                            // rebuilds the code. Example: 'é' gives bytes E9 00, sTemp becomes
                            // "E9" and then "00E9", and the output is "&#233;".
                            sTemp = baTemp[j].ToString("X2") + sTemp;
                        }
                        sReturn = sReturn + "&#" + int.Parse(sTemp, System.Globalization.NumberStyles.HexNumber) + ";";
                        sTemp = "";
                    }
                }
                // CR and LF are below 128 and kept by the loop. Only the full Environment.NewLine
                // sequence becomes "&#10;", so a lone LF stays as is.
                sReturn = sReturn.Replace(System.Environment.NewLine, "&#10;");
            }
            catch
            {
                // Any failure, including null input making GetBytes throw, returns the input
                // unchanged.
                sReturn = sNormalString;
            }

            return sReturn;
        }

        public static string NCR2String(string sNCRString)
        {
            string sChars = "";
            if (sNCRString == null || sNCRString.Length == 0)
            {
                return sChars;
            }

            // Text without any reference is returned unchanged, which also skips the newline
            // mapping that could only match "&#10;" anyway.
            if (sNCRString.IndexOf("&#") == -1)
            {
                return sNCRString;
            }

            string sChar = null;
            int iPos = -1, iUnicode = 0;

            // Done before parsing so that "&#10;" yields Environment.NewLine rather than a single
            // LF.
            string sRest = sNCRString.Replace("&#10;", System.Environment.NewLine);

            iPos = sRest.IndexOf("&#");

            // When the text starts with "&#", there is no leading plain text to copy.
            if (iPos > 0)
            {
                sChars = sChars + sRest.Substring(0, iPos);
            }

            while(iPos != -1)
            {
                sRest = sRest.Substring(iPos + 2);
                iPos = sRest.IndexOf(";");

                // Without a closing ';' the loop ends, and the remaining text is appended with its
                // "&#" dropped.
                if (iPos != -1)
                {
                    sChar = sRest.Substring(0, iPos);
                    sRest = sRest.Substring(iPos + 1);

                    // Only decimal codes parse. A failed parse leaves iUnicode at 0, so a hex form
                    // such as "&#x41;" falls through to the last branch and becomes "x41", losing
                    // its "&#" and ";".
                    if (Int32.TryParse(sChar, out iUnicode) && iUnicode >= 0 && iUnicode <= 0xFFFF)
                    {
                        sChars = sChars + Convert.ToChar(iUnicode);
                    }
                    else if (iUnicode > 0xFFFF && iUnicode <= 0x10FFFF)
                    {
                        // Codes above 0xFFFF become a surrogate pair.
                        sChars = sChars + Char.ConvertFromUtf32(iUnicode);
                    }
                    else
                    {
                        sChars = sChars + sChar;
                    }

                    // Copies the plain text between this reference and the next one.
                    iPos = sRest.IndexOf("&#");
                    if (iPos != -1)
                    {
                        sChars = sChars + sRest.Substring(0, iPos);
                    }
                }
            }

            sChars = sChars + sRest;
            return sChars;
        }

    }
}
