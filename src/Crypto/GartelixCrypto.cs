using System;
using System.IO;
using System.Security.Cryptography;

namespace Gartelix.Crypto
{
	static class GartelixCrypto
	{
		/// <summary>
		/// Empty strings and empty arrays are rejected with ArgumentNullException, as null is. The
		/// output does not include the IV, so the caller must keep the same Key and IV to decrypt.
		/// </summary>
		public static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
		{
			// Check arguments. 
			if (plainText == null || plainText.Length <= 0)
				throw new ArgumentNullException("plainText");
			if (Key == null || Key.Length <= 0)
				throw new ArgumentNullException("Key");
			if (IV == null || IV.Length <= 0)
				throw new ArgumentNullException("IV");
			byte[] encrypted;
			// Create an AesManaged object 
			// with the specified key and IV. 
			using (AesManaged aesAlg = new AesManaged())
			{
				// The AES block is 128 bits whatever the key's length; it is set first, as setting
				// it may drop an IV already given
				aesAlg.BlockSize = 128;
				aesAlg.Key = Key;
				aesAlg.IV = IV;
				// Create an encryptor to perform the stream transform.
				ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

				// Create the streams used for encryption. 
				using(MemoryStream msEncrypt = new MemoryStream())
				{
					using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					{
						using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
						{
							//Write all data to the stream.
							swEncrypt.Write(plainText);
						}
						// The array is taken only after the writer is disposed. Disposing it
						// closes the CryptoStream, which writes the final padded block. ToArray
						// still works on a closed MemoryStream.
						encrypted = msEncrypt.ToArray();
					}
				}
			}
			// Return the encrypted bytes from the memory stream.
			return encrypted;
		}

		/// <summary>
		/// Needs the exact Key and IV used to encrypt. A mismatch shows up as a
		/// CryptographicException or as wrong text.
		/// </summary>
		public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
		{
			// Check arguments. 
			if (cipherText == null || cipherText.Length <= 0)
				throw new ArgumentNullException("cipherText");
			if (Key == null || Key.Length <= 0)
				throw new ArgumentNullException("Key");
			if (IV == null || IV.Length <= 0)
				throw new ArgumentNullException("IV");

			// Declare the string used to hold the decrypted text.
			string plaintext = null;
			using (AesManaged aesAlg = new AesManaged())
			{
				// The AES block is 128 bits whatever the key's length; it is set first, as setting
				// it may drop an IV already given
				aesAlg.BlockSize = 128;
				aesAlg.Key = Key;
				aesAlg.IV = IV;
				// Create a decrytor to perform the stream transform.
				ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

				// Create the streams used for decryption. 
				using(MemoryStream msDecrypt = new MemoryStream(cipherText))
				{
					using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					{
						// Decodes as UTF-8 by default, matching the StreamWriter default used for
						// encryption.
						using (StreamReader srDecrypt = new StreamReader(csDecrypt))
						{
							// Read the decrypted bytes from the decrypting stream
							// and place them in a string.
							plaintext = srDecrypt.ReadToEnd();
						}
					}
				}
			}
			return plaintext;
		}
	}
}
