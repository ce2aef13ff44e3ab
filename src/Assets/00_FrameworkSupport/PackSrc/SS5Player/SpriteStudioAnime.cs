/*
 * Parses a SpriteStudio-style binary animation into one header of source files, texture
 * rectangles, sprites, cells, frames, sequences and user data, then serves those tables through
 * index getters. load(string) fetches the bytes as a Unity TextAsset from Resources and passes
 * them to load(byte[]). That method reads a block of counts, then a block of section offsets, then
 * each section from its own offset. Cells and sequences carry variable-length lists stored
 * elsewhere, so their fixed records are read first and the lists in a second pass. load must run
 * before any getter, since every getter reads m_header.
 */
using System;
using UnityEngine;

using System.IO;

/// <summary>
/// Spirit studioのアニメエミュレータ
/// </summary>
public class SpriteStudioAnime
{
	/// <summary>
	/// ファイル名から、Spirit studioのアニメデータを読み込む
	/// </summary>
	/// <param name="filename">File.</param>
	public void		load( string filename )
	{
		// Resources.Load takes a path without extension, so it is stripped first, e.g.
		// "anim/walk.ssa" becomes "anim/walk".
		TextAsset asset = Resources.Load( Path.ChangeExtension( filename , null) ) as TextAsset;
		if( asset == null )
		{
			Debug.Log(" not file : " + filename );
			// A missing asset is logged and still yields a usable header through the
			// empty-animation branch of load(byte[]), so later getters and playback keep working.
			load( (byte[])null );
			return;
		}
		
		load( asset.bytes );
	}
	
