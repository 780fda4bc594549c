using System;
using System.Security.Cryptography;
using System.Text;

public static class PasswordCodec
{
    public static string Encode(string password)
    {
        using Aes aes = CreateAes();
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(password), TextByteTables.SecondTextBytes.AsSpan(0, 16)));
    }

    public static string Decode(string encoded)
    {
        using Aes aes = CreateAes();
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(encoded), TextByteTables.SecondTextBytes.AsSpan(0, 16)));
    }

    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.Key = TextByteTables.FirstTextBytes;
        return aes;
    }
}
