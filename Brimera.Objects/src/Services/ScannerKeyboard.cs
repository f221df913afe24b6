/*
 * Maps PC keyboard scan codes to the characters of a US QWERTY layout. Read uses that map in place
 * of the received character only when the keyboard setting is Qwerty and the scan code is one it
 * knows.
 */
namespace Brimera.Objects.Services;

public static class ScannerKeyboard
{
    /// <summary>
    /// Each key row indexes into a 10- or 12-character string, so unshifted scan code 17 gives
    /// index 1, 'w', and shifted gives 'W'. Codes outside the ranges, other than 43 and 57, return
    /// null.
    /// </summary>
    public static char? UsChar(int scanCode, bool shift)
    {
        string charSet;
        int charIndex;

        if (scanCode is >= 2 and <= 13)       { charSet = shift ? "!@#$%^&*()_+"     : "1234567890-="; charIndex = scanCode - 2; }
        else if (scanCode is >= 16 and <= 27) { charSet = shift ? "QWERTYUIOP{}"     : "qwertyuiop[]"; charIndex = scanCode - 16; }
        else if (scanCode is >= 30 and <= 41) { charSet = shift ? "ASDFGHJKL:\"~"    : "asdfghjkl;'`"; charIndex = scanCode - 30; }
        else if (scanCode == 43)              { return shift ? '|' : '\\'; }
        else if (scanCode is >= 44 and <= 53) { charSet = shift ? "ZXCVBNM<>?"       : "zxcvbnm,./";   charIndex = scanCode - 44; }
        else if (scanCode == 57)              { return ' '; }
        else                                  { return null; }

        return charSet[charIndex];
    }

    public static char? Read(char? received, int scanCode, bool shift, EScannerKeyboard keyboard)
    {
        if (keyboard != EScannerKeyboard.Qwerty)
            return received;

        char? mapped = UsChar(scanCode, shift);

        // Unmapped scan codes fall back to the character that was received.
        return mapped.HasValue ? mapped : received;
    }
}