	/// <summary>
	/// バイナリー扱いのデータから、アニメを開く
	/// </summary>
	/// <param name="data">Data.</param>
	public void		load( byte[] data )
	{
			if( data == null )
			{
				// 絵のないアニメ: どのシーケンスも何も描かない１フレーム
				m_header = new SsaAnimHeader();
				// One frame, one cell and 256 sequences, each with a one-entry frame list; new
				// uint[1] starts at 0, so every sequence points at frame 0.
				m_header.m_numFrame = 1;
				m_header.m_numCell = 1;
				m_header.m_numSeq = 256;
				m_header.m_frameInfo = new SsaFrameInfo[ 1 ];
				m_header.m_cellInfo = new SsaCellInfo[ 1 ];
				m_header.m_seqInfo = new SsaSeqInfo[ 256 ];
				for( int i = 0 ; i < m_header.m_seqInfo.Length ; i++ )
				{
					m_header.m_seqInfo[ i ].m_numFrame = 1;
					m_header.m_seqInfo[ i ].m_frameIdxList = new uint[ 1 ];
				}
				return;
			}

			int pos = 0;
			byte[] load_data = data;

		// ヘッダー情報の取得
			m_header = new SsaAnimHeader();
		
			// The first 28 bytes are seven uint32 counts, in the same order as the arrays
			// allocated below.
			m_header.m_numFile = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numRect = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numSprt = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numCell = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numFrame = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numSeq = BitConverter.ToUInt32(load_data , pos);
			pos += 4;
			m_header.m_numUser = BitConverter.ToUInt32(load_data, pos);
			pos += 4;

			// Every table is sized from its count before any record is read, so a count of 0
			// leaves an empty array and skips its loop.
			m_header.m_srcFileInfo = new SsaSrcFileInfo[ m_header.m_numFile ];
			m_header.m_rectInfo = new SsaRectInfo[ m_header.m_numRect ];
			m_header.m_sprtInfo = new SsaSpriteInfo[ m_header.m_numSprt ];
			m_header.m_cellInfo = new SsaCellInfo[ m_header.m_numCell ];
			m_header.m_frameInfo = new SsaFrameInfo[ m_header.m_numFrame ];
			m_header.m_seqInfo = new SsaSeqInfo[ m_header.m_numSeq ];
			m_header.m_userInfo = new SsaUserData[ m_header.m_numUser ];

			// The next 28 bytes, ending at byte 56, are seven absolute byte offsets, one per
			// section. Each section is read from its own offset, so section order in the file does
			// not matter.
			uint srcFilePos = BitConverter.ToUInt32(load_data, pos);
			pos += 4;
			uint rectInfoPos = BitConverter.ToUInt32 (load_data, pos);
			pos += 4;
			uint sprtInfoPos = BitConverter.ToUInt32 (load_data, pos );
			pos += 4;
			uint cellInfoPos = BitConverter.ToUInt32 (load_data, pos );
			pos += 4;
			uint frameInfoPos = BitConverter.ToUInt32 (load_data, pos );
			pos += 4;
			uint seqInfoPos = BitConverter.ToUInt32 (load_data, pos );
			pos += 4;
			uint userInfoPos = BitConverter.ToUInt32(load_data , pos);
			pos += 4;

		// ファイル情報の取得
			for( uint i = 0 ; i < m_header.m_numFile ; i++ )
			{
				// Each source file record is a fixed 64-byte name field.
				m_header.m_srcFileInfo[ i ].m_filename = new byte[64];

				for( uint j = 0; j < 64 ; ++j)
				{
					// ToChar reads two bytes but only the byte at srcFilePos is kept on a
					// little-endian machine, and the position advances by one.
					m_header.m_srcFileInfo[ i ].m_filename[ j ] = (byte)BitConverter.ToChar(load_data ,(int)srcFilePos);
					srcFilePos += 1;
				}
			}
			
		// テクスチャ切り出し矩形情報の取得
			for( uint rIdx = 0 ; rIdx < m_header.m_numRect ; rIdx++ )
			{
				// Each rectangle record is 12 bytes: a uint32 source file id and four int16 edges.
				// A rect section at offset 100 puts the second record at 112.
				m_header.m_rectInfo[ rIdx ].m_srcId = BitConverter.ToUInt32( load_data , (int)rectInfoPos );
				rectInfoPos += 4;
				m_header.m_rectInfo[ rIdx ].m_left = BitConverter.ToInt16(load_data , (int)rectInfoPos );
				rectInfoPos += 2;
				m_header.m_rectInfo[ rIdx ].m_top = BitConverter.ToInt16(load_data , (int)rectInfoPos );
				rectInfoPos += 2;
				m_header.m_rectInfo[ rIdx ].m_right = BitConverter.ToInt16(load_data , (int)rectInfoPos );
				rectInfoPos += 2;
				m_header.m_rectInfo[ rIdx ].m_bottom = BitConverter.ToInt16(load_data , (int)rectInfoPos );
				rectInfoPos += 2;
			}
			
		// スプライト情報の取得
			byte blendR   = 0;
			byte blendG   = 0;
			byte blendB   = 0;
			byte blendAlm = 0;
			for( uint sIdx = 0 ; sIdx < m_header.m_numSprt ; sIdx++ )
			{
				// Each sprite record is 32 bytes: int32 rect index, two uint16 fields, four int16
				// positions, three floats, then four colour bytes.
				m_header.m_sprtInfo[ sIdx ].m_rectIdx = BitConverter.ToInt32( load_data , (int)sprtInfoPos );
				sprtInfoPos += 4;
				m_header.m_sprtInfo[ sIdx ].m_flag = BitConverter.ToUInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_blend = BitConverter.ToUInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_posX = BitConverter.ToInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_posY = BitConverter.ToInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_orgX = BitConverter.ToInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_orgY = BitConverter.ToInt16( load_data , (int)sprtInfoPos );
				sprtInfoPos += 2;
				m_header.m_sprtInfo[ sIdx ].m_angle = BitConverter.ToSingle( load_data , (int)sprtInfoPos );
				sprtInfoPos += 4;
				m_header.m_sprtInfo[ sIdx ].m_scaleX = BitConverter.ToSingle( load_data , (int)sprtInfoPos );
				sprtInfoPos += 4;
				m_header.m_sprtInfo[ sIdx ].m_scaleY = BitConverter.ToSingle( load_data , (int)sprtInfoPos );
				sprtInfoPos += 4;
				m_header.m_sprtInfo[ sIdx ].m_color = new Color();
				
				// The four colour bytes are each read one byte at a time like the file names.
				blendR = (byte)BitConverter.ToChar( load_data , (int)sprtInfoPos );
				sprtInfoPos += 1;
				
				blendG = (byte)BitConverter.ToChar( load_data , (int)sprtInfoPos );
				sprtInfoPos += 1;
				
				blendB = (byte)BitConverter.ToChar( load_data , (int)sprtInfoPos );
				sprtInfoPos += 1;
				
				blendAlm = (byte)BitConverter.ToChar( load_data , (int)sprtInfoPos );
				sprtInfoPos += 1;
				
				// Bytes 0 to 255 map to 0.0 to 1.0, e.g. 128 gives about 0.502.
				m_header.m_sprtInfo[ sIdx ].m_color.r = blendR / 255.0f;
				m_header.m_sprtInfo[ sIdx ].m_color.g = blendG / 255.0f;
				m_header.m_sprtInfo[ sIdx ].m_color.b = blendB / 255.0f;
				m_header.m_sprtInfo[ sIdx ].m_color.a = blendAlm / 255.0f;
			}

			
		// セル情報の取得
			int[] cellInfoFrameSprtPos = new int[ m_header.m_numCell ];
			// These keep, per cell, the offsets of its sprite index list and parent list for the
			// second pass below.
			int[] cellInfoParentPos    = new int[ m_header.m_numCell ];

			for( uint i = 0 ; i < m_header.m_numCell ; i++ )
			{
				// Each cell record is 12 bytes: sprite count, offset of its sprite index list,
				// offset of its parent list.
				m_header.m_cellInfo[ i ].m_numSprt = BitConverter.ToUInt32( load_data , (int)cellInfoPos );
				cellInfoPos += 4;

				cellInfoFrameSprtPos[ i ] = (int)BitConverter.ToUInt32( load_data , (int)cellInfoPos );
				cellInfoPos += 4;

				cellInfoParentPos[ i ]    = (int)BitConverter.ToUInt32( load_data , (int)cellInfoPos );
				cellInfoPos += 4;
			}

			for( uint i = 0 ; i < m_header.m_numCell ; i++ )
			{
				// Both lists have m_numSprt entries and are read in step, four bytes each,
				// advancing the saved per-cell offsets.
				m_header.m_cellInfo[ i ].m_sprtIdxList = new uint [ m_header.m_cellInfo[ i ].m_numSprt ];
				m_header.m_cellInfo[ i ].m_parentList  = new int  [ m_header.m_cellInfo[ i ].m_numSprt ];

				for( uint j = 0 ; j < m_header.m_cellInfo[ i ].m_numSprt ; j++ )
				{
					m_header.m_cellInfo[ i ].m_sprtIdxList[ j ] = BitConverter.ToUInt32( load_data , cellInfoFrameSprtPos[ i ] );
					cellInfoFrameSprtPos[ i ] += 4;
					
					m_header.m_cellInfo[ i ].m_parentList [ j ] = BitConverter.ToInt32(load_data, cellInfoParentPos[ i ] );
					cellInfoParentPos[ i ] += 4;
				}
			}

			
		// フレーム情報の取得
			for( uint i = 0 ; i < m_header.m_numFrame ; i++ )
			{
				// Each frame record is 60 bytes: uint32 cell index, uint32 duration, twelve matrix
				// floats and one alpha float.
				m_header.m_frameInfo[ i ].m_cellIdx = BitConverter.ToUInt32( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_duration = BitConverter.ToUInt32( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx = new Matrix4x4();
				// Starting from identity leaves the bottom row as 0, 0, 0, 1, since the file only
				// fills the upper three rows.
				m_header.m_frameInfo[ i ].m_mtx = Matrix4x4.identity;
				
				// The twelve floats arrive as three columns of the 3x3 part, each followed by one
				// translation component: m00, m10, m20, m03, then m01, m11, m21, m13, then m02,
				// m12, m22, m23.
				m_header.m_frameInfo[ i ].m_mtx[ 0 , 0 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 1 , 0 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 2 , 0 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 0 , 3 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 0 , 1 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 1 , 1 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 2 , 1 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 1 , 3 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 0 , 2 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 1 , 2 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 2 , 2 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
				
				m_header.m_frameInfo[ i ].m_mtx[ 2 , 3 ] = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;

				m_header.m_frameInfo[ i ].m_alpha = BitConverter.ToSingle( load_data , (int)frameInfoPos );
				frameInfoPos += 4;
			}

		// シーケンス情報の取得
			int[] seqFrameListPos = new int[ m_header.m_numSeq ];
			for( uint i = 0 ; i < m_header.m_numSeq ; i++ )
			{
				// Each sequence record is 16 bytes: uint32 total frames, one byte loop type, one
				// byte jump index, uint16 loop count, uint32 frame count and uint32 offset of the
				// frame index list.
				m_header.m_seqInfo[ i ].m_totalFrame = BitConverter.ToUInt32( load_data , (int)seqInfoPos );
				seqInfoPos += 4;

				// Single bytes are taken straight from the array here, unlike the ToChar reads in
				// the other sections.
				m_header.m_seqInfo[ i ].m_loopType = (char)load_data[ (int)seqInfoPos ];
				seqInfoPos += 1;

				m_header.m_seqInfo[ i ].m_jumpIdx = (char)load_data[ (int)seqInfoPos ];
				seqInfoPos += 1;

				m_header.m_seqInfo[ i ].m_loopCount = BitConverter.ToUInt16( load_data , (int)seqInfoPos );
				seqInfoPos += 2;

				m_header.m_seqInfo[ i ].m_numFrame = BitConverter.ToUInt32( load_data , (int)seqInfoPos );
				seqInfoPos += 4;

				seqFrameListPos[ i ] = (int)BitConverter.ToUInt32( load_data , (int)seqInfoPos );
				seqInfoPos += 4;
			}
			
			for( uint i = 0 ; i < m_header.m_numSeq ; i++ )
			{
				// Second pass: each frame index list is read from the offset saved above, four
				// bytes per entry.
				m_header.m_seqInfo[ i ].m_frameIdxList = new uint [ m_header.m_seqInfo[ i ].m_numFrame ];
				
				for( uint j = 0 ; j < m_header.m_seqInfo[ i ].m_numFrame ; j++ )
				{
					m_header.m_seqInfo[ i ].m_frameIdxList[ j ] = BitConverter.ToUInt32( load_data , seqFrameListPos[ i ] );
					seqFrameListPos[ i ] += 4;
				}
			}

		// ユーザーデータの取得
			for ( uint i = 0 ; i < m_header.m_numUser ; i++ )
			{
				// Each user data record is a uint32 sequence, a uint32 frame and a 64-byte string
				// field, 72 bytes in all.
				m_header.m_userInfo[ i ].m_seq = BitConverter.ToUInt32(load_data , (int)userInfoPos);
				userInfoPos += 4;

				m_header.m_userInfo[ i ].m_frame = BitConverter.ToUInt32(load_data ,(int)userInfoPos);
				userInfoPos += 4;

				m_header.m_userInfo[ i ].m_str = new byte[64];

				for ( uint j = 0 ; j < 64 ; j++ )
				{
					// ToChar reads two bytes, so the loop stops once the position reaches the last
					// byte of the array. Any remaining bytes of the 64-byte field stay 0.
					if (load_data.Length - 1 <= userInfoPos)
						break;
					m_header.m_userInfo[ i ].m_str[ j ] = (byte)BitConverter.ToChar(load_data , (int)userInfoPos);
					userInfoPos += 1;
				}
			}
	}
	
	/// <summary>
	/// ソースファイルの数を取得
	/// </summary>
	/// <returns>The number source file.</returns>
	public uint		getNumSrcFile()
	{
		// The count getters return the values read from the header block, or those set by the
		// empty-animation branch.
		return m_header.m_numFile;
	}
	
	/// <summary>
	/// 矩形数を取得
	/// </summary>
	/// <returns>The number rect.</returns>
	public uint		getNumRect()
	{
		return m_header.m_numRect;
	}
	
	/// <summary>
	/// スプライト数を取得
	/// </summary>
	/// <returns>The number sprite.</returns>
	public uint		getNumSprite()
	{
		return m_header.m_numSprt;
	}
	
	/// <summary>
	/// セル数を取得
	/// </summary>
	/// <returns>The number cell.</returns>
	public uint		getNumCell()
	{
		return m_header.m_numCell;
	}
	
	/// <summary>
	/// フレーム数を取得
	/// </summary>
	/// <returns>The number frame.</returns>
	public uint		getNumFrame()
	{
		return m_header.m_numFrame;
	}
	
	/// <summary>
	/// シーケンス数を取得
	/// </summary>
	/// <returns>The number seq.</returns>
	public uint		getNumSeq()
	{
		return m_header.m_numSeq;
	}
	
	/// <summary>
	/// ユーザーデータ数を取得
	/// </summary>
	/// <returns>The number user data.</returns>
	public uint		getNumUserData()
	{
		return m_header.m_numUser;
	}
	
	/// <summary>
	/// ソースファイル情報を取得
	/// </summary>
	/// <returns>The source file.</returns>
	/// <param name="idx">Index.</param>
	public SsaSrcFileInfo  getSrcFile( uint idx )
	{
		// The table getters index the arrays directly; an index at or past the matching count
		// throws IndexOutOfRangeException.
		return m_header.m_srcFileInfo[ idx ];
	}
	
	/// <summary>
	/// 矩形情報を取得
	/// </summary>
	/// <returns>The rect.</returns>
	/// <param name="idx">Index.</param>
	public SsaRectInfo getRect ( uint idx )
	{
		return m_header.m_rectInfo[ idx ];
	}
	
	/// <summary>
	/// スプライト情報を取得
	/// </summary>
	/// <returns>The sprite.</returns>
	/// <param name="idx">Index.</param>
	public SsaSpriteInfo getSprite ( uint idx )
	{
		return m_header.m_sprtInfo[ idx ];
	}
	
	/// <summary>
	/// セル情報を取得
	/// </summary>
	/// <returns>The cell.</returns>
	/// <param name="idx">Index.</param>
	public SsaCellInfo getCell ( uint idx )
	{
		return m_header.m_cellInfo[ idx ];
	}
	
	/// <summary>
	/// フレーム情報を取得
	/// </summary>
	/// <returns>The frame.</returns>
	/// <param name="idx">Index.</param>
	public SsaFrameInfo getFrame ( uint idx )
	{
		return m_header.m_frameInfo[ idx ];
	}
	
	
	/// <summary>
	/// シーケンス情報を取得
	/// </summary>
	/// <returns>The seq.</returns>
	/// <param name="idx">Index.</param>
	public SsaSeqInfo getSeq ( uint idx )
	{
		return m_header.m_seqInfo[ idx ];	
	}
	
	/// <summary>
	/// ユーザーデータ情報を取得
	/// </summary>
	/// <returns>The user data.</returns>
	/// <param name="idx">Index.</param>
	public SsaUserData getUserData ( uint idx )
	{
		return m_header.m_userInfo [ idx ];
	}

	/// <summary>
	/// ソースファイルの名前を返す拡張子は保証しない
	/// </summary>
	/// <returns>The source file name.</returns>
	/// <param name="idx">Index.</param>
	public string	getSrcFileName ( uint idx )
	{
		// The 64 bytes are decoded as ASCII and trailing NUL padding is trimmed.
		string filename = System.Text.Encoding.ASCII.GetString( m_header.m_srcFileInfo[idx].m_filename ).TrimEnd('\0');
		// Only the text before the first dot is kept: "chara.png" gives "chara" and "a.b.png"
		// gives "a". A name without a dot is returned whole.
		string[] texpathList = filename.Split( "."[0]  );
		string texPath = texpathList[ 0 ];

		return texPath;
	}

	
	/// <summary>
	/// Set only by load(byte[]); until then it is null and every getter throws
	/// NullReferenceException.
	/// </summary>
	private SsaAnimHeader		m_header;
}
