/*
 * Turns the type word of a column definition into a column type and detects the long-name marker
 * in that same word.
 */
namespace Lanbedex.Importers.Datamine.Common.Columns
{
    internal static class ColumnTypeExtensions
    {
        internal static ColumnType ToColumnType(this string s)
        {
            // Only the first four characters count, case-insensitively, so "A" or "n   " match and
            // anything else is Unknown.
            string trimmedString = s.Substring(0, Math.Min(4, s.Length)).Trim().ToLower();
            return trimmedString switch
            {
                "a" => ColumnType.Alpha,
                "n" => ColumnType.Numeric,
                _ => ColumnType.Unknown,
            };
        }

        /// <summary>
        /// True when everything after the fourth character is exactly "LONG", as in "A   LONG".
        /// </summary>
        internal static bool IsLongName(this string s) => s.Length > 4 && s.Substring(4) == "LONG";
    }
}
