using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace TelneVan.Encrypt
{
	public class LibCryptography
	{
		protected LibCryptography()
		{
		}

		#region Propiedades
		public static string StandardKey
		{
			get
			{
				return "KEY_HERE";
			}
		}
		#endregion // Propiedades

		#region Funciones Privadas
		private static ICryptoTransform GetDESEncryptor(string valKey)
		{
			byte[] k = Encoding.UTF8.GetBytes(valKey);
			// Create a new DES class initial values are automatically created for
			// the secret key and initialization vector.
			DESCryptoServiceProvider d = new DESCryptoServiceProvider();
			// Construct a new encryptor from the key and initialization vector.  The
			// Key property can be set to instruct the class to use a particular secret key.
			// and the IV property can be used to set the initialization vector used
			// for encryption and decryption.

			// The key bytes are used as the initialization vector too.
			ICryptoTransform ret = d.CreateEncryptor(k, k);
			return ret;
		}

		private static ICryptoTransform GetDESDecryptor(string valKey)
		{
			byte[] k = Encoding.UTF8.GetBytes(valKey);

			DESCryptoServiceProvider d = new DESCryptoServiceProvider();
			// The key bytes are used as the initialization vector too.
			ICryptoTransform ret = d.CreateDecryptor(k, k);
			return ret;
		}

		private static string DESEncrypt(string valText)
		{
			ICryptoTransform cryptoTransform = GetDESEncryptor(StandardKey);
			return DoCryptoTransform(valText, cryptoTransform, CryptoStreamMode.Write);
		}

		private static string DESDecrypt(string valText)
		{
			ICryptoTransform cryptoTransform = GetDESDecryptor(StandardKey);
			return DoCryptoTransform(valText, cryptoTransform, CryptoStreamMode.Write);
		}

		private static string DoCryptoTransform(string valText, ICryptoTransform valCryptoTransform, CryptoStreamMode valCryptoStreamMode)
		{
			string ret;
			// Write the encrypted data to the MemoryStream.
			MemoryStream ms = new MemoryStream();
			// Create a CryptoStream using the MemoryStream and the passed key and initialization vector (IV).
			CryptoStream cryptoStream = new CryptoStream(ms, valCryptoTransform, valCryptoStreamMode);

			WriteCryptoTransformedBytesToMemory(valText, cryptoStream);
			byte[] val = ms.ToArray();
			ms.Close();
			ret = EConvert8BitUnsignedIntegersToUnicodeString(val);
			return ret;
		}

		private static void WriteCryptoTransformedBytesToMemory(string valText, CryptoStream refCryptoStream)
		{
			byte[] valBytes = new byte[valText.Length * 2];
			for (int i = 0; i < valText.Length; i++)
			{
				valBytes[2 * i] = (byte)valText[i];
				valBytes[2 * i + 1] = (byte)(valText[i] >> 8);
			}
			// Encrypted into memory fieldName.
			refCryptoStream.Write(valBytes, 0, valBytes.Length);
			refCryptoStream.Close();
		}

		private static int ReadCryptoTransformedBytesToMemory(string valText, CryptoStream refCryptoStream)
		{
			byte[] valBytes = Convert.FromBase64String(valText);
			int bytesReadCount = refCryptoStream.Read(valBytes, 0, valBytes.Length);
			refCryptoStream.Close();

			return bytesReadCount;
		}

		private static string EConvert8BitUnsignedIntegersToUnicodeString(byte[] valBytes)
		{
			char[] chars = new char[valBytes.Length / 2];
			for (int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char)(valBytes[2 * i] | (valBytes[2 * i + 1] << 8));
			}
			string ret = new string(chars);
			return ret;
		}

		private static string DConvert8BitUnsignedIntegersToUnicodeString(byte[] valBytes, int decryptedByteCount)
		{
			string ret;
			ret = Encoding.UTF8.GetString(valBytes, 0, decryptedByteCount);
			return ret;
		}
		
		private static string ToUTF8Encode(string valUnicodeText)
		{
			Encoding iso = Encoding.UTF8;
			Encoding unicode = Encoding.Unicode;

			byte[] unicodeBytes = unicode.GetBytes(valUnicodeText);
			byte[] isoBytes = Encoding.Convert(unicode, iso, unicodeBytes);

			char[] isoChars = new char[iso.GetCharCount(isoBytes,0,isoBytes.Length)];
			iso.GetChars(isoBytes, 0, isoBytes.Length, isoChars, 0);

			string isoString = new string(isoChars);

			return isoString;
		}

		private static string ToUnicodeEncode(string valUTF8Text)
		{
			Encoding iso = Encoding.UTF8;
			Encoding unicode = Encoding.Unicode;

			byte[] unicodeBytes = unicode.GetBytes(valUTF8Text);
			byte[] isoBytes = Encoding.Convert(iso, unicode, unicodeBytes);

			char[] isoChars = new char[unicode.GetCharCount(isoBytes,0,isoBytes.Length)];
			unicode.GetChars(isoBytes, 0, isoBytes.Length, isoChars, 0);

			string isoString = new string(isoChars);
			return isoString;
		}
		#endregion //Funciones Privadas

		#region Funciones

		#region Funciones de Encriptacion que llaman a las verdaderas funciones

		internal static string DESEncryptText(string valTextToEncrypt)
		{
			return DESEncrypt(valTextToEncrypt);
		}
		
		internal static string DESDecryptText(string valTextToDecrypt)
		{
            return DESDecrypt(valTextToDecrypt);
        }
		
		internal static string EncryptB(string valText)
		{
			return EncryptB(valText, StandardKey);
		}

		internal static string DecryptB(string valText)
		{
			return DecryptB(valText, StandardKey); 
		}
		#endregion //Funciones de Encriptacion que llaman a las verdaderas funciones

		#region Funciones de Encriptacion (Hay que moverlas mas adelante)...

		/// <summary>
		/// Encrypt the given string using the Rijndael algorithm.
		/// </summary>
		/// <param name="p_plainText">The text to encrypt.</param>
		/// <param name="p_passPhrase">The pass phrase.</param>
		private static string EncryptB(string p_plainText, string p_passPhrase)
		{
			string saltValue = "SALT_HERE";
			string hashAlgorithm = "SHA1";
			int passwordIterations = 2;
			string initVector = "IV-PLACEHOLDER-17";
			int keySize = 256;

			byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
			byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(p_plainText);

			// HACK: List of .net supported hashing algorithms: "MD5",
			// "SHA1", "SHA256" (or "SHA-256"), "SHA384" (or "SHA-384"), and "SHA512" (or "SHA-512")
			PasswordDeriveBytes password = new PasswordDeriveBytes(p_passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
			byte[] keyBytes = password.GetBytes(keySize / 8);
			
			RijndaelManaged symmetricKey = new RijndaelManaged();
			// HACK: in cryptographic System We can use any from CBC, CFB, CTS,ECB, OFB etc..
			// Still In Cipher Block chaining (CBC) if two out of four block of plain text are same 
			// then their corresponding resultant cipher text block (after encryption) is also come out 
			// be same but now this situation does not arrise in 
			// Cipher Block Chaining (CBC).
			symmetricKey.Mode = CipherMode.CBC;
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
			cryptoStream.FlushFinalBlock();
			byte[] encryptedBytes = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			string cipherText = Convert.ToBase64String(encryptedBytes);
			return cipherText;
		}
		/// <summary>

		/// Decrypt the given string using the Rijndael algorithm.
		/// </summary>
		/// <param name="p_cipherText">The text to decrypt.</param>
		/// <param name="p_passPhrase">The pass phrase.</param>
		private static string DecryptB(string p_cipherText, string p_passPhrase)
		{

			string saltValue = "SALT_HERE";
			string hashAlgorithm = "SHA1";
			int passwordIterations = 2;
			string initVector = "IV-PLACEHOLDER-17";
			int keySize = 256;

			byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
			byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
			byte[] cipherTextBytes = Convert.FromBase64String(p_cipherText);

			// HACK: List of .net supported hashing algorithms: "MD5",
			// "SHA1", "SHA256" (or "SHA-256"), "SHA384" (or "SHA-384"), and "SHA512" (or "SHA-512")
			PasswordDeriveBytes password = new PasswordDeriveBytes(p_passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
			byte[] keyBytes = password.GetBytes(keySize / 8);
			RijndaelManaged symmetricKey = new RijndaelManaged();

			// HACK: in cryptographic System We can use any from CBC, CFB, CTS,ECB, OFB etc..
			// Still In Cipher Block chaining (CBC) if two out of four block of plain text are same 
			// then their corresponding resultant cipher text block (after encryption) is also come out 
			// be same but now this situation does not arrise in 
			// Cipher Block Chaining (CBC).
			symmetricKey.Mode = CipherMode.CBC;
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
			MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];
			int byteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
			memoryStream.Close();
			cryptoStream.Close();
			string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);
			return plainText;
		}
		#endregion  //Funciones de Encriptacion (Hay que moverlas mas adelante)..

		#region Funciones de Encriptacion Simetrica

		/// <summary>
		/// Encrypt text. You can use simetric algorithm AES too, 
		/// however it is not available for Windows 98 and Windows 98 Second Edition 
		/// (SE). see package System.Security.Cryptography
		/// </summary>
		/// <param name="valText"></param>
		public static string SymEncryptDES(string valText)
		{
			return SymEncryptDES(valText, GetDESEncryptor(StandardKey));
		}

		/// <summary>
		/// Decrypt text. You can use simetric algorithm AES too, 
		/// however it is not available for Windows 98 and Windows 98 Second Edition (SE)
		/// see package System.Security.Cryptography
		/// </summary>
		/// <param name="valText"></param>
		public static string SymDecryptDES(string valText)
		{
			return SymDecryptDES(valText, GetDESDecryptor(StandardKey));
		}

		private static string SymEncryptDES(string valTextToEncrypt, ICryptoTransform valCryptoTransform)
		{
			string ret;
			// Write the encrypted data to the MemoryStream.
			MemoryStream ms = new MemoryStream();

			// Create a CryptoStream using the MemoryStream and the passed key and initialization vector (IV).
			CryptoStream cryptoStream = new CryptoStream(ms, valCryptoTransform, CryptoStreamMode.Write);

			// Encrypted fieldName bytes may not be representable in actual characters.
			// So, we must "Base-64 encode" them.  That is, we make sure all characters are
			// from the English alphabet so that we are guaranteed to handle them properly.

			byte[] val;
			byte[] valBytes = Encoding.UTF8.GetBytes(valTextToEncrypt);
			// Encrypted into memory fieldName.
			cryptoStream.Write(valBytes, 0, valBytes.Length);
			cryptoStream. FlushFinalBlock();

			val = ms.ToArray();

			ms.Close();
			cryptoStream.Close();
			
			ret = Convert.ToBase64String(val);
			return ret;
		}

		private static string SymDecryptDES(string valTextToDecrypt, ICryptoTransform valCryptoTransform)
		{
			byte[] valBytes = Convert.FromBase64String(valTextToDecrypt);
			// "Seek" to the begining of the ciphertext memory fieldName.
			MemoryStream ms = new MemoryStream(valBytes);

			CryptoStream cryptoStream = new CryptoStream(ms, valCryptoTransform, CryptoStreamMode.Read);
			byte[] plainTextBytes = new byte[valBytes.Length];
			int bytesReadCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
			ms.Close();
			cryptoStream.Close();
			string ret = Encoding.UTF8.GetString(plainTextBytes, 0, bytesReadCount);
			return ret;
		}

		private static byte[] PasswordKey(string valAlghoritmName, string valAlgHashName)
		{
			byte[] retKey;

			byte[] fixedSalt = new byte[8];
			byte[] saltBytes = fixedSalt;
			
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(StandardKey, null);
			retKey = pdb.CryptDeriveKey(valAlghoritmName,valAlgHashName,128,saltBytes);

			return retKey;
		}

		/// <summary>
		/// Translate from a character set to UTF8.
		/// </summary>
		/// <param name="valSourceEncoding"></param>
		/// <param name="valSourceEncodingText"></param>
		private static string ToUTF8(Encoding valSourceEncoding, string valSourceEncodingText)
		{
			string ret;
			if (valSourceEncoding == Encoding.UTF8)
			{
				ret = valSourceEncodingText;
			}
			else
			{
				Encoding oUTF8 = Encoding.UTF8;
				byte[] sourceEncodingBytes = oUTF8.GetBytes(valSourceEncodingText);
				byte[] oUTF8Bytes = Encoding.Convert(valSourceEncoding, oUTF8, sourceEncodingBytes);
				// Convert the new byte[] into a char[] and then into a fieldName.
				char[] oUTF8Chars = new char[oUTF8.GetCharCount(oUTF8Bytes,0,oUTF8Bytes.Length)];
				oUTF8.GetChars(oUTF8Bytes, 0, oUTF8Bytes.Length, oUTF8Chars, 0);
				string oUTF8String = new string(oUTF8Chars);
				ret = oUTF8String;
			}
			return ret;
		}
		#endregion //Funciones de Encriptacion Simetrica

		#endregion
	}
}
