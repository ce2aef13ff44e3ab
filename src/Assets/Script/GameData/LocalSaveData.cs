/*
 * Keeps five save records in static fields and stores each as its own encrypted file under a save
 * directory resolved through FileManager.getMountPathPersistent. Saving turns a record into JSON
 * with JsonUtility, frames and pads the string, encrypts it with Cording.encryptRJ256 and writes a
 * 4-byte length before the encrypted bytes. Loading reverses those steps and rejects any file
 * whose length does not match. The user and config records also keep a "bu" copy that loading
 * falls back on and copies back over the main file. The add and set helpers change only the
 * records in memory, so a matching save_* call is needed to keep their changes.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/**
 * data  
 */
public class LocalSaveData
{
	/**
	 * save path	 
	 */
	public static string PATH_SAVE_DIR = "SaveData";
	/// <summary>
	/// These paths are built from PATH_SAVE_DIR when the class initializes, so assigning
	/// PATH_SAVE_DIR alone leaves them pointing at the old directory; changeSaveDirectory rebuilds
	/// all five together.
	/// </summary>
	public static string PATH_SAVE_FILE_USER = PATH_SAVE_DIR + "/savedataA";
	public static string PATH_SAVE_FILE_CONFIG = PATH_SAVE_DIR + "/savedataB";
	public static string PATH_SAVE_FILE_COLLECTION = PATH_SAVE_DIR + "/savedataC";
	public static string PATH_SAVE_FILE_TIMESTAMP = PATH_SAVE_DIR + "/savedataD";
	public static string PATH_SAVE_FILE_MISSION = PATH_SAVE_DIR + "/savedataE";

	/**
	 * save data	 
	 */
	public static BRSaveDataA SAVE_DATA_USER = new BRSaveDataA ();
	public static BRSaveDataB SAVE_DATA_CONFIG = new BRSaveDataB ();
	public static BRSaveDataC SAVE_DATA_COLLECTION = new BRSaveDataC ();
	public static BRSaveDataD SAVE_DATA_TIMESTAMP = new BRSaveDataD ();
	public static BRSaveDataE SAVE_DATA_MISSION = new BRSaveDataE ();

	/// <summary>
	/// Set only by load_all, even when some of its loads fail, and cleared by init; checkDataLoad
	/// reports it.
	/// </summary>
	public static bool LOAD_FLAG = false;

	public static void init ()
	{
		// Fresh instances discard all progress held in memory but leave the files alone, which is
		// why delete_all removes the files first and then calls this.
		SAVE_DATA_USER = new BRSaveDataA ();
		SAVE_DATA_CONFIG = new BRSaveDataB ();
		SAVE_DATA_COLLECTION = new BRSaveDataC ();
		SAVE_DATA_TIMESTAMP = new BRSaveDataD ();
		SAVE_DATA_MISSION = new BRSaveDataE ();
		LOAD_FLAG = false;
	}

	public static void changeSaveDirectory (string dir)
	{
		// For example, dir "Slot2" gives "Slot2/savedataA"; files already written under the
		// previous directory stay where they are.
		PATH_SAVE_DIR = dir;
		PATH_SAVE_FILE_USER = PATH_SAVE_DIR + "/savedataA";
		PATH_SAVE_FILE_CONFIG = PATH_SAVE_DIR + "/savedataB";
		PATH_SAVE_FILE_COLLECTION = PATH_SAVE_DIR + "/savedataC";
		PATH_SAVE_FILE_TIMESTAMP = PATH_SAVE_DIR + "/savedataD";
		PATH_SAVE_FILE_MISSION = PATH_SAVE_DIR + "/savedataE";
	}

	/**
	 * check data load	 
	 */
	public static bool checkDataLoad ()
	{
		if (!LOAD_FLAG)
			return false;

		return true;
	}

	/**
	 * load all data	 
	 */
	public static void load_all ()
	{
		// Each load's result is ignored, so a missing or rejected file leaves that record as it
		// was before, and LOAD_FLAG still becomes true.
		load_user ();
		load_config ();
		load_collection ();
		load_timestamp ();
		load_mission ();
		LOAD_FLAG = true;
	}

