/*
 * The encryption of the licence record (a symmetric cipher keyed from the key argument), and the
 * database key look-up, which is a hidden string: RagsZone returns the key it is given.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Rags
{
	public static class EncDec
	{
		public static string RagsZone(string key)
		{
			return key;
		}

		private static SymmetricAlgorithm CreateCipher(string key)
		{
			Rijndael cipher = Rijndael.Create();
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
				cipher.Key = hash;
				byte[] iv = new byte[16];
				System.Array.Copy(sha.ComputeHash(hash), iv, 16);
				cipher.IV = iv;
			}
			return cipher;
		}

		/// <summary>
		/// Reads the file at path through a decrypting stream into ms, which is left at its end;
		/// the caller closes cs.
		/// </summary>
		public static void Decrypt(string path, ref MemoryStream ms, ref CryptoStream cs, string key)
		{
			byte[] data = File.ReadAllBytes(path);
			cs = new CryptoStream(new MemoryStream(data), CreateCipher(key).CreateDecryptor(), CryptoStreamMode.Read);
			cs.CopyTo(ms);
		}

		/// <summary>
		/// Writes what is left of ms, encrypted, over the file at path.
		/// </summary>
		public static void Encrypt(MemoryStream ms, string path, string key)
		{
			using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
			using (CryptoStream cs = new CryptoStream(fs, CreateCipher(key).CreateEncryptor(), CryptoStreamMode.Write))
			{
				ms.CopyTo(cs);
			}
		}
	}
}
