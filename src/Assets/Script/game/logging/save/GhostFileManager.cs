/*
 * Turns a recorded ghost run (porter and rider stats, two nine-entry ability arrays and the run's
 * recorded lists) into a versioned binary layout, LZSS-compresses it, and hands it out as Base64
 * text, raw bytes or numbered local files. writeData and readData define that layout, and each
 * encode, decode, save and load path goes through them, so any field added to one must be added to
 * the other at the same position and with the same type. Local saves are per stage, in up to
 * LOCAL_GHOST_MAX slot files: getSaveIndex picks the slot, saveLocal writes a length prefix before
 * the compressed bytes, and loadLocal checks that prefix before decoding. Failures are logged and
 * returned as false or null instead of being thrown.
 */
using System.IO;

/// <summary>
/// ExPorter本体、サポーター情報をバイナリ保存するマネージャ
/// </summary>
public class GhostFileManager
{
    /// <summary>
    /// 最新のファイルバージョン
    /// </summary>
    public const int VERSION = 1;

    /// <summary>
    /// ゴーストデータフォルダ
    /// </summary>
    public const string LOCAL_GHOST_FOLDER = "GhostBank";

    /// <summary>
    /// ゴーストデータ最大数
    /// </summary>
    public const int LOCAL_GHOST_MAX = 9;

