// Replacement for the RijndaelManaged of Unity's Mono, which also takes a 256-bit block (the .NET one
// only takes 128): CBC with zero padding over BouncyCastle's Rijndael engine, with the members Cording uses.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

public class RijndaelManaged
{
	/// <summary>
	/// Padding, Mode and KeySize are only stored here: the transforms always use CBC with zero
	/// padding and take the key length from the key array, unlike the framework class, which
	/// honours each setting.
	/// </summary>
	public PaddingMode Padding = PaddingMode.Zeros;
	public CipherMode Mode = CipherMode.CBC;
	public int KeySize = 256;
	public int BlockSize = 256;

	public ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) { return new Transform(true, key, iv, BlockSize / 8); }
	public ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) { return new Transform(false, key, iv, BlockSize / 8); }

	class Transform : ICryptoTransform
	{
		readonly bool m_encrypt;
		readonly RijndaelEngine m_engine;
		readonly byte[] m_chain;
		readonly int m_size;

		public Transform(bool encrypt, byte[] key, byte[] iv, int size)
		{
			m_encrypt = encrypt;
			m_size = size;
			m_engine = new RijndaelEngine(size * 8);
			m_engine.Init(encrypt, new KeyParameter(key));
			m_chain = (byte[])iv.Clone();
		}

		public int InputBlockSize => m_size;
		public int OutputBlockSize => m_size;
		public bool CanTransformMultipleBlocks => true;
		public bool CanReuseTransform => false;

		// 暗号化: 前のブロックと XOR してから / 復号: 復号してから前のブロックと XOR
		public int TransformBlock(byte[] input, int offset, int count, byte[] output, int outOffset)
		{
			byte[] block = new byte[m_size];
			for (int b = 0; b < count; b += m_size)
			{
				Array.Copy(input, offset + b, block, 0, m_size);
				if (m_encrypt)
				{
					for (int i = 0; i < m_size; i++) block[i] ^= m_chain[i];
					m_engine.ProcessBlock(block, 0, output, outOffset + b);
					Array.Copy(output, outOffset + b, m_chain, 0, m_size);
				}
				else
				{
					m_engine.ProcessBlock(block, 0, output, outOffset + b);
					for (int i = 0; i < m_size; i++) output[outOffset + b + i] ^= m_chain[i];
					Array.Copy(block, m_chain, m_size);
				}
			}
			return count;
		}

		// 端数はゼロで埋めて一ブロックにする
		public byte[] TransformFinalBlock(byte[] input, int offset, int count)
		{
			int len = (count + m_size - 1) / m_size * m_size;
			byte[] padded = new byte[len];
			Array.Copy(input, offset, padded, 0, count);
			byte[] output = new byte[len];
			TransformBlock(padded, 0, len, output, 0);
			return output;
		}

		public void Dispose() { }
	}
}
