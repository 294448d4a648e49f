using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class IntExt
    {
        /// <summary>
        /// Gives spreadsheet column letters for 1-based numbers: 1 is "A", 26 is "Z", 27 is "AA";
        /// zero or below gives the empty string.
        /// </summary>
        public static string IntToChar(this int index)
        {
            if (index <= 0)
            {
                return string.Empty;
            }

            var s = string.Empty;
            var list = new List<int>();
            while (index / 26 != 0 || index % 26 != 0)
            {
                // Collects base-26 digits, least significant first.
                list.Add(index % 26);
                index /= 26;
            }

            // A zero (or, after a borrow, negative) digit is borrowed from the next place and gains
            // 26, so 0 becomes Z; for example 52 is digits [0,2], which become [26,1] and read "AZ".
            for (var i = 0; i < list.Count - 1; i++)
            {
                if (list[i] > 0) continue;
                list[i + 1] -= 1;
                list[i] += 26;
            }

            // A borrow can leave the highest digit at zero; it is dropped, so 26 gives "Z" and not
            // "@Z".
            if (list[list.Count - 1] == 0)
            {
                list.Remove(list[list.Count - 1]);
            }

            for (var i = list.Count - 1; i >= 0; i--)
            {
                var c = (char)(list[i] + 'A' - 1);
                s += c;
            }

            return s;
        }

        public static bool InRange(this int intValue, int iMin, int iMax)
        {
            // Both bounds are inclusive.
            return (iMax >= intValue) && (iMin <= intValue);
        }
    }
}
