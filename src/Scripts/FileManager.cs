/*
 * Handles files under the app's persistent data folder and its Caches subfolder, and provides a
 * byte-level LZSS codec and AES-CBC decryption. The cache helpers build full paths with
 * getMountPathCaches. Create and save report failure as false instead of throwing. The async save
 * state is a plain flag that callers move between states.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

//====================================================================================
// ファイル管理 (Application.persistentDataPath 以下の保存領域とキャッシュ領域, 圧縮, 復号)
//====================================================================================
public class FileManager
{
	// 非同期セーブの状態
	public enum ASYNC_STATE
	{
		WAIT,			// 処理なし
		START_ORDER,	// 開始命令
		EXEC,			// 処理中
		FINISH,			// 終了
	}

	static ASYNC_STATE m_asyncState = ASYNC_STATE.WAIT;

	// LZSS の窓の大きさと一致の長さ
	const int LZSS_WINDOW = 4096;
	const int LZSS_MIN = 3;
	const int LZSS_MAX = 18;

	//----------------------------------------------------------------
	// パス
	//----------------------------------------------------------------
	// 保存領域のフルパス
	public static string getMountPathPersistent( string path )
	{
		return Application.persistentDataPath + "/" + path;
	}

	// キャッシュ領域のフルパス
	public static string getMountPathCaches( string path )
	{
		// "a/b.bin" becomes persistentDataPath + "/Caches/a/b.bin".
		return getMountPathPersistent( "Caches/" + path );
	}

	//----------------------------------------------------------------
	// キャッシュ領域
	//----------------------------------------------------------------
	// フォルダがあるか
	public static bool checkDirectryCaches( string dir )
	{
		return Directory.Exists( getMountPathCaches( dir ) );
	}

	// フォルダを作る (失敗は false)
	public static bool createDirectryCaches( string dir )
	{
		try {
			Directory.CreateDirectory( getMountPathCaches( dir ) );
		} catch ( Exception ) {
			return false;
		}
		return true;
	}

	// フォルダにあるファイルのフルパス一覧
	public static string[] getFileListDirectryCaches( string dir )
	{
		// This helper does not catch, so a missing folder throws DirectoryNotFoundException.
		return Directory.GetFiles( getMountPathCaches( dir ) );
	}

	// ファイルに保存する (失敗は false)
	public static bool saveByteDataCaches( string path, byte[] data )
	{
		try {
			File.WriteAllBytes( getMountPathCaches( path ), data );
		} catch ( Exception ) {
			return false;
		}
		return true;
	}

	// ファイルを消す
	public static void deleteFileCaches( string path )
	{
		deleteFile( getMountPathCaches( path ) );
	}

	// ファイルを消す (フルパス)
	public static void deleteFile( string path )
	{
		// Missing files are skipped.
		if( File.Exists( path ) ) File.Delete( path );
	}

	//----------------------------------------------------------------
	// 非同期セーブ
	//----------------------------------------------------------------
	public static ASYNC_STATE getAsyncState()
	{
		return m_asyncState;
	}

	/// <summary>
	/// changeAcyncStateExec sets EXEC, saveAsyncByteDataExec sets FINISH and resetSaveAsyncByteData
	/// returns to WAIT; nothing here sets START_ORDER.
	/// </summary>
	public static void changeAcyncStateExec()
	{
		m_asyncState = ASYNC_STATE.EXEC;
	}

	public static void resetSaveAsyncByteData()
	{
		m_asyncState = ASYNC_STATE.WAIT;
	}

	// 予約されたセーブを行う (予約する処理はないのでそのまま終了)
	public static void saveAsyncByteDataExec()
	{
		m_asyncState = ASYNC_STATE.FINISH;
	}

	//----------------------------------------------------------------
	// LZSS
	// 8件ごとにフラグ1バイト (下位ビットから, 1=そのままの1バイト, 0=一致2バイト)
	// 一致: [距離-1 の下位8ビット] [距離-1 の上位4ビット<<4 | 長さ-3] (距離1～4096, 長さ3～18)
	//----------------------------------------------------------------
	public static byte[] compressByteLZSS( byte[] src )
	{
		List<byte> dst = new List<byte>();
		int flagPos = 0;
		int bit = 8;
		// bit starts at 8, so the first pass opens a flag byte. The loop's bit++ counts items, and
		// every eighth item reserves a new zero flag byte at flagPos.
		for( int pos = 0; pos < src.Length; bit++ )
		{
			if( bit == 8 )
			{
				flagPos = dst.Count;
				dst.Add( 0 );
				bit = 0;
			}
			// 窓の中で一番長い一致を探す
			int bestLen = 0;
			int bestDist = 0;
			// Every distance from 1 up to 4096, or up to the number of bytes already read, is
			// tried. A match may run into the bytes it copies (distance shorter than length), and
			// strict > keeps the shortest distance on ties.
			for( int d = 1; d <= LZSS_WINDOW && d <= pos; d++ )
			{
				int len = 0;
				while( len < LZSS_MAX && pos + len < src.Length && src[pos + len] == src[pos + len - d] ) len++;
				if( len > bestLen )
				{
					bestLen = len;
					bestDist = d;
				}
			}
			if( bestLen >= LZSS_MIN )
			{
				dst.Add( (byte)( bestDist - 1 ) );
				// Distance 300 with length 5 gives 299 = 0x12B, stored as bytes 0x2B and 0x10 | 2
				// = 0x12.
				dst.Add( (byte)( ( bestDist - 1 ) >> 4 & 0xF0 | ( bestLen - LZSS_MIN ) ) );
				pos += bestLen;
			}
			else
			{
				// A literal sets its flag bit, while a match leaves it 0.
				dst[flagPos] |= (byte)( 1 << bit );
				dst.Add( src[pos++] );
			}
		}
		// Empty input gives empty output.
		return dst.ToArray();
	}

	public static byte[] decompressByteLZSS( byte[] src )
	{
		return LZSS_Decode( src );
	}

	public static byte[] LZSS_Decode( byte[] src )
	{
		List<byte> dst = new List<byte>();
		int pos = 0;
		while( pos < src.Length )
		{
			int flags = src[pos++];
			// Stops mid-group when the input ends, so unused flag bits after the last item are
			// ignored.
			for( int bit = 0; bit < 8 && pos < src.Length; bit++ )
			{
				if( ( flags >> bit & 1 ) != 0 )
				{
					dst.Add( src[pos++] );
					continue;
				}
				// Reverses the packing: 0x2B and 0x12 give 0x2B | 0x100 = 299, plus 1 is 300, and
				// the length is 2 + 3 = 5.
				int dist = ( src[pos] | ( src[pos + 1] & 0xF0 ) << 4 ) + 1;
				int len = ( src[pos + 1] & 0x0F ) + LZSS_MIN;
				pos += 2;
				// Reading from dst as it grows lets a copy overlap its own output, so distance 1
				// with length 3 repeats the last byte three times.
				for( int i = 0; i < len; i++ ) dst.Add( dst[dst.Count - dist] );
			}
		}
		return dst.ToArray();
	}

	//----------------------------------------------------------------
	// 復号 (AES-256-CBC, PKCS7, 鍵は Cording.sKy, IV は Cording.sIV の先頭16バイト)
	//----------------------------------------------------------------
	public static byte[] AesDecrypt( byte[] src )
	{
		Aes aes = Aes.Create();
		// The key is the UTF-8 bytes of Cording.sKy, so its byte length sets the AES key size. The
		// IV is the UTF-8 bytes of the first 16 characters of Cording.sIV. DecryptCbc applies
		// PKCS7 by default and throws on bad padding.
		aes.Key = Encoding.UTF8.GetBytes( Cording.sKy );
		return aes.DecryptCbc( src, Encoding.UTF8.GetBytes( Cording.sIV.Substring( 0, 16 ) ) );
	}
}
