/*
 * Holds two static byte arrays, each the 32-byte UTF-8 encoding of a fixed digit string.
 */
using System.Text;

public static class TextByteTables
{
    public static readonly byte[] FirstTextBytes = Encoding.UTF8.GetBytes("12345678901234567890123456789012");
    public static readonly byte[] SecondTextBytes = Encoding.UTF8.GetBytes("12345678901234567890123456789012");
}
