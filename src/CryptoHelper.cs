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
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
	}

	/// <summary>
	/// Returns null when the text is not Base64.
	/// </summary>
	public static string DecodeString(string text)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text ?? string.Empty));
		}
		catch (FormatException)
		{
			return null;
		}
	}

	//Lowercase hex MD5 of the UTF-8 text
	public static string ComputeMD5(string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
	}
}
