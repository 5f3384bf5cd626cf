using System;
using System.Text;

public static class StringExtensions
{
    /// <summary>
    /// The string's UTF-8 bytes in Base64 (used to make prefs keys).
    /// </summary>
    public static string EncryptToBase64(this string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }
}
