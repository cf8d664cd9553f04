/*
 * Encrypts and decrypts strings with AES-128 in CBC mode with PKCS7 padding, using the fixed key
 * and IV constants. EncryptString turns text into code page 932 bytes and then Base64 ciphertext,
 * and DecryptString reverses that path, so each reads only the other's output. Both return an
 * empty string for null or empty input and null when any step throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GCWSSet
{
	class CryptoUtilities
	{
		#region キー

		/// <summary>
		/// Both strings are converted to UTF-8 bytes before use, and the IV must come to 16 bytes
		/// for the 128-bit block. Changing either one breaks decryption of values encrypted
		/// earlier.
		/// </summary>
		private const string Key = @"PLACEHOLDER_KEY!";
		private const string IV = @"PLACEHOLDER_IV!!";

		#endregion

		#region str proparties

		public static string EncryptString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return "";
			}

			try
			{
				byte[] encrypted = System.Text.Encoding.GetEncoding(932).GetBytes(str);

				using (MemoryStream memstream = new MemoryStream())
				using (AesCryptoServiceProvider provider = new AesCryptoServiceProvider())
				{
					provider.KeySize = 128;
					provider.BlockSize = 128;

					provider.Mode = CipherMode.CBC;
					provider.Padding = PaddingMode.PKCS7;

					using (CryptoStream stream = new CryptoStream(
						memstream,
						provider.CreateEncryptor(Encoding.UTF8.GetBytes(Key), Encoding.UTF8.GetBytes(IV)), CryptoStreamMode.Write))
					{
						stream.Write(encrypted, 0, encrypted.Length);
						// This writes the final padded block, so it has to run before memstream is
						// read.
						stream.FlushFinalBlock();
						encrypted = memstream.ToArray();
					}
				}

				return Convert.ToBase64String(encrypted);
			}
			catch
			{
				return null;
			}
		}

		public static string DecryptString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return "";
			}

			try
			{
				byte[] encrypted = Convert.FromBase64String(str);

				using (MemoryStream memstream = new MemoryStream())
				using (AesCryptoServiceProvider provider = new AesCryptoServiceProvider())
				{
					provider.KeySize = 128;
					provider.BlockSize = 128;

					provider.Mode = CipherMode.CBC;
					provider.Padding = PaddingMode.PKCS7;

					using (CryptoStream stream = new CryptoStream(
						memstream,
						provider.CreateDecryptor(Encoding.UTF8.GetBytes(Key), Encoding.UTF8.GetBytes(IV)),
						CryptoStreamMode.Write))
					{
						stream.Write(encrypted, 0, encrypted.Length);
						stream.FlushFinalBlock();
						encrypted = memstream.ToArray();
					}
				}

				// The bytes must be decoded with code page 932 to match EncryptString.
				return Encoding.GetEncoding(932).GetString(encrypted);
			}
			catch
			{
				return null;
			}
		}
		#endregion
	}
}
