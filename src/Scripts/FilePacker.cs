/*
 * Reads a packed archive from disk and serves its files by slash-separated path. load parses the
 * header and then the directory, entry and allocation tables in that order, keeping them in
 * memory. File contents are read later on demand by reopening the file. getIndexByName walks the
 * directory tree from directory 0, one path segment at a time, to find an entry index. That index
 * selects both the entry and its allocation record, which getBytes and getTextureData use to read
 * the data, so load must succeed first.
 */
using System;
using System.IO;
using UnityEngine;

public class FilePacker
{
    public const uint TOMARCHIVE_ERROR = uint.MaxValue;
    public const uint TOMARCHIVE_ENTRYTYPE_FILE = uint.MaxValue;
    public const int NAME_PATH_SIZE = 32;
    public String m_path;
    public String m_mountPath;
    public ArchiveFileHeader m_header;
    public DirInfo[] m_dirInfo;
    public EntryInfo[] m_entryInfo;
    public AllocateInfo[] m_allocInfo;

    // FilePathから
    public bool load( string path )
    {
        m_path = path;
        // The existence check and all later reads use this mapped path, not the path passed in.
        m_mountPath = FileManager.getMountPathCaches( m_path );

        if ( !System.IO.File.Exists( m_mountPath ) ) {
            DebugLog.Log( "ResPackage failed : " + m_mountPath );
            return false;
        }
        try {
            FileStream fileStream = new FileStream( m_mountPath, FileMode.Open, FileAccess.Read );
            System.IO.BinaryReader br = new System.IO.BinaryReader( fileStream );

            // ヘッダー読込み
            m_header.m_sig = br.ReadUInt32();
            m_header.m_numDir = br.ReadUInt32();
            m_header.m_numEntry = br.ReadUInt32();
            m_header.m_dirOffset = br.ReadUInt32();
            m_header.m_entryOffset = br.ReadUInt32();
            m_header.m_allocOffset = br.ReadUInt32();
            m_header.m_infoSize = br.ReadUInt32();
            m_header.m_dataOffset = br.ReadUInt32();
            // Dir情報読込み
            m_dirInfo = new DirInfo[m_header.m_numDir];
            for ( int i = 0; i < m_header.m_numDir; ++i ) {
                m_dirInfo[i].m_entryTop = br.ReadUInt32();
                m_dirInfo[i].m_numEntry = br.ReadUInt32();
                m_dirInfo[i].m_parent = br.ReadUInt32();
            }
            // Entry情報
            char[] name = new char[NAME_PATH_SIZE];
            m_entryInfo = new EntryInfo[m_header.m_numEntry];
            for ( int i = 0; i < m_header.m_numEntry; ++i ) {
                m_entryInfo[i].m_dir = br.ReadUInt32();
                for ( int c = 0; c < NAME_PATH_SIZE; ++c ) {
                    name[c] = br.ReadChar();
                }
                m_entryInfo[i].m_name = string.Empty;
                for ( int c = 0; c < NAME_PATH_SIZE; ++c ) {
                    if ( name[c] == 0x00 ) break;
                    m_entryInfo[i].m_name += name[c].ToString();
                }
            }
            // Alloc情報
            m_allocInfo = new AllocateInfo[m_header.m_numEntry];
            for ( int i = 0; i < m_header.m_numEntry; ++i ) {
                m_allocInfo[i].m_offset = br.ReadUInt32();
                m_allocInfo[i].m_size = br.ReadUInt32();
            }
            br.Close();
        } catch ( Exception e ) {
            DebugLog.Log( "Exception : " + e );
            return false;
        }
        DebugLog.Log( "ResPackage Complete : " + path );
        return true;
    }

    // ファイル名から該当Entry配列取得(-1エラー)
    public int getIndexByName( string path )
    {
        // For "a/b.png", "a" is searched among directory 0's entries, from m_entryTop up to
        // m_entryTop + m_numEntry - 1. That entry's m_dir selects the next directory, where
        // "b.png" is searched.
        String[] hierarchy = path.Split( '/' );
        DirInfo dir = m_dirInfo[0];
        EntryInfo entryInfo = m_entryInfo[0];
        bool found = false;
        int index = 0;
        for ( uint i = 0; i < hierarchy.Length; ++i ) {
            found = false;
            for ( uint k = 0; k < dir.m_numEntry; ++k ) {
                entryInfo = m_entryInfo[dir.m_entryTop + k];
                if ( entryInfo.m_name == hierarchy[i] ) {
                    index = (int)( dir.m_entryTop + k );
                    found = true;
                    break;
                }
            }
            if ( !found ) break;
            // An m_dir of uint.MaxValue marks a file. The index is returned only when a file
            // matches the last segment, so a path ending at a directory returns -1.
            if ( entryInfo.m_dir == uint.MaxValue && i == ( hierarchy.Length - 1 ) ) {
                return index;
            }
            dir = m_dirInfo[entryInfo.m_dir];
        }
        return -1;
    }

    // ファイル名からバッフアを生成(null未登録)
    public byte[] getBytes( string path )
    {
        int index = this.getIndexByName( path );
        if ( index != -1 ) {
            byte[] buffer = null;
            AllocateInfo allocInfo = m_allocInfo[index];
            FileStream fileStream = new FileStream( m_mountPath, FileMode.Open, FileAccess.Read );
            // The absolute position is the data offset plus the entry's offset. For example, a
            // data offset of 4096 and an entry offset of 100 give byte 4196.
            fileStream.Seek( (long)( m_header.m_dataOffset + allocInfo.m_offset ), SeekOrigin.Begin );
            System.IO.BinaryReader br = new System.IO.BinaryReader( fileStream );
            buffer = br.ReadBytes( (int)allocInfo.m_size );
            br.Close();
            return buffer;
        }
        return null;
    }
    // 該当データから2Dテクスチャを作成
    public Texture2D getTextureData( string path )
    {
        byte[] bytes = getBytes( path );
        if ( bytes == null ) return null;
        // 2Dテクスチャ生成
        Texture2D texture = new Texture2D( 0, 0 );
        // 画像ロード
        texture.LoadImage( bytes );
        return texture;
    }

}
