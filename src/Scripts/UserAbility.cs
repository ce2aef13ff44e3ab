/*
 * Keeps static lists of the abilities the user owns, which of them are placed on the board, and
 * which remain free to place. createUserAbility rebuilds all of them from a JSON object. Owned
 * abilities come from the database by rank and from an explicit id list, placements come from an
 * id-to-place map, and the free list is owned minus placed. The same call derives how many slots
 * may still be opened, from the rank and an unopened-slot bit mask. The lookups read m_user, so
 * createUserAbility must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserAbilitySetData{
	public int m_id = 0;
	public int m_place = 0;
}

public class UserAbilityManager{

	public enum MODE{
		NORMAL,//ステータスのみ表示
		/// <summary>
		/// PASSIVE is an alias of NORMAL, so SET, which follows it, still takes the value 1.
		/// </summary>
		PASSIVE = NORMAL,
		SET,//アビリティの装着
		MOVE,//開放用の場所に動かす
		OPEN,//アビリティの解放
		MAX
	};

	public static List<UserAbilityData> m_user = null;//ユーザーが持ってるID
	public static List<UserAbilityData> m_data = null;//装着用のアビリティのデータ
	public static List<UserAbilitySetData> m_setData = null;//盤面上のアビリティリスト

	public static int m_uafr = 0;//解放されていない場所のビット
	public static int m_openMax = 0;//解放できる箇所の最大値
	public static int m_openNum = 0;//解放できる箇所の数

	public static UserAbilityManager.MODE m_mode = UserAbilityManager.MODE.NORMAL;
	public static float m_animeTime = 0.0f;//自由に使える開放とかセットとか切り替えようのアニメ時間
	public static Vector2 m_SetPieceBasePos = new Vector2();//アビリティセット用の箇所のポジション初期値
	public static void init(){
		m_user = new List<UserAbilityData>();
		m_data = new List<UserAbilityData>();
		m_setData = new List<UserAbilitySetData>();
	}
	public static void createUserAbility(JSONObject jo){
		// init replaces all three lists, so each call rebuilds from scratch rather than appending.
		init ();
		List<UserAbilityData> list = DatabaseManager.m_userAbilityDB;
		for(int i = 0; i < list.Count; i ++){
			// A database ability counts as owned when its rank is non-zero and at most
			// UserInfo.RANK; rank 0 entries can enter only through the exua list.
			if(list[i].m_rank != 0 && list[i].m_rank <= UserInfo.RANK){
				m_user.Add(list[i]);
			}
		}
		JSONObject json = jo;
		string str = string.Empty;
		if(json.GetField("exua")){
			str = json.GetField("exua").str;
			// exua is a comma-separated id list, and each piece must parse as an int. Ids already
			// owned or absent from the database are skipped, so a repeated id is added once.
			string[] ids = str.Split(',');
			int _id = 0;
			for(int i = 0; i < ids.Length; i ++){
				_id = int.Parse(ids[i]);
				if(!checkHaveUser(_id) && DatabaseManager.getUserAbilityData(_id) != null){
					m_user.Add(DatabaseManager.getUserAbilityData(_id));
				}
			}
		}
		if(json.GetField ("ua")){
			JSONObject jList = json.GetField("ua");
			UserAbilitySetData tmpData = null;
			List<string> keys = new List<string>();
			keys = jList.keys;
			// Each key of ua is an ability id, and its numeric value is the board place that
			// ability occupies.
			for(int i = 0; i < jList.Count; i ++){
				tmpData = new UserAbilitySetData();
				tmpData.m_id = int.Parse(keys[i]);
				tmpData.m_place = (int)jList.GetField(keys[i]).n;
				m_setData.Add(tmpData);
			}
		}
		UserAbilityData tmpAbitData = null;
		// m_data receives every owned ability, then loses it again if any placement uses its id,
		// so only unplaced abilities remain.
		for(int i = 0; i < m_user.Count; i ++){
			tmpAbitData = m_user[i];
			m_data.Add(tmpAbitData);
			for(int j = 0; j < m_setData.Count; j ++){
				if(m_user[i].m_id == m_setData[j].m_id){
					m_data.Remove(tmpAbitData);
					break;
				}
			}
		}
		if(json.GetField ("uafr")){
			m_uafr = (int)json.GetField("uafr").n;
		}

		//開放箇所の最大解放数を確定
		if(UserInfo.RANK < 5){
			m_openMax = 1;
		}
		else if(UserInfo.RANK < 10){
			m_openMax = 2;
		}
		else if(UserInfo.RANK < 15){
			m_openMax = 3;
		}
		else if(UserInfo.RANK < 20){
			m_openMax = 4;
		}
		else if(UserInfo.RANK < 25){
			m_openMax = 5;
		}
		else if(UserInfo.RANK < 30){
			m_openMax = 6;
		}
		else if(UserInfo.RANK < 40){
			m_openMax = 7;
		}
		else if(UserInfo.RANK < 50){
			m_openMax = 8;
		}
		else{
			m_openMax = 9;
		}
		int hitCount = 0;
		// Counts the set bits of m_uafr. For example, rank 12 gives m_openMax 3, and m_uafr 5
		// (binary 101) has 2 set bits, so m_openNum becomes 1; the result is clamped at 0.
		for(int i = m_uafr; i != 0; i >>= 1){
			if((i & 1) == 1){
				hitCount ++;
			}
		}
		m_openNum = m_openMax - hitCount;
		if(m_openNum < 0){
			m_openNum = 0;
		}
	}
	public static void createUserAbility(string data){
		JSONObject jo = new JSONObject(data,-2,false,false);
		createUserAbility(jo);
	}
	public static UserAbilityData getUserAbility(int id){
		for(int i = 0; i < m_user.Count; i ++){
			if(m_user[i].m_id == id){
				return m_user[i];
			}
		}
		return null;
	}
	public static bool checkHaveUser(int id){
		for(int i = 0; i < m_user.Count; i ++){
			if(id == m_user[i].m_id){
				return true;
			}
		}
		return false;
	}
	public static int getUAShape(int id){
		// The id must be owned, because getUserAbility returns null otherwise and m_shape is read
		// directly.
		byte[] shape = getUserAbility(id).m_shape;
		int shapeB = 0;
		for(int i = 0; i < shape.Length; i ++){
			if(shape[i] == 1){
				// An entry i equal to 1 sets bit 8 - i, so index 0 is the highest bit (256) and
				// index 8 the lowest. For example, shape {1,0,0,0,0,0,0,0,1} gives 257.
				shapeB += 1 << (8 - i);
			}
		}
		return shapeB;
	}
	public static UserAbilityData getUAData(UserAbilitySetData data){
		// Same lookup as getUserAbility, keyed by the placement's id; returns null when that
		// ability is not owned.
		for(int i = 0; i < m_user.Count; i ++){
			if(m_user[i].m_id == data.m_id){
				return m_user[i];
			}
		}
		return null;
	}
}
