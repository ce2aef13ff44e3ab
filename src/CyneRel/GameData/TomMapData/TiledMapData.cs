/*
 * Reads binary tile-map files into three tile grids (front, back, guard), foreground and
 * background object lists, and hit-line segments, flipping the sign of every stored y value. There
 * are two loading paths, and both write to the same lists. load followed by loadAdd stitches files
 * side by side into one ever-wider grid. load_type3 followed by loadAdd_type3 keeps each file as a
 * TiledMapOneAreaData record, placed right after the previous one and aligned with it vertically.
 * While m_filecount is zero, either add method does its first-load counterpart instead. execAdd
 * drops the oldest area's hit lines and every object, then appends the next file through
 * loadAdd_type3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TiledMapData
{
    /// <summary>
    /// Number of files read so far. While it is zero, loadAdd and loadAdd_type3 do a first load
    /// instead of appending. execAdd never lowers it.
    /// </summary>
    public int m_filecount;
    public int m_index;
    /// <summary>
    /// Grid width in tiles. Only load and loadAdd set it, and loadAdd grows it by each appended
    /// file's width.
    /// </summary>
    public int m_width;
    public int m_height;
    public int m_tileWidth;
    public int m_tileHeight;
    /// <summary>
    /// Tile grids indexed [row, column]. load fills them and loadAdd widens them; the type3 path
    /// stores its grids on each area record instead.
    /// </summary>
    public ushort[,] m_dataFront;
    public ushort[,] m_dataBack;
    public ushort[,] m_dataGuard;
    public short[] m_dataOffsetH;
    public int m_lastFloorH;
    public int m_objCount;
    public int m_objBgCount;
    public int m_hitLineFrontCount;
    public int m_hitLineBackCount;
    public int m_hitLineFrontFloorCount;
    public int m_hitLineFrontWallCount;
    public int m_hitLineFrontCeilingCount;
    public int m_hitLineBackFloorCount;
    public int m_hitLineBackWallCount;
    public int m_hitLineBackCeilingCount;
    public int m_hitLineGuardCount;
    /// <summary>
    /// Front floor line with the greatest end x seen by load or loadAdd. A later line replaces it
    /// only when its e_x is strictly larger, so a tie keeps the first one. addGoalEndLine extends
    /// it.
    /// </summary>
    public TiledMapHitLineData m_hitLineLastData;
    public List<TiledMapObjData> m_objData = new List<TiledMapObjData>();
    public List<TiledMapObjData> m_objBgData = new List<TiledMapObjData>();
    /// <summary>
    /// The combined lists hold every line in file order. The floor, wall and ceiling lists below
    /// hold subsets chosen by attr, so a line can sit in two lists at once. An attr value outside
    /// the three cases appears only in the combined list.
    /// </summary>
    public List<TiledMapHitLineData> m_hitLineFrontData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineBackData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineFrontFloorData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineFrontWallData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineFrontCeilingData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineBackFloorData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineBackWallData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineBackCeilingData = new List<TiledMapHitLineData>();
    public List<TiledMapHitLineData> m_hitLineGuardData = new List<TiledMapHitLineData>();
    /// <summary>
    /// One entry is appended per file read by load, loadAdd or loadAdd_type3; load_type3 adds none.
    /// </summary>
    public List<int> m_hitLineFrontCountList = new List<int>();
    public List<int> m_hitLineBackCountList = new List<int>();
    public List<int> m_hitLineGuardCountList = new List<int>();
    /// <summary>
    /// One record per file read through load_type3 or loadAdd_type3, oldest first. execAdd removes
    /// index 0 and autoLoadNextX reads index 1.
    /// </summary>
    public List<TiledMapOneAreaData> m_tileMapAreaList = new List<TiledMapOneAreaData>();
    /// <summary>
    /// Holds at most the three most recent names passed to loadAdd_type3.
    /// </summary>
    public List<string> m_fileUsePathList = new List<string>();

    /// <summary>
    /// Returns the raw file bytes. They come from FilePackerManager when
    /// ResourceBinder.m_outsideFlag is set, otherwise from a Unity TextAsset. Returns null when the
    /// Resources asset is missing.
    /// </summary>
    public byte[] loadByteData(string filename)
    {
        byte[] arrData = null;

        if (ResourceBinder.m_outsideFlag)
        {
            arrData = FilePackerManager.getBytes(filename);
        }
        else
        {
            // Resources.Load takes paths without an extension, so a name like "a/b.bytes" is
            // looked up as "a/b".
            TextAsset textAsset = Resources.Load(Path.ChangeExtension(filename, null), typeof(TextAsset)) as TextAsset;
            if (textAsset == null)
            {
                Debug.Log(" not file : " + filename);
                return null;
            }
            arrData = textAsset.bytes;
        }

        return arrData;
    }

    /// <summary>
    /// Parses one whole file from offset 0. Objects and hit lines are appended to the lists, which
    /// are not cleared first, so a second call adds to them, while the grids and header fields are
    /// replaced. Layout: five int32 header values, then three grids of height*width uint16 in
    /// row-major order. Five count-prefixed sections follow: objects and background objects at 16
    /// bytes each, then front, back and guard hit lines at 20 bytes each.
    /// </summary>
    public void load(string filename)
    {
        byte[] arrData = loadByteData(filename);
        
        //ファイルデータ
        int offset = 0;
        // The header takes 20 bytes. For a map 3 wide and 2 high, each grid then takes 12 bytes,
        // so the object count starts at 20 + 3*12 = 56.
        m_index = BitConverter.ToInt32(arrData, offset); offset += 4;
        m_width = BitConverter.ToInt32(arrData, offset); offset += 4;
        m_height = BitConverter.ToInt32(arrData, offset); offset += 4;
        m_tileWidth = BitConverter.ToInt32(arrData, offset); offset += 4;
        m_tileHeight = BitConverter.ToInt32(arrData, offset); offset += 4;

        //データ前面
        this.m_dataFront = new ushort[m_height, m_width];
        for (int h = 0; h < m_height; h++)
        {
            for (int w = 0; w < m_width; w++)
            {
                // The whole of row 0 is read before row 1, so grid bytes must be stored row by
                // row.
                this.m_dataFront[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        //データ背面
        this.m_dataBack = new ushort[m_height, m_width];
        for (int h = 0; h < m_height; h++)
        {
            for (int w = 0; w < m_width; w++)
            {
                this.m_dataBack[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        //データ監視
        this.m_dataGuard = new ushort[m_height, m_width];
        for (int h = 0; h < m_height; h++)
        {
            for (int w = 0; w < m_width; w++)
            {
                this.m_dataGuard[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        //オブジェクト数
        m_objCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        TiledMapObjData objData;
        for (int i = 0; i < m_objCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            // The y value is stored with its sign flipped, so a file value of 64 becomes -64.
            // Every y read in this class does the same.
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_objData.Add(objData);
        }

        //背景オブジェクト数
        m_objBgCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < m_objBgCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_objBgData.Add(objData);
        }

        m_hitLineFrontCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        TiledMapHitLineData hitData;
        for (int i = 0; i < m_hitLineFrontCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineFrontData.Add(hitData);

            // An attr below 7 counts as floor, exactly 7 as wall and exactly 9 as ceiling. An attr
            // of 8 or above 9 goes only into the combined list.
            if (hitData.attr < TiledMapData.ATTR_FRONT_WALL)
            {
                m_hitLineFrontFloorData.Add(hitData);
                // Keeps the floor line that reaches furthest right. With lines ending at x 100,
                // 300 and 300, the first line ending at 300 is kept.
                if (m_hitLineLastData == null)
                {
                    m_hitLineLastData = hitData;
                }
                else
                {
                    if (m_hitLineLastData.e_x < hitData.e_x) m_hitLineLastData = hitData;
                }
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_WALL)
            {
                m_hitLineFrontWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_CEILING)
            {
                m_hitLineFrontCeilingData.Add(hitData);
            }
        }


        m_hitLineBackCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < m_hitLineBackCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineBackData.Add(hitData);

            // Back lines use the same attr thresholds but never touch m_hitLineLastData.
            if (hitData.attr < TiledMapData.ATTR_BACK_WALL)
            {
                m_hitLineBackFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_WALL)
            {
                m_hitLineBackWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_CEILING)
            {
                m_hitLineBackCeilingData.Add(hitData);
            }
        }


        m_hitLineGuardCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        // Guard lines are not split by attr; they go only into the combined guard list.
        for (int i = 0; i < m_hitLineGuardCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineGuardData.Add(hitData);
        }

        // The count lists get this file's totals, and the add methods append further entries
        // later.
        m_filecount++;
        m_hitLineFrontCountList.Add(m_hitLineFrontCount);
        m_hitLineBackCountList.Add(m_hitLineBackCount);
        m_hitLineGuardCountList.Add(m_hitLineGuardCount);
    }

    /// <summary>
    /// Appends a file to the right of the current grid, or does a plain load if nothing has been
    /// read yet. The new header is read into locals. m_width, m_height and the grids are replaced
    /// only at the end, because every x shift below uses the old m_width.
    /// </summary>
    public void loadAdd(string filename)
    {
        if (m_filecount == 0)
        {
            load(filename);
            return;
        }

        byte[] arrData = loadByteData(filename);

        int offset = 0;
        int index = BitConverter.ToInt32(arrData, offset); offset += 4;		//index
        int width = BitConverter.ToInt32(arrData, offset); offset += 4;		//width?
        int height = BitConverter.ToInt32(arrData, offset); offset += 4;		//height?
        int tileWidth = BitConverter.ToInt32(arrData, offset); offset += 4;	//tileWidth?
        int tileHeight = BitConverter.ToInt32(arrData, offset); offset += 4;	//tileHeight?

        // The new grids are as tall as the taller map and as wide as both together. With an
        // existing 10x4 map and a 6x5 file, they are 5 rows by 16 columns. Old tiles fill rows
        // 0-3, columns 0-9, and the file fills rows 0-4, columns 10-15. Row 4, columns 0-9 stays
        // 0.
        ushort[,] newDataFront = new ushort[Math.Max(this.m_height, height), (this.m_width + width)];
        for (int h = 0; h < this.m_height; h++)
        {
            for (int w = 0; w < this.m_width; w++)
            {
                newDataFront[h, w] = this.m_dataFront[h, w];
            }
        }
        for (int h = 0; h < height; h++)
        {
            for (int w = this.m_width; w < (this.m_width + width); w++)
            {
                newDataFront[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        ushort[,] newDataBack = new ushort[Math.Max(this.m_height, height), (this.m_width + width)];
        for (int h = 0; h < this.m_height; h++)
        {
            for (int w = 0; w < this.m_width; w++)
            {
                newDataBack[h, w] = this.m_dataBack[h, w];
            }
        }
        for (int h = 0; h < height; h++)
        {
            for (int w = this.m_width; w < (this.m_width + width); w++)
            {
                newDataBack[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        ushort[,] newDataGuard = new ushort[Math.Max(this.m_height, height), (this.m_width + width)];
        for (int h = 0; h < this.m_height; h++)
        {
            for (int w = 0; w < this.m_width; w++)
            {
                newDataGuard[h, w] = this.m_dataGuard[h, w];
            }
        }
        for (int h = 0; h < height; h++)
        {
            for (int w = this.m_width; w < (this.m_width + width); w++)
            {
                newDataGuard[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }


        int objCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        TiledMapObjData objData;
        for (int i = 0; i < objCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            // Shifts the file's x by the old map's pixel width, measured with the existing tile
            // width. With m_width 10 and m_tileWidth 32, every x grows by 320.
            objData.x += (this.m_width * this.m_tileWidth);

            this.m_objData.Add(objData);
        }
        // The counts now hold totals across all files. load, by contrast, stores the count read
        // from its single file.
        this.m_objCount = this.m_objData.Count;


        int objBgCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < objBgCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            objData.x += (this.m_width * this.m_tileWidth);

            this.m_objBgData.Add(objData);
        }
        this.m_objBgCount = this.m_objBgData.Count;

        //前のヒットライン数と加える
        int hitLineFrontCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        TiledMapHitLineData hitData;
        for (int i = 0; i < hitLineFrontCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;		//attr
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += (this.m_width * this.m_tileWidth);
            hitData.e_x += (this.m_width * this.m_tileWidth);

            this.m_hitLineFrontData.Add(hitData);

            // Uses the same attr split as load, including the m_hitLineLastData update, so the
            // furthest-right floor line may now come from this file.
            if (hitData.attr < TiledMapData.ATTR_FRONT_WALL)
            {
                this.m_hitLineFrontFloorData.Add(hitData);
                if (this.m_hitLineLastData == null)
                {
                    this.m_hitLineLastData = hitData;
                }
                else
                {
                    if (this.m_hitLineLastData.e_x < hitData.e_x) this.m_hitLineLastData = hitData;
                }
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_WALL)
            {
                this.m_hitLineFrontWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_CEILING)
            {
                this.m_hitLineFrontCeilingData.Add(hitData);
            }
        }
        this.m_hitLineFrontCount = this.m_hitLineFrontData.Count;
        // This entry is the file's own front line count, not the running total.
        this.m_hitLineFrontCountList.Add(hitLineFrontCount);


        // The local name is reused for the back and guard section counts.
        hitLineFrontCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < hitLineFrontCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += (this.m_width * this.m_tileWidth);
            hitData.e_x += (this.m_width * this.m_tileWidth);

            this.m_hitLineBackData.Add(hitData);

            if (hitData.attr < TiledMapData.ATTR_BACK_WALL)
            {
                this.m_hitLineBackFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_WALL)
            {
                this.m_hitLineBackWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_CEILING)
            {
                this.m_hitLineBackCeilingData.Add(hitData);
            }
        }
        this.m_hitLineBackCount = this.m_hitLineBackData.Count;
        this.m_hitLineBackCountList.Add(this.m_hitLineBackCount);


        hitLineFrontCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < hitLineFrontCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += (this.m_width * this.m_tileWidth);
            hitData.e_x += (this.m_width * this.m_tileWidth);

            this.m_hitLineGuardData.Add(hitData);
        }
        this.m_hitLineGuardCount = this.m_hitLineGuardData.Count;
        this.m_hitLineGuardCountList.Add(hitLineFrontCount);


        //ファイルデータ
        this.m_width += width;
        // Width, height and grids change only after every section is read, since all x shifts
        // above use the old m_width. Updating it earlier would misplace this file's objects and
        // lines.
        this.m_height = Math.Max(this.m_height, height);
        this.m_dataFront = newDataFront;
        this.m_dataBack = newDataBack;
        this.m_dataGuard = newDataGuard;
        this.m_filecount++;
    }

    /// <summary>
    /// Drops the oldest area and appends filename as the next one. m_tileMapAreaList must hold at
    /// least one record. The hit-line lists must still start with that area's lines in load order,
    /// because the first N entries of each list are removed using the counts stored on record 0.
    /// </summary>
    public void execAdd(string filename)
    {
        //前を削除
        m_objData.Clear();
        // Both object lists are emptied completely, not just the oldest area's part. Afterwards
        // they hold only the objects of the file appended below.
        m_objBgData.Clear();

        TiledMapOneAreaData tmao = m_tileMapAreaList[0];
        
        // The combined front list loses the oldest area's floor + wall + ceiling count. Counts of
        // 5, 2 and 1, for example, remove its first 8 entries.
        m_hitLineFrontData.RemoveRange(0, tmao.m_hitLineFrontCountF + tmao.m_hitLineFrontCountW + tmao.m_hitLineFrontCountC);
        m_hitLineFrontCount = m_hitLineFrontData.Count;
        
        m_hitLineFrontFloorData.RemoveRange(0, tmao.m_hitLineFrontCountF);
        m_hitLineFrontWallData.RemoveRange(0, tmao.m_hitLineFrontCountW);
        m_hitLineFrontCeilingData.RemoveRange(0, tmao.m_hitLineFrontCountC);

        m_hitLineBackData.RemoveRange(0, tmao.m_hitLineBackCountF + tmao.m_hitLineBackCountW + tmao.m_hitLineBackCountC);
        m_hitLineBackCount = m_hitLineBackData.Count;
        m_hitLineBackFloorData.RemoveRange(0, tmao.m_hitLineBackCountF);
        m_hitLineBackWallData.RemoveRange(0, tmao.m_hitLineBackCountW);
        m_hitLineBackCeilingData.RemoveRange(0, tmao.m_hitLineBackCountC);

        m_hitLineGuardData.RemoveRange(0, tmao.m_hitLineGuardCount);
        m_hitLineGuardCount = m_hitLineGuardData.Count;

        // After removal, the former second area becomes index 0, so the next execAdd removes it.
        // m_filecount is still nonzero, so the call below appends rather than doing a first load.
        m_tileMapAreaList.RemoveAt(0);

        //nextとして追加
        loadAdd_type3(filename);
    }

    /// <summary>
    /// Returns the right edge, in pixels, of the second area in m_tileMapAreaList, so the list
    /// needs at least two records. With an offset of 40 tiles, width 40 and tile width 32, it
    /// returns (40 + 40) * 32 = 2560.
    /// </summary>
    public float autoLoadNextX()
    {
        TiledMapOneAreaData tmao = m_tileMapAreaList[1];
        return (float)(tmao.m_dataOffsetW + tmao.m_width) * tmao.m_tileWidth;
    }

    /// <summary>
    /// Rightmost scroll position: the stitched map's pixel width minus CommonInfo.DISPLAY_WIDTH. It
    /// uses m_width and m_tileWidth, which only load and loadAdd set.
    /// </summary>
    public virtual float getLimitRight()
    {
        return (float)(m_width * m_tileWidth) - CommonInfo.DISPLAY_WIDTH;
    }

    /// <summary>
    /// Lengthens the furthest-right floor line by 256 in x. It does nothing if load or loadAdd read
    /// no floor line, and each call adds another 256.
    /// </summary>
    public void addGoalEndLine()
    {
        if (m_hitLineLastData != null)
        {
            m_hitLineLastData.e_x += 256;
        }
    }

    /// <summary>
    /// Front and back share the values 7 and 9, and every attr below 7 is treated as floor.
    /// </summary>
    public const int ATTR_FRONT_WALL = 7; //--- 前の壁
    public const int ATTR_FRONT_CEILING = 9; //--- 前の天井

    public const int ATTR_BACK_CEILING = 9; //--- 後ろ天井
    public const int ATTR_BACK_WALL = 7; //--- 後ろ壁


    /// <summary>
    /// True for tile ids 40 through 45 and 56 through 61, both ends included. loadAdd_type3 uses it
    /// on the first nonzero tile of column 0.
    /// </summary>
    public bool checkSlopeUp(int id)
    {
        if (40 <= id && id <= 45)
        {
            return true;
        }
        if (56 <= id && id <= 61)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True for tile ids 48 through 53 and 64 through 69, both ends included.
    /// </summary>
    public bool checkSlopeDown(int id)
    {
        if (48 <= id && id <= 53)
        {
            return true;
        }
        if (64 <= id && id <= 69)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// First-area loader for the area-based path. It reads the same file layout as load, but the
    /// grids go into a new TiledMapOneAreaData with zero offsets instead of into the class fields.
    /// Objects and hit lines are still appended to the shared lists, and the area records how many
    /// lines of each kind it added. m_width, m_height, m_tileWidth and m_hitLineLastData are left
    /// untouched.
    /// </summary>
    public void load_type3(string filename)
    {
        byte[] arrData = loadByteData(filename);


        int offset = 0;
        bool startFloorH_flag = false;
        bool lastFloorH_flag = false;

        TiledMapOneAreaData tmdoa = new TiledMapOneAreaData();

        //ファイルデータ
        tmdoa.m_index = BitConverter.ToInt32(arrData, offset); offset += 4;
        tmdoa.m_width = BitConverter.ToInt32(arrData, offset); offset += 4;
        tmdoa.m_height = BitConverter.ToInt32(arrData, offset); offset += 4;
        tmdoa.m_tileWidth = BitConverter.ToInt32(arrData, offset); offset += 4;
        tmdoa.m_tileHeight = BitConverter.ToInt32(arrData, offset); offset += 4;

        //データ前面
        tmdoa.m_dataFront = new ushort[tmdoa.m_height, tmdoa.m_width];
        tmdoa.m_dataOffsetW = 0;
        tmdoa.m_dataOffsetH = 0;
        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataFront[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;

                // Scanning top to bottom, the first nonzero tile in column 0 gives m_startFloorH,
                // and the first nonzero tile in the last column gives m_lastFloorH. For a column
                // of 0, 0, 5, 7 the row found is 2. A map one tile wide only takes the column-0
                // branch, so m_lastFloorH keeps its initial value, as does either field when its
                // column has no nonzero tile.
                if (w == 0)
                {
                    if (startFloorH_flag == false && tmdoa.m_dataFront[h, w] != 0)
                    {
                        tmdoa.m_startFloorH = h;
                        startFloorH_flag = true;
                    }
                }
                else if (w == (tmdoa.m_width - 1))
                {
                    if (!lastFloorH_flag && tmdoa.m_dataFront[h, w] != 0)
                    {
                        tmdoa.m_lastFloorH = h;
                        lastFloorH_flag = true;
                    }
                }
            }
        }

        //データ背面
        tmdoa.m_dataBack = new ushort[tmdoa.m_height, tmdoa.m_width];
        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataBack[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        //データ監視
        tmdoa.m_dataGuard = new ushort[tmdoa.m_height, tmdoa.m_width];
        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataGuard[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }


        //オブジェクト数
        m_objCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        // m_objCount was just set to this file's object count, while the objects are appended to
        // whatever the list already holds.
        TiledMapObjData objData;
        for (int i = 0; i < m_objCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_objData.Add(objData);
        }


        //背景オブジェクト数
        m_objBgCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < m_objBgCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_objBgData.Add(objData);
        }

        // List sizes are snapshotted before reading, so the area's per-kind counts can be taken as
        // differences afterwards, even when the lists already hold earlier areas' lines.
        int hitLineFrontFC = m_hitLineFrontFloorData.Count;
        int hitLineFrontWC = m_hitLineFrontWallData.Count;
        int hitLineFrontCC = m_hitLineFrontCeilingData.Count;
        int hitLineBackFC = m_hitLineBackFloorData.Count;
        int hitLineBackWC = m_hitLineBackWallData.Count;
        int hitLineBackCC = m_hitLineBackCeilingData.Count;
        int hitLineGC = m_hitLineGuardData.Count;


        // Unlike load, this path never updates m_hitLineLastData.
        m_hitLineFrontCount = BitConverter.ToInt32(arrData, offset); offset += 4;	//メインヒットラインカウント
        TiledMapHitLineData hitData;
        for (int i = 0; i < m_hitLineFrontCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;		//attr
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineFrontData.Add(hitData);


            if (hitData.attr < TiledMapData.ATTR_FRONT_WALL)
            {
                m_hitLineFrontFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_WALL)
            {
                m_hitLineFrontWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_CEILING)
            {
                m_hitLineFrontCeilingData.Add(hitData);
            }
        }


        m_hitLineBackCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < m_hitLineBackCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineBackData.Add(hitData);

            if (hitData.attr < TiledMapData.ATTR_BACK_WALL)
            {
                m_hitLineBackFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_WALL)
            {
                m_hitLineBackWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_CEILING)
            {
                m_hitLineBackCeilingData.Add(hitData);
            }
        }

        m_hitLineGuardCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < m_hitLineGuardCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            m_hitLineGuardData.Add(hitData);
        }

        // If the floor list held 12 lines before and 17 after, this area owns 5 floor lines.
        // execAdd later removes exactly that many from the front.
        tmdoa.m_hitLineFrontCountF = m_hitLineFrontFloorData.Count - hitLineFrontFC;
        tmdoa.m_hitLineFrontCountW = m_hitLineFrontWallData.Count - hitLineFrontWC;
        tmdoa.m_hitLineFrontCountC = m_hitLineFrontCeilingData.Count - hitLineFrontCC;
        tmdoa.m_hitLineBackCountF = m_hitLineBackFloorData.Count - hitLineBackFC;
        tmdoa.m_hitLineBackCountW = m_hitLineBackWallData.Count - hitLineBackWC;
        tmdoa.m_hitLineBackCountC = m_hitLineBackCeilingData.Count - hitLineBackCC;
        tmdoa.m_hitLineGuardCount = m_hitLineGuardData.Count - hitLineGC;

        m_tileMapAreaList.Add(tmdoa);

        m_filecount++;
        return;
    }

    /// <summary>
    /// Appends the next area to the right of the last record in m_tileMapAreaList, or calls
    /// load_type3 if no file has been read. The vertical offset is chosen so the new area's first
    /// floor row lines up with the previous area's last floor row. All of the area's objects and
    /// hit lines are shifted by its tile offsets times its tile size.
    /// </summary>
    public void loadAdd_type3(string filename)
    {
        m_fileUsePathList.Add(filename);

        // Keeps a sliding window of three names; on the fourth call the first name is dropped.
        if (m_fileUsePathList.Count > 3)
        {
            m_fileUsePathList.RemoveAt(0);
        }
        DebugLog.Log(filename);

        if (m_filecount == 0)
        {
            load_type3(filename);
            return;
        }

        byte[] arrData = loadByteData(filename);

        // The previous area is taken before the new record is added, so it is the one this file
        // attaches to.
        TiledMapOneAreaData tmdoa_last = m_tileMapAreaList[m_tileMapAreaList.Count - 1];

        TiledMapOneAreaData tmdoa = new TiledMapOneAreaData();

        int offset = 0;
        
        //ファイルデータ
        tmdoa.m_index = BitConverter.ToInt32(arrData, offset); offset += 4;		
        tmdoa.m_width = BitConverter.ToInt32(arrData, offset); offset += 4;		//width?
        tmdoa.m_height = BitConverter.ToInt32(arrData, offset); offset += 4;		//height?
        tmdoa.m_tileWidth = BitConverter.ToInt32(arrData, offset); offset += 4;	//tileWidth?
        tmdoa.m_tileHeight = BitConverter.ToInt32(arrData, offset); offset += 4;	//tileHeight?


        bool startFloorH_flag = false;
        bool lastFloorH_flag = false;

        //データ前面
        tmdoa.m_dataFront = new ushort[tmdoa.m_height, tmdoa.m_width];
        tmdoa.m_dataOffsetH = 0;

        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataFront[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;

                if (w == 0)
                {
                    if (startFloorH_flag == false && tmdoa.m_dataFront[h,w] != 0)
                    {
                        tmdoa.m_startFloorH = h;
                        startFloorH_flag = true;


                        // For an up-slope tile, the floor row recorded is the found row plus one.
                        if (checkSlopeUp(tmdoa.m_dataFront[h, w]))
                        {
                            tmdoa.m_startFloorH++;
                        }
                    }
                }
                else if (w == (tmdoa.m_width - 1))
                {
                    if (!lastFloorH_flag && tmdoa.m_dataFront[h,w] != 0)
                    {
                        tmdoa.m_lastFloorH = h;
                        lastFloorH_flag = true;
                    }
                }
            }
        }

        
        // The row offset equals new start minus previous last. For example, a previous last floor
        // row of 12 and a new start row of 9 give -3. The subtraction below then turns 9 into 12,
        // matching the previous area.
        tmdoa.m_dataOffsetH = -(tmdoa_last.m_lastFloorH - tmdoa.m_startFloorH);    // + だめ -
        
        // The horizontal offset in tiles is where the previous area ends: an offset of 40 and
        // width of 40 put this area at column 80.
        tmdoa.m_dataOffsetW = m_tileMapAreaList[m_tileMapAreaList.Count-1].m_dataOffsetW + m_tileMapAreaList[m_tileMapAreaList.Count-1].m_width;

        // Floor rows are moved into the shared row frame by subtracting the offset, so the next
        // loadAdd_type3 compares against an already aligned m_lastFloorH.
        tmdoa.m_startFloorH -= tmdoa.m_dataOffsetH;
        tmdoa.m_lastFloorH -= tmdoa.m_dataOffsetH;

        //データ背面
        tmdoa.m_dataBack = new ushort[tmdoa.m_height, tmdoa.m_width];
        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataBack[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }

        //データ監視
        tmdoa.m_dataGuard = new ushort[tmdoa.m_height, tmdoa.m_width];
        for (int h = 0; h < tmdoa.m_height; h++)
        {
            for (int w = 0; w < tmdoa.m_width; w++)
            {
                tmdoa.m_dataGuard[h, w] = BitConverter.ToUInt16(arrData, offset); offset += 2;
            }
        }


        //オフセットは幅と高さを一回外に出す
        int offW = tmdoa.m_dataOffsetW;
        // Offsets are in tiles, and positions below add offset times tile size. With offW 80, offH
        // -3 and 32x32 tiles, x grows by 2560 and y by -96. The x shift multiplies an offset
        // accumulated over earlier areas by this file's tile width, so pixel positions line up
        // only when all areas share one tile width.
        int tileWidth = tmdoa.m_tileWidth;
        int offH = tmdoa.m_dataOffsetH;
        int tileHeight = tmdoa.m_tileHeight;


        //オブジェクト数
        int objCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        TiledMapObjData objData;
        for (int i = 0; i < objCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            objData.x += offW * tileWidth;
            objData.y += offH * tileHeight;

            this.m_objData.Add(objData);
        }
        this.m_objCount = this.m_objData.Count;


        //背景オブジェクト数
        int objBgCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < objBgCount; i++)
        {
            objData = new TiledMapObjData();
            objData.type = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.eventNum = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.x = BitConverter.ToInt32(arrData, offset); offset += 4;
            objData.y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            objData.x += offW * tileWidth;
            objData.y += offH * tileHeight;

            this.m_objBgData.Add(objData);
        }
        this.m_objBgCount = this.m_objBgData.Count;

        // Snapshots for the per-area counts, as in load_type3.
        int hitLineFrontFC = m_hitLineFrontFloorData.Count;
        int hitLineFrontWC = m_hitLineFrontWallData.Count;
        int hitLineFrontCC = m_hitLineFrontCeilingData.Count;
        int hitLineBackFC = m_hitLineBackFloorData.Count;
        int hitLineBackWC = m_hitLineBackWallData.Count;
        int hitLineBackCC = m_hitLineBackCeilingData.Count;
        int hitLineGC = m_hitLineGuardData.Count;

        //前のヒットライン数と加える
        int hitLineCount = BitConverter.ToInt32(arrData, offset); offset += 4;	//メインヒットラインカウント
        TiledMapHitLineData hitData;
        for (int i = 0; i < hitLineCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;		//attr
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += offW * tileWidth;
            hitData.e_x += offW * tileWidth;
            hitData.s_y += offH * tileHeight;
            hitData.e_y += offH * tileHeight;

            this.m_hitLineFrontData.Add(hitData);

            if (hitData.attr < TiledMapData.ATTR_FRONT_WALL)
            {
                this.m_hitLineFrontFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_WALL)
            {
                this.m_hitLineFrontWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_FRONT_CEILING)
            {
                this.m_hitLineFrontCeilingData.Add(hitData);
            }
        }
        this.m_hitLineFrontCount = this.m_hitLineFrontData.Count;
        // This entry is the file's own front line count.
        this.m_hitLineFrontCountList.Add(hitLineCount);


        hitLineCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < hitLineCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += offW * tileWidth;
            hitData.e_x += offW * tileWidth;
            hitData.s_y += offH * tileHeight;
            hitData.e_y += offH * tileHeight;

            this.m_hitLineBackData.Add(hitData);

            if (hitData.attr < TiledMapData.ATTR_BACK_WALL)
            {
                this.m_hitLineBackFloorData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_WALL)
            {
                this.m_hitLineBackWallData.Add(hitData);
            }
            else if (hitData.attr == TiledMapData.ATTR_BACK_CEILING)
            {
                this.m_hitLineBackCeilingData.Add(hitData);
            }
        }
        this.m_hitLineBackCount = this.m_hitLineBackData.Count;
        this.m_hitLineBackCountList.Add(this.m_hitLineBackCount);
        

        hitLineCount = BitConverter.ToInt32(arrData, offset); offset += 4;
        for (int i = 0; i < hitLineCount; i++)
        {
            hitData = new TiledMapHitLineData();
            hitData.attr = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.s_y = -BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_x = BitConverter.ToInt32(arrData, offset); offset += 4;
            hitData.e_y = -BitConverter.ToInt32(arrData, offset); offset += 4;

            hitData.s_x += offW * tileWidth;
            hitData.e_x += offW * tileWidth;
            hitData.s_y += offH * tileHeight;
            hitData.e_y += offH * tileHeight;

            this.m_hitLineGuardData.Add(hitData);
        }
        this.m_hitLineGuardCount = this.m_hitLineGuardData.Count;
        this.m_hitLineGuardCountList.Add(hitLineCount);

        // The differences give how many lines of each kind this area added, which execAdd uses
        // once it becomes the oldest area.
        tmdoa.m_hitLineFrontCountF = m_hitLineFrontFloorData.Count - hitLineFrontFC;
        tmdoa.m_hitLineFrontCountW = m_hitLineFrontWallData.Count - hitLineFrontWC;
        tmdoa.m_hitLineFrontCountC = m_hitLineFrontCeilingData.Count - hitLineFrontCC;
        tmdoa.m_hitLineBackCountF = m_hitLineBackFloorData.Count - hitLineBackFC;
        tmdoa.m_hitLineBackCountW = m_hitLineBackWallData.Count - hitLineBackWC;
        tmdoa.m_hitLineBackCountC = m_hitLineBackCeilingData.Count - hitLineBackCC;
        tmdoa.m_hitLineGuardCount = m_hitLineGuardData.Count - hitLineGC;

        m_tileMapAreaList.Add(tmdoa);

        // Counting this file keeps later calls on the append path.
        this.m_filecount++;
    }
}
