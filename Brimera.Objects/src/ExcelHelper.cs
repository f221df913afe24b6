/*
 * Turns a 1-based column number into a spreadsheet column name using a fixed chain of comparisons
 * that covers columns 1 to 52, which is A through AZ. No name is computed: each supported index
 * has its own branch, and every other input drops through to one shared fallback value.
 */
namespace Brimera.Objects
{
    public static class ExcelHelper
    {
        /// <summary>
        /// The index is 1-based. Indexes 1–26 give A–Z, and 27–52 give AA–AZ, where the second
        /// letter is letter number (index − 26) of the alphabet. For example, 30 − 26 = 4, the
        /// fourth letter is D, and the result is "AD". Supporting more than 52 columns needs more
        /// branches, because no arithmetic builds the name.
        /// </summary>
        public static string ColumnIndexToExcelColumn(int columnIndex)
        {
            if (columnIndex == 1)
            {
                // This is the first supported index; there is no branch for 0 or for negative
                // numbers.
                return "A";
            }
            else if (columnIndex == 2)
            {
                return "B";
            }
            else if (columnIndex == 3)
            {
                return "C";
            }
            else if (columnIndex == 4)
            {
                return "D";
            }
            else if (columnIndex == 5)
            {
                return "E";
            }
            else if (columnIndex == 6)
            {
                return "F";
            }
            else if (columnIndex == 7)
            {
                return "G";
            }
            else if (columnIndex == 8)
            {
                return "H";
            }
            else if (columnIndex == 9)
            {
                return "I";
            }
            else if (columnIndex == 10)
            {
                return "J";
            }
            else if (columnIndex == 11)
            {
                return "K";
            }
            else if (columnIndex == 12)
            {
                return "L";
            }
            else if (columnIndex == 13)
            {
                return "M";
            }
            else if (columnIndex == 14)
            {
                return "N";
            }
            else if (columnIndex == 15)
            {
                return "O";
            }
            else if (columnIndex == 16)
            {
                return "P";
            }
            else if (columnIndex == 17)
            {
                return "Q";
            }
            else if (columnIndex == 18)
            {
                return "R";
            }
            else if (columnIndex == 19)
            {
                return "S";
            }
            else if (columnIndex == 20)
            {
                return "T";
            }
            else if (columnIndex == 21)
            {
                return "U";
            }
            else if (columnIndex == 22)
            {
                return "V";
            }
            else if (columnIndex == 23)
            {
                return "W";
            }
            else if (columnIndex == 24)
            {
                return "X";
            }
            else if (columnIndex == 25)
            {
                return "Y";
            }
            else if (columnIndex == 26)
            {
                // 26 is the last single-letter name; every name from 27 on starts with A.
                return "Z";
            }
            else if (columnIndex == 27)
            {
                // 27 − 26 = 1 gives the first letter, so the two-letter run starts at "AA".
                return "AA";
            }
            else if (columnIndex == 28)
            {
                return "AB";
            }
            else if (columnIndex == 29)
            {
                return "AC";
            }
            else if (columnIndex == 30)
            {
                return "AD";
            }
            else if (columnIndex == 31)
            {
                return "AE";
            }
            else if (columnIndex == 32)
            {
                return "AF";
            }
            else if (columnIndex == 33)
            {
                return "AG";
            }
            else if (columnIndex == 34)
            {
                return "AH";
            }
            else if (columnIndex == 35)
            {
                return "AI";
            }
            else if (columnIndex == 36)
            {
                return "AJ";
            }
            else if (columnIndex == 37)
            {
                return "AK";
            }
            else if (columnIndex == 38)
            {
                return "AL";
            }
            else if (columnIndex == 39)
            {
                return "AM";
            }
            else if (columnIndex == 40)
            {
                // Checking the pattern: 40 − 26 = 14, the fourteenth letter is N, so the result is
                // "AN".
                return "AN";
            }
            else if (columnIndex == 41)
            {
                return "AO";
            }
            else if (columnIndex == 42)
            {
                return "AP";
            }
            else if (columnIndex == 43)
            {
                return "AQ";
            }
            else if (columnIndex == 44)
            {
                return "AR";
            }
            else if (columnIndex == 45)
            {
                return "AS";
            }
            else if (columnIndex == 46)
            {
                return "AT";
            }
            else if (columnIndex == 47)
            {
                return "AU";
            }
            else if (columnIndex == 48)
            {
                return "AV";
            }
            else if (columnIndex == 49)
            {
                return "AW";
            }
            else if (columnIndex == 50)
            {
                return "AX";
            }
            else if (columnIndex == 51)
            {
                return "AY";
            }
            else if (columnIndex == 52)
            {
                // 52 − 26 = 26 gives Z, so "AZ" is the highest name that any matching branch
                // returns.
                return "AZ";
            }
            // Every unmatched index returns "ZZ", whether it is 0, negative or above 52. Such
            // inputs all share this one name and cannot be told apart by the result.
            return "ZZ";
        }
    }

}
