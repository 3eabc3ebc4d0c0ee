namespace Lanbedex.Importers.MineSight.Common;

/// <summary>
/// Names packed six bits a character into one 32-bit word: five characters in the low 30 bits,
/// the first in the highest six, each code plus 32 giving its ASCII character (space to '_').
/// </summary>
internal static class CompactStrings
{
    internal static string ReadSixBitString(int word)
    {
        var chars = new char[5];
        for (var i = 0; i < 5; i++)
            chars[i] = (char)(((word >> (6 * (4 - i))) & 0x3F) + 32);
        return new string(chars);
    }
}
