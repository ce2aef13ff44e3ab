/*
 * Keeps a static, ordered list of loaded archives and resolves paths across them. addPack adds an
 * archive only if it loads. getBytes takes the first archive in list order that contains the path
 * and then applies the global decode mode. getTextureData builds a texture from those bytes using
 * static filter, wrap and Apply settings.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class FilePackerManager
{
    public static String RESOURCE_FOLDER = "Resource/";
    public static bool m_texture2D_apply_updataMipMapsFlag = false;
    public static bool m_texture2D_apply_makeNoLongerReadable = true;

    public enum DECODE
    {
        NONE,
        LZSS,
    };

    public static DECODE m_decodeMode = DECODE.NONE;
    public static TextureFormat m_texFotmat = TextureFormat.ARGB32;
    public static List<FilePacker> m_packList = new List<FilePacker>();

    public static void setResourceFolder( String path ) {
        RESOURCE_FOLDER = path;
    }
    public static void initPack()
    {
        // Any archives added before are dropped.
        m_packList = new List<FilePacker>();
    }
    public static bool addPack( String path)
    {
        bool b = false;

        FilePacker pack = new FilePacker();
        b = pack.load( path );
        if ( b == false ) {
            return b;
        }
        m_packList.Add( pack );
        return b;
    }

    public static bool checkExist(String path)
    {
        // The scan runs from last to first, but it returns on any match, so the direction does not
        // change the result.
        for ( int i = m_packList.Count - 1 ; i >= 0 ; --i ) {
            if ( m_packList[i].getIndexByName( path ) != -1 ) {
                return true;
            }
        }
        return false;
    }

    public static void setCompressMode(DECODE mode)
    {
        m_decodeMode = mode;
    }

    // ファイル名からバッフアを生成(null未登録)
    public static byte[] getBytes( String path )
    {
        byte[] buffer = null; 
        // Archives added earlier take priority over later ones that contain the same path.
        for ( int i = 0 ; i < m_packList.Count ; ++i ) {
            buffer = m_packList[i].getBytes( path );
            if ( buffer != null ) {
                break;
            }
        }
        if( buffer == null ) {
            DebugLog.Log( "not found : " + path );
        }

        // The decode mode is global and is applied to bytes from every archive; it is set through
        // setCompressMode.
        if(m_decodeMode == DECODE.NONE) {
        } else if ( m_decodeMode == DECODE.LZSS ) {
            buffer = FileManager.LZSS_Decode( buffer );
        }
        return buffer;
    }

    // ファイル名から2Dテクスチャ取得(idxなど使わない) Format問題があるので曖昧サイズ作成系は利用不可(2のべき乗ならいけそう)
    public static Texture2D getTextureData( String path )
    {
        Texture2D texture = null;
        byte[] buff = getBytes( path );
        if ( buff != null ) {
            texture = new Texture2D(0 , 0);
            texture.LoadImage( buff );
            texture.filterMode = ResourceBinder.m_texFilterMode;
            texture.anisoLevel = 0;
            texture.wrapMode = TextureWrapMode.Repeat;
            // The first flag decides whether mipmaps are recomputed. With the second set to true,
            // the CPU-side pixel copy is released, so scripts can no longer read the texture's
            // pixels.
            texture.Apply( m_texture2D_apply_updataMipMapsFlag , m_texture2D_apply_makeNoLongerReadable );
        }
        return texture;
    }
}
