/*
 * Keeps ticker messages in a static list with a static cursor. create rebuilds the list from JSON,
 * adding each "stable" entry as type 0 and then each "news" entry as type 1, each from its "text"
 * field. getNowTelop returns the entry at the cursor, or a type 2 placeholder saying there is no
 * telop data when the cursor is past the end. getNextTelop advances the cursor and wraps it to 0.
 * init or create must run before either getter, because the list is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

/**
    @brief テロップのデータ管理
 */
public class TelopManager
{
	//フィールド
	public static List<TelopData> m_telopList;
	//メソッド
	public TelopManager(){}
	public static int m_index=0;//配列のカレント
	/**
	    @brief 初期化
	 */
	public static void init()
	{
		m_index=0;
		m_telopList = new List<TelopData>();
	}
	/**
	    @brief JSON→データへ
	 */
	public static void create(JSONObject jo)
	{
		// Calling init first discards earlier entries and resets the cursor to 0.
		init();
		JSONObject obj = jo;
		TelopData data = null;
		JSONObject stableObj = obj.GetField("stable");
		JSONObject newsObj   = obj.GetField("news");
		int num = 0;
		
		//文章データ(stable)
		if(stableObj!=null)
		{
			num = stableObj.Count;
			for(int i=0;i<num;i++)
			{
				data = new TelopData();
				data.m_type=0;
				data.m_str =stableObj[i].GetField("text").str;
				m_telopList.Add(data);
			}
		}
		//文章データ(news)
		if(newsObj!=null)
		{
			num = newsObj.Count;
			for(int i=0;i<num;i++)
			{
				data = new TelopData();
				data.m_type=1;
				data.m_str =newsObj[i].GetField("text").str;
				m_telopList.Add(data);
			}
		}
	}
	/**
	    @brief 現在のテロップを返す
	 */
	public static TelopData getNowTelop()
	{
		if(m_telopList.Count>m_index){
			return m_telopList[m_index];
		}
		TelopData data = new TelopData();
		data.m_type = 2;
		data.m_str  = "テロップ情報が１つもありません。";
		return data;
	}
	/**
	    @brief 次のテロップを返す
	 */
	public static TelopData getNextTelop()
	{
		// Example: with 3 entries and index 2, the cursor becomes 3, fails the bound check, wraps
		// to 0 and returns the first entry. With an empty list, the call returns the placeholder.
		m_index++;
		if(m_telopList.Count>m_index){
			return m_telopList[m_index];
		}
		m_index=0;
		return getNowTelop();
	}
}