    /// <summary>
    /// ExPorter本体、サポーター情報をバイナリ形式で書き込む
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    static bool writeData(BinaryWriter writer, GhostData data)
    {
        // A null writer returns false before anything is written. A null data is not checked here;
        // it throws at data.name inside the try, which is logged and also returns false.
        if (writer == null)
        {
            return false;
        }

        try
        {
            // The version goes first. readData rejects any stream whose first Int32 differs from
            // VERSION, so raising VERSION makes all earlier saves unreadable by this code.
            writer.Write(VERSION);

            // Write(string) stores a length prefix before the characters, and readData reads it
            // back with ReadString.
            writer.Write(data.name);

            RunPorterData pd = data.m_pdata;
            RunRiderData rd = data.m_rdata;
            RunUserAbilityData uad = data.m_uadata;
            // ExPorter
            writer.Write(pd.m_id);
            writer.Write(pd.m_lv);
            writer.Write(pd.m_ability);
            writer.Write(pd.m_kpAdd);
            writer.Write(pd.m_spdAdd);
            writer.Write(pd.m_itemSlot);
            // Only item entries 0 and 1 are stored for each side, so both m_itemID and m_itemCount
            // need at least two elements.
            writer.Write(pd.m_itemID[0]);
            writer.Write(pd.m_itemID[1]);
            writer.Write(pd.m_itemCount[0]);
            writer.Write(pd.m_itemCount[1]);

            // サポーター
            writer.Write(rd.m_id);
            writer.Write(rd.m_lv);
            writer.Write(rd.m_ability);
            writer.Write(rd.m_skillLv);
            writer.Write(rd.m_kpAdd);
            writer.Write(rd.m_itemSlot);
            writer.Write(rd.m_itemID[0]);
            writer.Write(rd.m_itemID[1]);
            writer.Write(rd.m_itemCount[0]);
            writer.Write(rd.m_itemCount[1]);

            // アビリティ
            for (int i = 0; i < 9; i++)
            {
                // Exactly nine user entries and then nine support entries are written. An array
                // shorter than nine throws, and the whole write fails.
                writer.Write(uad.m_user[i]);
            }
            for (int i = 0; i < 9; i++)
            {
                writer.Write(uad.m_support[i]);
            }

            RunnerSaveInfo runnerSaveInfo = data.runnerSaveInfo;
            // readData reads this flag back with ReadByte, so it only round-trips if the field is
            // written as a single byte.
            writer.Write(runnerSaveInfo.m_startDashFlag);

            // ボタン情報
            writer.Write(runnerSaveInfo.m_keyList.Count);
            // Each list is stored as an Int32 count followed by its elements. For example, three
            // keys give a count of 3 and then three values, and an empty list writes only a 0.
            // readData reads the key entries back as bytes.
            for (int i = 0; i < runnerSaveInfo.m_keyList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_keyList[i]);
            }

            // お邪魔情報
            writer.Write(runnerSaveInfo.m_damageCategoryList.Count);
            // The three damage lists each get their own count, so nothing in the format forces
            // them to have the same length.
            for (int i = 0; i < runnerSaveInfo.m_damageCategoryList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_damageCategoryList[i]);
            }
            writer.Write(runnerSaveInfo.m_damagePowList.Count);
            for (int i = 0; i < runnerSaveInfo.m_damagePowList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_damagePowList[i]);
            }
            writer.Write(runnerSaveInfo.m_damageFrameList.Count);
            for (int i = 0; i < runnerSaveInfo.m_damageFrameList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_damageFrameList[i]);
            }

            // スキル情報
            writer.Write(runnerSaveInfo.m_skillUseValueList.Count);
            for (int i = 0; i < runnerSaveInfo.m_skillUseValueList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_skillUseValueList[i]);
            }

            // すこあ獲得情報
            writer.Write(runnerSaveInfo.m_itemGetFrameList.Count);
            for (int i = 0; i < runnerSaveInfo.m_itemGetFrameList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_itemGetFrameList[i]);
            }
            writer.Write(runnerSaveInfo.m_itemGetCategoryList.Count);
            for (int i = 0; i < runnerSaveInfo.m_itemGetCategoryList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_itemGetCategoryList[i]);
            }

            // アイテム使用情報
            writer.Write(runnerSaveInfo.m_itemUseFrameList.Count);
            for (int i = 0; i < runnerSaveInfo.m_itemUseFrameList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_itemUseFrameList[i]);
            }
            writer.Write(runnerSaveInfo.m_itemUseCategoryList.Count);
            for (int i = 0; i < runnerSaveInfo.m_itemUseCategoryList.Count; i++)
            {
                writer.Write(runnerSaveInfo.m_itemUseCategoryList[i]);
            }

            // Closing the writer also closes the underlying MemoryStream. The callers' later
            // ToArray calls still work, because MemoryStream allows ToArray after it is closed.
            writer.Close();
            return true;
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
            return false;
        }
    }

    /// <summary>
    /// ExPorter本体、サポーター情報をバイナリ形式で読み込む
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    static GhostData readData(BinaryReader reader)
    {
        // A null reader gives null, just as a failed read does, so callers cannot tell the two
        // apart.
        if (reader == null)
        {
            return null;
        }
        try
        {
            // ゴーストデータ
            GhostData ghostData = new GhostData();

            // バージョン
            int version = reader.ReadInt32();
            // On a version mismatch the reader is closed and null is returned before any other
            // field is read.
            if(version != VERSION)
            {
                reader.Close();
                return null;
            }

            // 名前
            ghostData.name = reader.ReadString();                

            // The index assignments below need these constructors to have created m_itemID,
            // m_itemCount, m_user and m_support with enough elements; otherwise the read throws
            // and returns null.
            RunPorterData pd = new RunPorterData();
            RunRiderData rd = new RunRiderData();
            RunUserAbilityData uad = new RunUserAbilityData();
            // ExPorter
            pd.m_id = reader.ReadInt32();
            pd.m_lv = reader.ReadInt32();
            pd.m_ability = reader.ReadInt32();
            pd.m_kpAdd = reader.ReadInt32();
            pd.m_spdAdd = reader.ReadInt32();
            pd.m_itemSlot = reader.ReadInt32();
            pd.m_itemID[0] = reader.ReadInt32();
            pd.m_itemID[1] = reader.ReadInt32();
            pd.m_itemCount[0] = reader.ReadInt32();
            pd.m_itemCount[1] = reader.ReadInt32();

            // サポーター
            rd.m_id = reader.ReadInt32();
            rd.m_lv = reader.ReadInt32();
            rd.m_ability = reader.ReadInt32();
            rd.m_skillLv = reader.ReadInt32();
            rd.m_kpAdd = reader.ReadInt32();
            rd.m_itemSlot = reader.ReadInt32();
            rd.m_itemID[0] = reader.ReadInt32();
            rd.m_itemID[1] = reader.ReadInt32();
            rd.m_itemCount[0] = reader.ReadInt32();
            rd.m_itemCount[1] = reader.ReadInt32();

            // アビリティ
            for (int i = 0; i < 9; i++)
            {
                uad.m_user[i] = reader.ReadInt32();
            }
            for (int i = 0; i < 9; i++)
            {
                uad.m_support[i] = reader.ReadInt32();
            }

            ghostData.m_pdata = pd;
            ghostData.m_rdata = rd;
            ghostData.m_uadata = uad;

            RunnerSaveInfo runnerSaveInfo = new RunnerSaveInfo();

            int count = 0;
            // Reads one byte, matching the single byte written for the start-dash flag.
            runnerSaveInfo.m_startDashFlag = reader.ReadByte();
            // The count read here bounds the loop. A count of 0 leaves the list empty.
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Key entries are read as bytes, matching how they were written.
                runnerSaveInfo.m_keyList.Add(reader.ReadByte());
            }

            // お邪魔情報
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_damageCategoryList.Add(reader.ReadInt32());
            }
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_damagePowList.Add(reader.ReadInt32());
            }
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_damageFrameList.Add(reader.ReadInt32());
            }

            // スキル情報
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_skillUseValueList.Add(reader.ReadInt32());
            }

            // すこあ獲得情報
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_itemGetFrameList.Add(reader.ReadInt32());
            }
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_itemGetCategoryList.Add(reader.ReadInt32());
            }

            // すこあ使用情報
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_itemUseFrameList.Add(reader.ReadInt32());
            }
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                runnerSaveInfo.m_itemUseCategoryList.Add(reader.ReadInt32());
            }

            ghostData.runnerSaveInfo = runnerSaveInfo;

            // The reader is closed only on this success path.
            reader.Close();
            return ghostData;
        }
        catch(System.Exception e)
        {
            // A truncated or corrupt stream ends here with an end-of-stream or similar exception,
            // and the method returns null.
            DebugLog.Log("Exception : " + e);
        }
        return null;
    }

    /// <summary>
    /// 指定されたゴースト情報をBase64にエンコードして返す
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string encord_Base64(GhostData data)
    {
        try
        {
            MemoryStream wms = new MemoryStream();
            BinaryWriter wbw = new BinaryWriter(wms);

            // writeData closes wbw, but the compressed copy is taken from wms.ToArray, which still
            // holds the bytes.
            writeData(wbw, data);

            // 圧縮
            byte[] cby = FileManager.compressByteLZSS(wms.ToArray());

            // decord_Base64 reverses these steps in the opposite order: Base64 decode, then
            // decompress, then readData.
            return System.Convert.ToBase64String(cby);
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
            return null;
        }
    }

    /// <summary>
    /// Base64でエンコードされたゴースト情報をデコードして返す
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static GhostData decord_Base64(string data)
    {
        // A null or malformed Base64 string throws inside the try and produces null.
        try
        {            
            // base64からbyte[]に変換
            byte[] cby = System.Convert.FromBase64String(data);

            // 解凍
            byte[] dby = FileManager.decompressByteLZSS(cby);

            MemoryStream rms = new MemoryStream(dby);
            BinaryReader br = new BinaryReader(rms);

            GhostData ghostData = new GhostData();
            // readData can also return null on its own, for example on a version mismatch.
            return readData(br);
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
        }
        return null;
    }

    /// <summary>
    /// 指定されたゴースト情報をバイナリデータにエンコードして返す
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] encord_Binary(GhostData data)
    {
        try
        {
            MemoryStream wms = new MemoryStream();
            BinaryWriter wbw = new BinaryWriter(wms);

            writeData(wbw, data);

            // 圧縮
            byte[] cby = FileManager.compressByteLZSS(wms.ToArray());

            // These are the same compressed bytes that encord_Base64 encodes, with no length
            // prefix. So decord_Binary accepts them, but it cannot read a saveLocal file directly,
            // because that file starts with an extra Int32.
            return cby;
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
            return null;
        }
    }

    /// <summary>
    /// バイナリでエンコードされたゴースト情報をデコードして返す
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static GhostData decord_Binary(byte[] data)
    {
        try
        {
            // 解凍
            byte[] dby = FileManager.decompressByteLZSS(data);

            MemoryStream rms = new MemoryStream(dby);
            BinaryReader br = new BinaryReader(rms);

            GhostData ghostData = new GhostData();
            return readData(br);
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
        }
        return null;
    }

    /// <summary>
    /// ローカルのゴーストデータパスを取得
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string getLocalFilePath(int stage, int id)
    {
        // The stage is padded to three digits and the id to two. For example, stage 5 and id 3
        // give "00503.bin" under GhostBank.
        return FileManager.getMountPathPersistent(LOCAL_GHOST_FOLDER + "/" + string.Format("{0:000}{1:00}.bin", stage, id));
    }

    /// <summary>
    /// 指定されたステージの登録ゴースト数を取得します。
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public static int getLocalCount(int stage)
    {
        // Counts only the run of slots from 0 up to the first missing file. For example, if slots
        // 0, 1 and 3 exist, the result is 2 and slot 3 is not counted.
        for (int i = 0; i < LOCAL_GHOST_MAX; i++)
        {
            if (!checkLocalFile(stage, i))
            {
                return i;
            }
        }
        return LOCAL_GHOST_MAX;
    }

    /// <summary>
    /// ローカルのゴーストデータが存在するか調査
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool checkLocalFile(int stage, int id)
    {
        return File.Exists(getLocalFilePath(stage, id));
    }

    /// <summary>
    /// 保存用のローカルインデックスを取得します
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public static int getSaveIndex(int stage)
    {
        // Returns the first empty slot, so gaps left by removed files are filled before the higher
        // slots.
        for (int i = 0; i < LOCAL_GHOST_MAX; i++)
        {
            if (!checkLocalFile(stage, i))
            {
                return i;
            }
        }

        // When all LOCAL_GHOST_MAX slots are occupied, StMath.random picks a slot index, and that
        // existing file is overwritten.
        return StMath.random(0, LOCAL_GHOST_MAX);
    }

    /// <summary>
    /// ローカルにゴーストを保存する
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool saveLocal(int stage, GhostData data)
    {
        // ゴーストバンクフォルダが存在しない場合は作成する
        if (!Directory.Exists(FileManager.getMountPathPersistent(LOCAL_GHOST_FOLDER)))
        {
            // The folder has to exist before the FileStream below can create a file in it.
            Directory.CreateDirectory(FileManager.getMountPathPersistent(LOCAL_GHOST_FOLDER));
        }

        // The slot is chosen before serialization. If writeData then fails, no file is created or
        // changed.
        int id = getSaveIndex(stage);

        try
        {
            MemoryStream wms = new MemoryStream();
            BinaryWriter wbw = new BinaryWriter(wms);

            // A failed serialization returns false before any file is opened.
            if (!writeData(wbw, data))
            {
                return false;
            }
            // 圧縮
            byte[] cby = FileManager.compressByteLZSS(wms.ToArray());

            // ファイル書き込み
            FileStream fileStream = new FileStream(getLocalFilePath(stage, id), FileMode.Create, FileAccess.Write);
            // FileMode.Create truncates an existing file in the chosen slot. The layout is an
            // Int32 byte count followed by the compressed bytes; for example, 200 compressed bytes
            // make a 204-byte file.
            wbw = new BinaryWriter(fileStream);
            wbw.Write(cby.Length);
            wbw.Write(cby);
            wbw.Close();
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
            return false;
        }
        return true;
    }

    /// <summary>
    /// ローカルからゴーストを読み込む
    /// </summary>
    /// <param name="stage"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GhostData loadLocal(int stage, int id)
    {
        // A missing slot file returns null without opening anything.
        if (!checkLocalFile(stage, id))
        {
            return null;
        }

        int compSize = 0;
        int fileSize = 0;
        byte[] cby = null;

        try
        {
            FileStream fileStream = new FileStream(getLocalFilePath(stage, id), FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fileStream);
            // The expected payload size is the file length minus the 4-byte prefix. For example, a
            // 204-byte file must have a prefix of 200.
            fileSize = (int)fileStream.Length - (int)sizeof(int);

            // 圧縮データサイズを取得する
            compSize = reader.ReadInt32();

            // A prefix that does not match the actual remaining length means the file is truncated
            // or has extra bytes, so it is rejected before decompression.
            if (compSize != fileSize)
            {
                DebugLog.Log("LOCAL SAVE SIZE load : " + fileSize);
                reader.Close();
                return null;
            }

            // 残りをすべて読み込む
            cby = reader.ReadBytes(fileSize);
            reader.Close();

            // 解凍
            byte[] dby = FileManager.decompressByteLZSS(cby);

            MemoryStream rms = new MemoryStream(dby);
            reader = new BinaryReader(rms);

            // The decompressed bytes use the same layout as encord_Binary's input, so they go
            // through the same readData, including its version check.
            return readData(reader);
        }
        catch (System.Exception e)
        {
            DebugLog.Log("Exception : " + e);
        }

        return null;
    }
}
