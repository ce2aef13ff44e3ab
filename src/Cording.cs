/*
 * Encrypts and decrypts strings and byte arrays with Rijndael in CBC mode, using a 256-bit key, a
 * 256-bit block and zero padding. The key and IV come from two class constants. The string pair
 * moves between UTF-8 text and Base64 ciphertext, while the byte pair works on raw bytes. Each
 * method builds its own RijndaelManaged with the same settings and shares no state beyond the
 * constants, so any order of calls is fine.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

//---------------------------------------------------------------------
// Base64/Rijndael256 module.
//---------------------------------------------------------------------
public class Cording
{
		/// <summary>
		/// Both constants are turned into bytes with UTF-8, and each must give exactly 32 bytes:
		/// the key has to match the 256-bit KeySize and the IV has to match the 256-bit block.
		/// </summary>
		public const string sKy = "REPLACE_WITH_32_CHAR_KEY_VALUE__"; 
		public const string sIV = "REPLACE_WITH_32_CHAR_IV_VALUE___";
	
		//-----------------------------------------------------
		// エンコード
		//-----------------------------------------------------
		public static string	encryptRJ256( string param )
		{
				string					oVal 		= param;
				RijndaelManaged 		rijndael 	= new RijndaelManaged();

				// Zero padding fills the last block with zero bytes up to 32 bytes, so a 5-byte
				// UTF-8 string encrypts to 32 bytes of ciphertext, which Base64 turns into 44
				// characters.
				rijndael.Padding		= PaddingMode.Zeros;
				rijndael.Mode			= CipherMode.CBC;
				rijndael.KeySize		= 256;
				// A 256-bit block is Rijndael's wider variant rather than the 128-bit AES block,
				// so whatever reads this data must use Rijndael with the same block size.
				rijndael.BlockSize		= 256;

				byte[]					encrypted,	toEncrypt;
				byte[]					key 		= System.Text.Encoding.UTF8.GetBytes(sKy);
				byte[]					IV 			= System.Text.Encoding.UTF8.GetBytes(sIV);

				ICryptoTransform 		encryptor 	= rijndael.CreateEncryptor(key, IV);

				MemoryStream 			msEncrypt 	= new MemoryStream();
				CryptoStream 			csEncrypt 	= new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

				toEncrypt = Encoding.UTF8.GetBytes( oVal );

				csEncrypt.Write( toEncrypt, 0, toEncrypt.Length );
				// FlushFinalBlock pads and encrypts the last partial block; reading msEncrypt
				// before this call would leave that block out.
				csEncrypt.FlushFinalBlock();

				encrypted = msEncrypt.ToArray();
		
				return ( Convert.ToBase64String(encrypted) );
		}


		//-----------------------------------------------------
		// デコード
		//-----------------------------------------------------
		public static string	decryptRJ256( string param )
		{
				string					oVal 		= param;
				RijndaelManaged 		rijndael 	= new RijndaelManaged();
	
				rijndael.Padding		= PaddingMode.Zeros;
				rijndael.Mode			= CipherMode.CBC;
				rijndael.KeySize		= 256;
				rijndael.BlockSize		= 256;

				byte[]					key 		= System.Text.Encoding.UTF8.GetBytes(sKy);
				byte[]					IV 			= System.Text.Encoding.UTF8.GetBytes(sIV);
	  
				ICryptoTransform 		decryptor 	= rijndael.CreateDecryptor(key, IV);
				// Ciphertext length is always a multiple of 32 and zero padding adds no length
				// marker, so a buffer the size of the ciphertext holds all of the plaintext.
				byte[]					encrypted	= Convert.FromBase64String(oVal);
				byte[]					decrypted	= new byte[encrypted.Length];

				MemoryStream 			msEncrypt 	= new MemoryStream(encrypted);
				CryptoStream 			csEncrypt 	= new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Read);
	  
				// With throwOnEndOfStream false, ReadAtLeast keeps reading until the buffer is
				// full or the stream ends, then returns the byte count instead of failing on a
				// short read.
				int						total		= csEncrypt.ReadAtLeast( decrypted, decrypted.Length, false );

				// Trimming '\0' strips the zero padding, but it also drops any NUL characters that
				// the original string ended with.
				return ( Encoding.UTF8.GetString(decrypted, 0, total).TrimEnd('\0') );
		}


		//-----------------------------------------------------
		// エンコード
		//-----------------------------------------------------
		public static byte[]	encryptRJ256( byte[] param )
		{
				byte[]					encCode 	= param;
				RijndaelManaged 		rijndael	= new RijndaelManaged();

				rijndael.Padding					= PaddingMode.Zeros;
				rijndael.Mode						= CipherMode.CBC;
				rijndael.KeySize					= 256;
				rijndael.BlockSize					= 256;

				byte[]					key			= System.Text.Encoding.UTF8.GetBytes(sKy);
				byte[]					IV			= System.Text.Encoding.UTF8.GetBytes(sIV);

				ICryptoTransform 		encryptor	= rijndael.CreateEncryptor(key, IV);
				MemoryStream 			msEncrypt	= new MemoryStream();
				CryptoStream 			csEncrypt	= new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
				byte[]					toEncrypt	= null;
				byte[]					encrypted	= null;

				toEncrypt	= encCode;
				
				csEncrypt.Write( toEncrypt, 0, toEncrypt.Length );
				csEncrypt.FlushFinalBlock();

				encrypted	= msEncrypt.ToArray();

				return ( encrypted );
		}


		//-----------------------------------------------------
		// デコード
		//-----------------------------------------------------
		public static byte[]	decryptRJ256( byte[] param )
		{
				byte[]					encCode 	= param;
				RijndaelManaged 		rijndael	= new RijndaelManaged();
	
				rijndael.Padding					= PaddingMode.Zeros;
				rijndael.Mode						= CipherMode.CBC;
				rijndael.KeySize					= 256;
				rijndael.BlockSize					= 256;

				byte[]					key 		= System.Text.Encoding.UTF8.GetBytes(sKy);
				byte[]					IV 			= System.Text.Encoding.UTF8.GetBytes(sIV);
	  
				ICryptoTransform 		decryptor 	= rijndael.CreateDecryptor(key, IV);
				byte[]					encrypted	= encCode;
				byte[]					decrypted	= new byte[encrypted.Length];
	
				MemoryStream 			msEncrypt 	= new MemoryStream(encrypted);
				CryptoStream 			csEncrypt 	= new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Read);
	  
				csEncrypt.ReadAtLeast( decrypted, decrypted.Length, false );
	
				// The returned array still holds the zero padding, so its length equals the
				// ciphertext length, for example 32 bytes for a 5-byte input. Trailing zeros are
				// left to the caller, and the count from ReadAtLeast is not used.
				return ( decrypted );
		}
}
