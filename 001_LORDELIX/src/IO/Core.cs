/*
 * Concatenates values in order, so MakeString("a", 1) gives "a1"; calling it with no values
 * returns null, not an empty string.
 */
using System.Linq;
using System.Web;
using LORDELIX.IO.Native;
using System.Text;

namespace LORDELIX.IO
{
    public class Core
    {

        public static string MakeString(params object[] parts)
        {
            if (parts.Length == 0)
                return null;
            else
            {
                StringBuilder name = new StringBuilder();

                foreach (var part in parts)
                    name.Append(part);

                return name.ToString();
            }
        }

    }
}
