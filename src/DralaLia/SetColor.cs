/*
 * Maps short measurement names to fixed display colours, ignoring case. NameHasColor reports
 * whether a name is in its own list of recognised names. Both methods fall back to a default
 * rather than throwing.
 */
using System.Drawing;

namespace DralaLia
{
    public static class SetColor
    {
        /// <summary>
        /// For example, "ph" and "Ph" both become "PH" and give Fuchsia. Unknown names give Black,
        /// and a null name throws inside the try and also gives Black.
        /// </summary>
        public static Color GetColor4Name(string name)
        {
            try
            {
                if (name.ToUpper().Equals("PH")) return Color.Fuchsia;
                else if (name.ToUpper().Equals("CL")) return Color.DarkGreen;
                else if (name.ToUpper().Equals("TU")) return Color.DarkBlue;
                else if (name.ToUpper().Equals("TOC")) return Color.Orange;
                else if (name.ToUpper().Equals("CO")) return Color.Purple;
                else if (name.ToUpper().Equals("UV")) return Color.Brown;
                else if (name.ToUpper().Equals("FL")) return Color.Silver;
                else if (name.ToUpper().Equals("PR")) return Color.Black;
                else if (name.ToUpper().Equals("TEMP")) return Color.Olive;
                else if (name.ToUpper().Equals("REDOX")) return Color.Red;
                else return Color.Black;
            }
            catch
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// The two lists differ: "TEMP" and "REDOX" return false here although GetColor4Name
        /// colours them, and "PRI" returns true but maps to Black there. A null name returns false.
        /// </summary>
        public static bool NameHasColor(string name)
        {
            try
            {
                if (name.ToUpper().Equals("PH")) return true;
                else if (name.ToUpper().Equals("CL")) return true;
                else if (name.ToUpper().Equals("TU")) return true;
                else if (name.ToUpper().Equals("TOC")) return true;
                else if (name.ToUpper().Equals("CO")) return true;
                else if (name.ToUpper().Equals("UV")) return true;
                else if (name.ToUpper().Equals("FL")) return true;
                else if (name.ToUpper().Equals("PRI")) return true;
                else if (name.ToUpper().Equals("PR")) return true;
                else return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
