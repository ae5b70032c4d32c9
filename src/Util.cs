using System.Text;

namespace TheInfiniteBlack.Library
{
    /// <summary>
    /// Shared text helpers.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Roman numerals indexed by value; index 0 is empty so a zero level adds nothing to a name.
        /// </summary>
        public static readonly string[] NUMERALS = new string[]
        {
            "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX",
            "X", "XI", "XII", "XIII", "XIV", "XV", "XVI", "XVII", "XVIII", "XIX",
            "XX", "XXI", "XXII", "XXIII", "XXIV", "XXV", "XXVI", "XXVII", "XXVIII", "XXIX",
            "XXX", "XXXI", "XXXII", "XXXIII", "XXXIV", "XXXV", "XXXVI", "XXXVII", "XXXVIII", "XXXIX",
            "XL", "XLI", "XLII", "XLIII", "XLIV", "XLV", "XLVI", "XLVII", "XLVIII", "XLIX",
            "L"
        };

        public static readonly Encoding ASCII = Encoding.ASCII;

        /// <summary>
        /// Keeps only the allowed characters: ASCII letters, the digits 0-9 and plain spaces. A null
        /// input gives an empty string.
        /// </summary>
        public static string Regex(string input, bool letters, bool digits, bool spaces)
        {
            if (input == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(input.Length);
            foreach (char c in input)
            {
                if ((letters && ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')))
                    || (digits && c >= '0' && c <= '9')
                    || (spaces && c == ' '))
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