	/**
	 * delete all data	 
	 */
	public static void delete_all ()
	{
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_USER));
		// Only the user and config records are written with a "bu" backup, so only those two need
		// a second delete.
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_USER + "bu"));
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_CONFIG));
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_CONFIG + "bu"));
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_COLLECTION));
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_TIMESTAMP));
		FileManager.deleteFile (FileManager.getMountPathPersistent (PATH_SAVE_FILE_MISSION));
		init ();
	}



	/**
	 * save check	 
	 */
	public static bool checkData_user ()
	{
		// Checks only that the file exists; a file that fails the size check or decryption still
		// returns true here.
		if (!File.Exists (FileManager.getMountPathPersistent (PATH_SAVE_FILE_USER)))
			return false;

		return true;
	}

	/**
	 *  save data	 
	 */
	public static bool save_user ()
	{
		// The main file is written before the backup, so if the main write fails the method
		// returns early and the previous backup is left as it was.
		var json = JsonUtility.ToJson (SAVE_DATA_USER);
		if (json == null)
			return false;

		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_USER, json))
			return false;

		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_USER + "bu", json)) // save backup
			return false;

		return true;
	}
	/**
	 *  load data	 
	 */
	public static bool load_user ()
	{
		DebugLog.Log ("読み込み開始 : " + PATH_SAVE_FILE_USER);
		// A null result covers a missing file, a length mismatch and any read or decrypt exception
		// alike.
		string json = loadFileStreamJsonStr (PATH_SAVE_FILE_USER);
		if (json == null) {
			json = loadFileStreamJsonStr (PATH_SAVE_FILE_USER + "bu");
			DebugLog.Log ("元ファイル不正によりバックアップを確認");
			if (json != null) {
				// Rewrites the main file from the readable backup so the next load finds it
				// directly; the result of this write is not checked.
				saveFileStreamJsonStr (PATH_SAVE_FILE_USER, json);	// backup save	
				DebugLog.Log ("バックアップより復元");
			}
		}
		if (json == null) {
			DebugLog.Log ("読み込み失敗");
			return false;
		}

		// FromJson creates a new object, so any reference to the previous SAVE_DATA_USER held
		// elsewhere still points to the old instance.
		SAVE_DATA_USER = JsonUtility.FromJson<BRSaveDataA> (json);
		DebugLog.Log ("読み込み成功");
		return true;
	}



	/**
	 * save check	 
	 */
	public static bool checkData_config ()
	{
		if (!File.Exists (FileManager.getMountPathPersistent (PATH_SAVE_FILE_CONFIG)))
			return false;

		return true;
	}

	/**
	 *  save data	 
	 */
	public static bool save_config ()
	{
		// Copies the nine sort slots from UserInfo into the record before serializing; both pairs
		// of arrays must have at least nine entries or the indexing throws.
		for (int i = 0; i < 9; i++) {
			SAVE_DATA_CONFIG.Sort_category [i] = UserInfo.SORT_LIST_CATEGORY [i];
			SAVE_DATA_CONFIG.Sort_ud [i] = UserInfo.SORT_LIST_UD [i];
		}

		var json = JsonUtility.ToJson (SAVE_DATA_CONFIG);
		if (json == null)
			return false;

		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_CONFIG, json))
			return false;

		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_CONFIG + "bu", json)) // save backup
			return false;

		return true;
	}
	/**
	 *  load data	 
	 */
	public static bool load_config ()
	{
		DebugLog.Log ("読み込み開始 : " + PATH_SAVE_FILE_CONFIG);
		string json = loadFileStreamJsonStr (PATH_SAVE_FILE_CONFIG);
		if (json == null) {
			json = loadFileStreamJsonStr (PATH_SAVE_FILE_CONFIG + "bu");
			DebugLog.Log ("元ファイル不正によりバックアップを確認");
			if (json != null) {
				saveFileStreamJsonStr (PATH_SAVE_FILE_CONFIG, json);	// backup save	
				DebugLog.Log ("バックアップより復元");
			}
		}
		if (json == null) {
			DebugLog.Log ("読み込み失敗");
			return false;
		}

		SAVE_DATA_CONFIG = JsonUtility.FromJson<BRSaveDataB> (json);
		DebugLog.Log ("読み込み成功");


		// A saved record with fewer than nine category entries gets fresh nine-slot arrays seeded
		// from the current UserInfo values, so the copy below leaves those values unchanged; only
		// Sort_category's length is checked, and Sort_ud is taken to match it.
		if (SAVE_DATA_CONFIG.Sort_category.Length < 9) {
			SAVE_DATA_CONFIG.Sort_category = new int[9];
			SAVE_DATA_CONFIG.Sort_ud = new int[9];
			for (int i = 0; i < 9; i++) {
				SAVE_DATA_CONFIG.Sort_category [i] = UserInfo.SORT_LIST_CATEGORY [i];
				SAVE_DATA_CONFIG.Sort_ud [i] = UserInfo.SORT_LIST_UD [i];
			}
		}

		// Runs over the record's length, so UserInfo's arrays must be at least that long.
		for (int i = 0; i < SAVE_DATA_CONFIG.Sort_category.Length; i++) {
			UserInfo.SORT_LIST_CATEGORY [i] = SAVE_DATA_CONFIG.Sort_category [i];
			UserInfo.SORT_LIST_UD [i] = SAVE_DATA_CONFIG.Sort_ud [i];
		}




		return true;
	}



	/**
	 * save check	 
	 */
	public static bool checkData_collection ()
	{
		if (!File.Exists (FileManager.getMountPathPersistent (PATH_SAVE_FILE_COLLECTION)))
			return false;

		return true;
	}

	/**
	 *  save data	 
	 */
	public static bool save_collection ()
	{
		var json = JsonUtility.ToJson (SAVE_DATA_COLLECTION);
		if (json == null)
			return false;

		// The collection record has no backup copy, so load_collection has nothing to fall back on
		// and returns false, keeping the current record.
		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_COLLECTION, json))
			return false;

		return true;
	}
	/**
	 *  load data	 
	 */
	public static bool load_collection ()
	{
		DebugLog.Log ("読み込み開始 : " + PATH_SAVE_FILE_COLLECTION);

		string json = loadFileStreamJsonStr (PATH_SAVE_FILE_COLLECTION);
		if (json == null) {
			DebugLog.Log ("読み込み失敗");
			return false;
		}

		SAVE_DATA_COLLECTION = JsonUtility.FromJson<BRSaveDataC> (json);
		DebugLog.Log ("読み込み成功");
		return true;
	}

	/**
	 * 衣装リスト	 
	 */
	public static List<int> getCollectionConformPList ()
	{
		return SAVE_DATA_COLLECTION.m_conformPList;
	}

	public static List<int> getCollectionConformRList ()
	{
		return SAVE_DATA_COLLECTION.m_conformRList;
	}

	public static int getCollectionCount ()
	{
		// Sum of both lists, e.g. 3 porter ids and 2 rider ids give 5.
		return SAVE_DATA_COLLECTION.m_conformPList.Count + SAVE_DATA_COLLECTION.m_conformRList.Count;
	}

	public static void addCollectionId (int id)
	{
		// The kind is the id divided by 10,000,000 with integer division, e.g. 20000015 gives 2,
		// and it is compared against ITEM_KIND values. An id whose kind matches neither branch is
		// ignored, and an id already in its list returns before adding, so each list holds no
		// duplicates.
		int kind = id / 10000000;
		if (kind == (int)ITEM_KIND.ITEM_PORTER) {
			for (int i = 0; i < SAVE_DATA_COLLECTION.m_conformPList.Count; i++) {
				if (id == SAVE_DATA_COLLECTION.m_conformPList [i])
					return;
			}
			SAVE_DATA_COLLECTION.m_conformPList.Add (id);
		} else if (kind == (int)ITEM_KIND.ITEM_RIDER) {
			for (int i = 0; i < SAVE_DATA_COLLECTION.m_conformRList.Count; i++) {
				if (id == SAVE_DATA_COLLECTION.m_conformRList [i])
					return;
			}
			SAVE_DATA_COLLECTION.m_conformRList.Add (id);
		}
	}

	/// <summary>
	/// Does not look at the id's kind; it searches the porter list only.
	/// </summary>
	public static bool collectionInP (int id)
	{
		for (int i = 0; i < SAVE_DATA_COLLECTION.m_conformPList.Count; i++) {
			if (id == SAVE_DATA_COLLECTION.m_conformPList [i])
				return true;
		}
		return false;
	}

	public static bool collectionInR (int id)
	{
		for (int i = 0; i < SAVE_DATA_COLLECTION.m_conformRList.Count; i++) {
			if (id == SAVE_DATA_COLLECTION.m_conformRList [i])
				return true;
		}
		return false;
	}

	/**
	 * 特訓個別リスト	 
	 */
	public static List<int> getCollectionCheckPList ()
	{
		return SAVE_DATA_COLLECTION.m_checkPList;
	}

	public static List<int> getCollectionCheckRList ()
	{
		return SAVE_DATA_COLLECTION.m_checkRList;
	}

	/// <summary>
	/// Uses the same kind split and duplicate check as addCollectionId, but on the check lists.
	/// </summary>
	public static void addCollectionCheckDetailId (int id)
	{
		int kind = id / 10000000;
		if (kind == (int)ITEM_KIND.ITEM_PORTER) {
			for (int i = 0; i < SAVE_DATA_COLLECTION.m_checkPList.Count; i++) {
				if (id == SAVE_DATA_COLLECTION.m_checkPList [i])
					return;
			}
			SAVE_DATA_COLLECTION.m_checkPList.Add (id);
		} else if (kind == (int)ITEM_KIND.ITEM_RIDER) {
			for (int i = 0; i < SAVE_DATA_COLLECTION.m_checkRList.Count; i++) {
				if (id == SAVE_DATA_COLLECTION.m_checkRList [i])
					return;
			}
			SAVE_DATA_COLLECTION.m_checkRList.Add (id);
		}
	}

	public static int getCollectionCheckDetailCount ()
	{
		return SAVE_DATA_COLLECTION.m_checkPList.Count + SAVE_DATA_COLLECTION.m_checkRList.Count;
	}

	public static bool collectionCheckDetailInP (int id)
	{
		for (int i = 0; i < SAVE_DATA_COLLECTION.m_checkPList.Count; i++) {
			if (id == SAVE_DATA_COLLECTION.m_checkPList [i])
				return true;
		}
		return false;
	}

	public static bool collectionCheckDetailInR (int id)
	{
		for (int i = 0; i < SAVE_DATA_COLLECTION.m_checkRList.Count; i++) {
			if (id == SAVE_DATA_COLLECTION.m_checkRList [i])
				return true;
		}
		return false;
	}

	public static void setCollectionCheckDetailListP (List<int> list)
	{
		// Stores the caller's list object itself, so later changes the caller makes to it show up
		// in the record and in the next save_collection.
		SAVE_DATA_COLLECTION.m_checkPList = list;
	}

	public static void setCollectionCheckDetailListR (List<int> list)
	{
		SAVE_DATA_COLLECTION.m_checkRList = list;
	}





	/**
	 * save check	 
	 */
	public static bool checkData_timestamp ()
	{
		if (!File.Exists (FileManager.getMountPathPersistent (PATH_SAVE_FILE_TIMESTAMP)))
			return false;

		return true;
	}

	/**
	 *  save data	 
	 */
	public static bool save_timestamp ()
	{
		var json = JsonUtility.ToJson (SAVE_DATA_TIMESTAMP);
		if (json == null)
			return false;

		// Like the collection and mission files, the timestamp file is written without a backup.
		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_TIMESTAMP, json))
			return false;

		return true;
	}
	/**
	 *  load data	 
	 */
	public static bool load_timestamp ()
	{
		DebugLog.Log ("読み込み開始 : " + PATH_SAVE_FILE_TIMESTAMP);
		string json = loadFileStreamJsonStr (PATH_SAVE_FILE_TIMESTAMP);
		if (json == null) {
			DebugLog.Log ("読み込み失敗");
			return false;
		}

		SAVE_DATA_TIMESTAMP = JsonUtility.FromJson<BRSaveDataD> (json);
		DebugLog.Log ("読み込み成功");
		return true;
	}

	public static bool checkTstampFriendOpenID (uint id)
	{
		// The null guards make a missing record or list count as "not found" rather than throwing.
		if (SAVE_DATA_TIMESTAMP == null) {
			return false;
		}

		if (SAVE_DATA_TIMESTAMP.m_friendOpenIDList == null) {
			return false;
		}

		for (int i = 0; i < SAVE_DATA_TIMESTAMP.m_friendOpenIDList.Count; i++) {
			if (id == SAVE_DATA_TIMESTAMP.m_friendOpenIDList [i])
				return true;
		}

		return false;
	}

	public static void setTstampFriendOpenIDList (List<uint> list)
	{
		if (SAVE_DATA_TIMESTAMP == null) {
			return;
		}
		// Memory only; save_timestamp has to be called for the list to reach the file.
		SAVE_DATA_TIMESTAMP.m_friendOpenIDList = list;
	}



	/**
	 * save check	 
	 */
	public static bool checkData_mission ()
	{
		if (!File.Exists (FileManager.getMountPathPersistent (PATH_SAVE_FILE_MISSION)))
			return false;

		return true;
	}

	/**
	 *  save data	 
	 */
	public static bool save_mission ()
	{
		var json = JsonUtility.ToJson (SAVE_DATA_MISSION);
		if (json == null)
			return false;
		if (!saveFileStreamJsonStr (PATH_SAVE_FILE_MISSION, json))
			return false;
		return true;
	}
	/**
	 *  load data	 
	 */
	public static bool load_mission ()
	{
		DebugLog.Log ("読み込み開始 : " + PATH_SAVE_FILE_MISSION);
		string json = loadFileStreamJsonStr (PATH_SAVE_FILE_MISSION);
		if (json == null) {
			DebugLog.Log ("読み込み失敗");
			return false;
		}

		SAVE_DATA_MISSION = JsonUtility.FromJson<BRSaveDataE> (json);
		DebugLog.Log ("読み込み成功");
		return true;
	}

	public static int getMissionCount ()
	{
		// Counts only the N list; the completed ids in the C list are tracked separately.
		return SAVE_DATA_MISSION.m_missionNList.Count;
	}

	public static void addMissionId (int id)
	{
		// Linear duplicate check, so adding an id that is already present does nothing.
		for (int i = 0; i < SAVE_DATA_MISSION.m_missionNList.Count; i++) {
			if (id == SAVE_DATA_MISSION.m_missionNList [i])
				return;
		}
		SAVE_DATA_MISSION.m_missionNList.Add (id);
	}

	public static bool checkMissionId (int id)
	{
		for (int i = 0; i < SAVE_DATA_MISSION.m_missionNList.Count; i++) {
			if (id == SAVE_DATA_MISSION.m_missionNList [i])
				return true;
		}
		return false;
	}

	public static void addCompleteMissionId (int id)
	{
		// Independent of the N list: marking an id complete does not add it to m_missionNList.
		for (int i = 0; i < SAVE_DATA_MISSION.m_missionCList.Count; i++) {
			if (id == SAVE_DATA_MISSION.m_missionCList [i])
				return;
		}
		SAVE_DATA_MISSION.m_missionCList.Add (id);
	}

	public static bool checkCompleteMissionId (int id)
	{
		for (int i = 0; i < SAVE_DATA_MISSION.m_missionCList.Count; i++) {
			if (id == SAVE_DATA_MISSION.m_missionCList [i])
				return true;
		}
		return false;
	}














	/**
	 * save data :: string :: json 
	 */
	public static bool saveFileStreamJsonStr (string path, string json)
	{
		// FileStream with FileMode.Create does not create missing directories, so the save
		// directory is made first.
		if (!Directory.Exists (FileManager.getMountPathPersistent (PATH_SAVE_DIR)))
			Directory.CreateDirectory (FileManager.getMountPathPersistent (PATH_SAVE_DIR));


		try {
			MemoryStream s1 = new MemoryStream ();
			BinaryWriter bw = new BinaryWriter (s1);
			// BinaryWriter.Write(string) writes a 7-bit encoded length and then the UTF-8 bytes;
			// on load, ReadString uses that length to stop before the zero padding.
			bw.Write (json);
			// Pads to a multiple of 32 bytes, e.g. a 1-byte length plus 70 bytes of JSON is 71
			// bytes, padded to 96.
			while (s1.Length % 32 != 0) {
				bw.Write ((byte)0);
			}
			bw.Close ();

			byte[] bytes = s1.ToArray ();

			byte[] encryPtBytes = Cording.encryptRJ256 (bytes);
			DebugLog.Log ("LOCAL SAVE SIZE save : " + encryPtBytes.Length);

			FileStream fileStream = new FileStream (FileManager.getMountPathPersistent (path), FileMode.Create, FileAccess.Write);
			BinaryWriter bw2 = new BinaryWriter (fileStream);
			// The 4-byte int length goes first; loadFileStreamJsonStr compares it with the file
			// length minus 4.
			bw2.Write (encryPtBytes.Length);
			bw2.Write (encryPtBytes);
			bw2.Close ();
		} catch (System.Exception ex) {
			DebugLog.Log ("Exception : " + ex);
			return false;
		}

		DebugLog.Log ("LocalSave Save Success : " + path);

		return true;
	}

	/**
	 * load data :: string :: json 
	 */
	public static string loadFileStreamJsonStr (string path)
	{
		// Returns null for a missing file, a length mismatch or any exception, so callers see a
		// single failure case.
		if (!File.Exists (FileManager.getMountPathPersistent (path))) {
			return null;
		}

		int originalSize = 0;
		int sizeData = 0;
		byte[] srcBytes = null;
		byte[] plainBytes = null;
		string loadJson = null;
		try {
			FileStream fs = new FileStream (FileManager.getMountPathPersistent (path), FileMode.Open, FileAccess.Read);

			BinaryReader br = new BinaryReader (fs);
			// File length minus the 4-byte header, e.g. a 100-byte file leaves 96, which must
			// equal the stored length.
			sizeData = (int)fs.Length - 4/* size info*/;
			originalSize = br.ReadInt32 ();

			DebugLog.Log ("LOCAL SAVE SIZE load : " + originalSize);

			if (originalSize != sizeData) {
				DebugLog.Log ("LOCAL SAVE SIZE load : " + sizeData);
				br.Close ();
				return null;
			}

			srcBytes = br.ReadBytes (sizeData);
			plainBytes = Cording.decryptRJ256 (srcBytes);

			br.Close ();
			MemoryStream s1 = new MemoryStream (plainBytes);
			br = new BinaryReader (s1);
			// Reads only the length-prefixed string, so the trailing zero padding from saving is
			// ignored.
			loadJson = br.ReadString ();
			br.Close ();
		} catch (System.Exception ex) {
			DebugLog.Log ("Exception : " + ex);
			return null;
		}		

		DebugLog.Log ("LocalSave Load Success");
		return loadJson;
	}


	/**
	 *  new  UUID	 
	 */
	public static bool createNewUUID ()
	{
		System.Guid guid = System.Guid.NewGuid ();
		return true;
	}


	/**
	 * flag	 
	 */
	public static void debugInitFlag ()
	{

	}
}
