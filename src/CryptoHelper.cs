using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encoding of the server requests: Base64 of the UTF-8 text, and an MD5 checksum.
/// </summary>
public static class CryptoHelper
{
	public static string EncodeString(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	public static string DecodeString(string text)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}

	//Lowercase hex MD5 of the UTF-8 text
	public static string ComputeMD5(string text)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		string hex = string.Empty;
		for (int i = 0; i < hash.Length; i++)
			hex += hash[i].ToString("x2");
		return hex;
	}
}
