/*
 * Static helpers that wrap text in Base64 for outgoing request bodies and turn Base64 replies back
 * into JSON-style text, using UTF-8 in both directions.
 */
using System;
using System.Text;
using UnityEngine;

public class Base64Tool
{
    public static byte[] Encoding(string encoding)
    {
        byte[] byteArray = UTF8Encoding.UTF8.GetBytes(encoding);
        return UTF8Encoding.UTF8.GetBytes(Convert.ToBase64String(byteArray));
    }

    public static string Decoding(string decoding)
    {
        byte[] byteArray = Convert.FromBase64String(decoding);
        // Turns Python-style quoting into JSON quoting: {u'a': 1} becomes {'a': 1}, then {"a": 1};
        // every apostrophe in the text becomes a double quote, not only the quoting ones.
        string result = UTF8Encoding.UTF8.GetString(byteArray).Replace("u'", "'").Replace("'", "\"");

        return result;
    }

    public static string EncodingToUTF8(string encoding)
    {
        byte[] byteArray = Encoding(encoding);
        string result = string.Empty;
        if (byteArray != null)
        {
            result = UTF8Encoding.UTF8.GetString(byteArray);
        }

        return result;
    }

    public static string ReplaceError(string decoding)
    {
        // Unwraps an object that was sent as a quoted string: "{\"a\":1}" becomes {"a":1}; every
        // backslash in the text is dropped.
        return decoding.Replace("\"{", "{").Replace("}\"", "}").Replace("\\", string.Empty);
    }
}
