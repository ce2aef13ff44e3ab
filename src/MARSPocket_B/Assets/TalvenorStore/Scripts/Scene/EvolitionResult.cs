/*------------------------------------------------------------*/
/** 進化対象ポーター＆ライダー格納クラス
 * @brief  
 * @attention 
 * @par   経過
 * 2014/02/10 作成
 */
/*------------------------------------------------------------*/
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System;

/*------------------------------------------------------------*/
/* クラス定義                                                 */
/*------------------------------------------------------------*/
public class EvolutionTarget
{
    /// <summary>
    /// Holds a porter, a rider and a list of ints. init clears all three, replacing the list rather
    /// than emptying it.
    /// </summary>
    public BoxDataPorter     m_porter;
	public BoxDataRider		m_rider;
    public List< int >	m_itemList = new List< int>();
    public EvolutionTarget()
    {
    }
    public void init()
    {
		m_porter			= null;
		m_rider				= null;
        m_itemList = new List< int >();
    }
}

/// <summary>
/// create fills these fields from an evolution reply, and reflectItem applies the items and removes
/// the material porters and riders.
/// </summary>
public class EvolitionResult
{
    public int m_evolID_P = 0;
    public int m_evolID_R = 0;
    public int m_skillLv = 0;
    public List<int> m_itemIDList = new List<int>();
    public List<int> m_itemCountList = new List<int>();

	public EvolitionResult()
	{
	}

    public void create( JSONObject json )
    {
        JSONObject items = json.GetField("items");
        if( items != null )
        {
			// Each key of items is an item ID as text and its value is the count, stored in two
			// parallel lists: {"101":3} adds ID 101 with count 3. A non-numeric key makes
			// int.Parse throw. Calling create again appends rather than replaces.
			List<String> keys = items.keys;

            for (int ii = 0; ii < keys.Count; ++ii)
            {
                m_itemIDList.Add(int.Parse(keys[ii]));
                m_itemCountList.Add( (int)items.GetField(keys[ii]).n );
            }
        }

        // Each field is applied only when present; otherwise the previous value stays. gold
        // overwrites UserInfo.MONEY directly.
        if (json.GetField("po_id") != null)
        {
            m_evolID_P = (int)json.GetField("po_id").n;
        }

        if (json.GetField("ri_id") != null)
        {
            m_evolID_R = (int)json.GetField("ri_id").n;
        }

        if (json.GetField("skilllv") != null)
        {
            m_skillLv = (int)json.GetField("skilllv").n;
        }

        if (json.GetField("gold") != null)
        {
            UserInfo.MONEY = (int)json.GetField("gold").n;
        }
    }

    public void reflectItem()
    {
        // Reads both lists by the same index; create always adds to them together, so their
        // lengths match.
        for (int ii = 0; ii < m_itemIDList.Count; ++ii)
        {
            // ① ：アイテムIDから、アイテム種別を取得しておく
            // ② ：種別から、対象リストを取得する
            // ③ ：アイテムIDと対象IDが同じものを探し、数量を入れ替える(ないなら新規作成する)
            BoxManager.editItemSp(m_itemIDList[ii], m_itemCountList[ii] );
        }

        // 飼育使用したアイテムを削除
        for (int ii = 0; ii < 5; ++ii)
        {
            // There are five material slots. A slot's rider is removed only when that slot has no
            // porter, and then all slots are reset.
            if (ListSceneManager.m_evolMaterialPorter[ii] != null)
            {
                BoxManager.removePorter(ListSceneManager.m_evolMaterialPorter[ii]);
            }
            else if (ListSceneManager.m_evolMaterialRider[ii] != null)
            {
                BoxManager.removeRider(ListSceneManager.m_evolMaterialRider[ii]);
            }
        }
        ListSceneManager.resetEvolMaterial();
    }

}
