/*
 * Reads a file into bytes and decodes them into a bilinear, repeating texture; a failed read gives
 * null bytes and therefore a null texture.
 */
using UnityEngine;
using System;
using System.IO;

public class ResourceManager {

	public static Texture2D getTextureData (byte[] data, bool mipmapF = true, bool makeNoLongerReadble = true)
	{
		Texture2D tex = null;
		
		if (data != null) {
			// LoadImage replaces the 0x0 size with the image's own dimensions.
			tex = new Texture2D (0, 0);
			tex.LoadImage (data);
			tex.filterMode = FilterMode.Bilinear;
			tex.anisoLevel = 0;
			tex.wrapMode = TextureWrapMode.Repeat;
			// With makeNoLongerReadble true, the CPU copy is freed, so pixels can't be read back.
			tex.Apply (mipmapF, makeNoLongerReadble);
		}
		return tex;
	}

	public static byte[] getLocalByteData (string path)
	{
		int fsize = 0;
		byte[] bytes = null;

		try {
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			// ファイルサイズ取得
			fsize = (int)fs.Length;
			// ファイルからbyte配列に読み込み
			bytes = br.ReadBytes(fsize);		
			br.Close();
			
			return bytes;
		} catch (Exception e) {
			DebugLog.Log("Exception : " + e);
			// Any failure, such as a missing file, is logged and returned as null.
			return null;
		}
	}

	public static Texture2D getLocalTextureData (string path, bool mipmapF = true, bool makeNoLongerReadble = true)
	{
		Texture2D tex = null;
		tex = getTextureData (getLocalByteData (path), mipmapF, makeNoLongerReadble);

		return tex;
	}
}
