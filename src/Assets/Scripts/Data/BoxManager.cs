/*
 * Keeps the player's inventory in static lists: porters, riders, normal items, and stackable items
 * whose counts merge by item id. The create methods rebuild a list from a JSON object or string.
 * The add and remove methods adjust lists in place, and the getters expose the lists, single
 * entries and filtered views. The check methods compare counts with UserInfo limits and with a
 * fixed 1000. Every entry carries a reference to master data from DatabaseManager, which
 * updataMasterData re-resolves. The lists start out null, so init or the matching create method
 * must run before anything else reads them.
 */
using UnityEngine;
using System.Collections.Generic;

/* BOXマネージャ */
public class BoxManager
{
	// checkBoxOver の戻り値
	public class BOX_TYPE
	{
		/// <summary>
		/// Constants 0 and 1 match checkBoxOver's "none" and "porter" return values.
		/// </summary>
		public const int NON = 0;
		public const int PORTER = 1;
	}

	/// <summary>
	/// These lists are shared by all callers, and getters return them directly, so any change a
	/// caller makes affects the stored box.
	/// </summary>
	public static	List<BoxDataPorter>		m_porter = null;	/* ポーターBOX */
	public static	List<BoxDataRider>		m_rider;			/* ライダーBOX */
	public static	List<BoxDataItem>		m_item;				/* アイテムBOX( 通常 ) */
	public static	List<BoxDataItemSp>		m_itemSp;			/* アイテムBOX( 一括 ) */
	
	/**
	 * コンストラクタ
	 */
	public BoxManager()
	{
	}
	
	/**
	 * 初期化
	 */
	public static void init()
	{
		m_porter	= new List<BoxDataPorter>();
		m_rider		= new List<BoxDataRider>();
		m_item		= new List<BoxDataItem>();
		m_itemSp	= new List<BoxDataItemSp>();
	}

	/**
	 * ポーターリスト生成
	 */
	public static void createPorter(JSONObject jo)
	{
		// The list is replaced before parsing, so a response without a "porter" field leaves an
		// empty box rather than the old contents.
		m_porter	= new List<BoxDataPorter>();
		JSONObject pd = jo;
		BoxDataPorter box = null;
		
		JSONObject porter = pd.GetField("porter");
		JSONObject data = null;
		
		if( porter == null )	return;
		
		for(int i = 0; i < porter.Count; i++)
		{
			data = porter[i];
			box = new BoxDataPorter();
			box.m_boxID		= (ulong)data.GetField("pb_id").n;
			box.m_id		= (int)data.GetField("po_id").n;
			box.m_lv		= (int)data.GetField("level").n;
			box.m_exp		= (int)data.GetField("exp").n;
			box.m_itemSlot	= (int)data.GetField("item").n;
			box.m_ability	= (int)data.GetField("ability").n;
			box.m_plusSpeed	= (int)data.GetField("speedadd").n;
			box.m_plusKP	= (int)data.GetField("kpadd").n;
			box.m_lock		= (int)data.GetField("lock").n;
			box.m_time		= (long)data.GetField("create").n;
			// Master data is looked up by the parsed id and stored on each entry.
			box.m_mdata		= DatabaseManager.getPorter(box.m_id);
			m_porter.Add(box);
		}
	}
	
	public static void createPorter(string data)
	{
		// The string overload parses the text into a JSONObject and delegates to the overload
		// above.
		JSONObject pd = new JSONObject(data,-2,false,false);
		createPorter(pd);
	}

	/**
	 * ライダーリスト生成
	 */
	public static void createRider(JSONObject jo)
	{
		// Rebuilds the rider box the same way as createPorter, using the "rider" array.
		m_rider	= new List<BoxDataRider>();
		JSONObject rd = jo;
		BoxDataRider box = null;
		
		JSONObject rider = rd.GetField("rider");
		JSONObject data = null;
		
		if( rider == null )	return;
		
		for(int i = 0; i < rider.Count; i++)
		{
			data = rider[i];
			box = new BoxDataRider();
			box.m_boxID		= (ulong)data.GetField("rb_id").n;
			box.m_id		= (int)data.GetField("ri_id").n;
			box.m_lv		= (int)data.GetField("level").n;
			box.m_exp		= (int)data.GetField("exp").n;
			box.m_itemSlot	= (int)data.GetField("item").n;
			box.m_ability	= (int)data.GetField("ability").n;
			box.m_plusKP	= (int)data.GetField("kpadd").n;
			box.m_skillLv	= (int)data.GetField("skilllv").n;
			box.m_lock		= (int)data.GetField("lock").n;
			box.m_time		= (long)data.GetField("create").n;
			box.m_mdata		= DatabaseManager.getRider(box.m_id);
			m_rider.Add(box);
		}
	}
	
	public static void createRider(string data)
	{
		JSONObject rd = new JSONObject(data,-2,false,false);
		createRider(rd);
	}
	
	/**
	 * アイテムボックスリスト生成
	 */
	public static void createItem(JSONObject jo)
	{
		// Rebuilds the item box from the "itembox" array. A missing array leaves the box empty.
		m_item = new List<BoxDataItem>();
		JSONObject itd = jo;
		BoxDataItem box = null;
		
		JSONObject item = itd.GetField("itembox");
		JSONObject data = null;
		
		if( item == null )	return;
		
		for(int i = 0; i < item.Count; i++)
		{
			data = item[i];
			box		= new BoxDataItem();
			box.m_boxID	= (ulong)data.GetField("ib_id").n;
			box.m_kind	= (int)data.GetField("kind").n;
			box.m_id	= (int)data.GetField("iid").n;
			box.m_tou	= (int)data.GetField("tou").n;
			box.m_time	= (long)data.GetField("create").n;
			box.m_mdata	= DatabaseManager.getItem(box.m_id);
			m_item.Add(box);
		}
	}
	
	public static void createItem(string data)
	{
		JSONObject itd = new JSONObject(data,-2,false,false);
		createItem(itd);
	}
	
	/**
	 * アイテムボックス(一括)リスト生成
	 */
	public static void createItemSp(JSONObject jo)
	{
		// Starting from an empty list means merging below only combines entries within this
		// response.
		m_itemSp = new List<BoxDataItemSp>();
		JSONObject itd = jo;
		BoxDataItemSp box = null;
		
		JSONObject itemsp = itd.GetField("items");
		JSONObject data = null;
		
		if( itemsp == null )	return;
		
		for(int i = 0; i < itemsp.Count; i++)
		{
			data = itemsp[i];
			
			box			= new BoxDataItemSp();
			box.m_id	= (int)data.GetField("iid").n;
			box.m_num	= (int)data.GetField("num").n;
			box.m_time	= (int)data.GetField("create").n;
			box.m_mdata	= DatabaseManager.getItem(box.m_id);
			// Adding through addItemSp with timestampFlag false merges duplicate ids by summing
			// num and keeps the parsed create time of the first one. Entries with num 0 are
			// dropped.
			addItemSp(box, false);
		}
	}
	
	public static void createItemSp(string data)
	{
		JSONObject itd = new JSONObject(data,-2,false,false);
		createItemSp(itd);
	}

	/**
	 * ポーターをリストに追加
	 */
	public static void addPorter(BoxDataPorter data)
	{
		// Missing master data is filled from the id. An m_time of 0 marks a newly obtained porter:
		// it is stamped with the current UTC time, and m_collection is set to 1 on the master
		// record itself.
		if(data.m_mdata == null)
		{
			data.m_mdata	= DatabaseManager.getPorter(data.m_id);
		}
		if(data.m_time == 0)
		{
			data.m_time		= UserInfo.getUnixUtcTimeNow();
			data.m_mdata.m_collection = 1;
		}
		m_porter.Add(data);
	}
	
	/**
	 * ライダーをリストに追加
	 */
	public static void addRider(BoxDataRider data)
	{
		// Rider version of addPorter, with the same rule for master data and the zero m_time.
		if(data.m_mdata == null)
		{
			data.m_mdata	= DatabaseManager.getRider(data.m_id);
		}
		if(data.m_time == 0)
		{
			data.m_time		= UserInfo.getUnixUtcTimeNow();
			data.m_mdata.m_collection = 1;
		}
		m_rider.Add(data);
	}
	
	public static void addItem(BoxDataItem data)
	{
		// Same as addPorter, without setting the collection flag.
		if(data.m_mdata == null) data.m_mdata = DatabaseManager.getItem(data.m_id);
		if(data.m_time == 0) data.m_time = UserInfo.getUnixUtcTimeNow();
		m_item.Add(data);
	}
	
	public static void addItemSp(BoxDataItemSp data, bool timestampFlag = true)
	{
		// A count of 0 is ignored. An existing id absorbs the count, and the time is refreshed
		// when timestampFlag is set. Example: an entry with 3 plus an add of 2 becomes 5, and no
		// new entry is created.
		if(data.m_num == 0) return;
		
		for(int i = 0; i < m_itemSp.Count; i++)
		{
			if(m_itemSp[i].m_id == data.m_id)
			{
				m_itemSp[i].m_num += data.m_num;
				if(timestampFlag) m_itemSp[i].m_time = UserInfo.getUnixUtcTimeNow();
				return;
			}
		}
		
		if(data.m_mdata == null) data.m_mdata = DatabaseManager.getItem(data.m_id);
		if(timestampFlag) data.m_time = UserInfo.getUnixUtcTimeNow();
		m_itemSp.Add(data);
	}
	
	public static void addItemSp(int id, int num, bool timestampFlag = true)
	{
		// Builds a fresh entry with master data and then goes through the merge logic above.
		BoxDataItemSp box	= new BoxDataItemSp();
		box.m_id	= id;
		box.m_num	= num;
		box.m_mdata	= DatabaseManager.getItem(box.m_id);
		addItemSp(box, timestampFlag);
	}
	
	/**
	 * ポーター削除
	 */
	public static void removePorter(BoxDataPorter data)
	{
		// Matches by m_boxID rather than by reference, and removes only the first match; an
		// unknown box id changes nothing.
		for(int i = 0; i < m_porter.Count; i++)
		{
			if(m_porter[i].m_boxID == data.m_boxID)
			{
				m_porter.RemoveAt(i); break;
			}
		}
	}
	
	/**
	 * ライダー削除
	 */
	public static void removeRider(BoxDataRider data)
	{
		for(int i = 0; i < m_rider.Count; i++)
		{
			if(m_rider[i].m_boxID == data.m_boxID)
			{
				m_rider.RemoveAt(i); break;
			}
		}
	}
	
	public static void removeItem(BoxDataItem data)
	{
		for(int i = 0; i < m_item.Count; i++)
		{
			if(m_item[i].m_boxID == data.m_boxID)
			{
				m_item.RemoveAt(i); break;
			}
		}
	}
	
	/// <summary>
	/// Subtracts num from the matching id and removes the entry at or below zero. Example: 3 minus
	/// 5 gives -2, which is set to 0 and removed. An unknown id changes nothing.
	/// </summary>
	public static void removeItemSp(int id, int num)
	{
		for(int i = 0; i < m_itemSp.Count; i++)
		{
			if(m_itemSp[i].m_id == id)
			{
				m_itemSp[i].m_num -= num;
				if(m_itemSp[i].m_num <= 0)
				{
					m_itemSp[i].m_num = 0;
					m_itemSp.RemoveAt(i);
				}
				break;
			}
		}
	}
	
	/**
	 * ポーターをリストから取り出す
	 */
	public static List<BoxDataPorter> getPorter()			{ return m_porter; }		
	/// <summary>
	/// The index getters use the List indexer, so an out-of-range index throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static BoxDataPorter getPorter(int index)		{ return m_porter[index]; }
	/// <summary>
	/// Linear search by box id; returns the first match or null.
	/// </summary>
	public static BoxDataPorter getPorterBoxID(ulong boxID)
	{
		for(int i=0; i<m_porter.Count; i++)
			if(m_porter[i].m_boxID == boxID) return m_porter[i];
		return null;
	}
	
	/**
	 * ライダーをリストから取り出す
	 */
	public static List<BoxDataRider> getRider()				{ return m_rider; }
	public static BoxDataRider getRider(int index)			{ return m_rider[index]; }
	public static BoxDataRider getRiderBoxID(ulong boxID)
	{
		for(int i=0; i<m_rider.Count; i++)
			if(m_rider[i].m_boxID == boxID) return m_rider[i];
		return null;
	}
	
	public static List<BoxDataItem> getItem()				{ return m_item; }
	public static BoxDataItem getItem(int index)			{ return m_item[index]; }
	public static BoxDataItem getItemBoxID(ulong boxID)
	{
		for(int i=0; i<m_item.Count; i++)
			if(m_item[i].m_boxID == boxID) return m_item[i];
		return null;
	}
	/// <summary>
	/// Porter materials are ETC items with m_flag 1, and getItemRiderMaterial selects m_flag 2.
	/// Entries without master data are skipped.
	/// </summary>
	public static List<BoxDataItem> getItemPorterMaterial()
	{
		List<BoxDataItem> res = new List<BoxDataItem>();
		ItemData d = null;
		for(int i=0; i<m_item.Count; i++)
		{
			d = m_item[i].m_mdata;
			if(d == null) continue;
			if(d.m_type == ItemData.TYPE.ETC && d.m_flag == 1)
			{
				res.Add(m_item[i]);
			}
		}
		return res;
	}
	
	public static List<BoxDataItem> getItemRiderMaterial()
	{
		List<BoxDataItem> res = new List<BoxDataItem>();
		ItemData d = null;
		for(int i=0; i<m_item.Count; i++)
		{
			d = m_item[i].m_mdata; 
			if(d == null) continue; 
			if(d.m_type == ItemData.TYPE.ETC && d.m_flag == 2)
			{
				res.Add(m_item[i]);
			}
		}
		return res;
	}
	
	/// <summary>
	/// Equipment filters select by master type only: PORTER here, RIDER in getItemRiderEquip.
	/// </summary>
	public static List<BoxDataItem> getItemPorterEquip()
	{
		List<BoxDataItem> res = new List<BoxDataItem>();
		ItemData d = null;
		for(int i=0; i<m_item.Count; i++)
		{
			d = m_item[i].m_mdata;
			if(d == null) continue;
			if(d.m_type == ItemData.TYPE.PORTER)
			{
				res.Add(m_item[i]);
			}
		}
		return res;
	}
	
	public static List<BoxDataItem> getItemRiderEquip()
	{
		List<BoxDataItem> res = new List<BoxDataItem>();
		ItemData d = null;
		for(int i=0; i<m_item.Count; i++)
		{
			d = m_item[i].m_mdata;
			if(d == null) continue;
			if(d.m_type == ItemData.TYPE.RIDER)
			{
				res.Add(m_item[i]);
			}
		}
		return res;
	}
	
	public static List<BoxDataItemSp> getItemSp()	{ return m_itemSp; }
	public static BoxDataItemSp getItemSp(int index){ return m_itemSp[index]; }
	public static BoxDataItemSp getItemSpID(int id)
	{
		for(int i=0; i<m_itemSp.Count; i++)
			if(m_itemSp[i].m_id == id) return m_itemSp[i];
		return null;
	}
	/// <summary>
	/// Selects stackable entries whose master id equals either of the two listed constants. The
	/// second id is also selected by getItemSpRiderMaterial, so such an entry appears in both
	/// lists.
	/// </summary>
	public static List<BoxDataItemSp> getItemSpPorterMaterial()
	{
		List<BoxDataItemSp> res = new List<BoxDataItemSp>();
		ItemData d = null;
		for(int i=0; i<m_itemSp.Count; i++)
		{
			d = m_itemSp[i].m_mdata;
			if(d == null) continue;
			
			if(d.m_id == 30090101)
			{
				res.Add(m_itemSp[i]);
			}
			else if(d.m_id == 30090601)
			{
				res.Add(m_itemSp[i]);
			}
				
		}
		return res;
	}
	
	public static List<BoxDataItemSp> getItemSpRiderMaterial()
	{
		List<BoxDataItemSp> res = new List<BoxDataItemSp>();
		ItemData d = null;
		
		for(int i=0; i<m_itemSp.Count; i++)
		{
			d = m_itemSp[i].m_mdata;
			if(d == null) continue;
			if(d.m_id == 30090601)
			{
				res.Add(m_itemSp[i]);
			}
		}
		return res;
	}
	
	/// <summary>
	/// Sets an absolute count instead of adding. A result at or below zero removes the entry. An
	/// absent id with a nonzero count is added through addItemSp, which stamps the current time.
	/// </summary>
	public static void editItemSp(int id, int num)
	{
		for(int i = 0; i < m_itemSp.Count; i++)
		{
			if(m_itemSp[i].m_id == id)
			{
				m_itemSp[i].m_num = num;
				if(m_itemSp[i].m_num <= 0)
				{
					m_itemSp[i].m_num = 0;
					m_itemSp.RemoveAt(i);
				}
				return;
			}
		}
		
		if(num == 0) return;
		addItemSp(id, num);
	}

	/**
	 * リストのサイズ取得
	 */
	public static int getPorterCount()										{ return m_porter.Count; }
	public static int getRiderCount()										{ return m_rider.Count; }
	public static int getItemCount()										{ return m_item.Count; }
	public static int getItemSpCount()										{ return m_itemSp.Count; }
	
	/// <summary>
	/// The checkOver methods report a full box (count &gt;= limit), while the checkBoxOver methods
	/// report an exceeded box (count &gt; limit). Example with a limit of 100: a count of 100 makes
	/// checkOverPorter true and checkBoxOverPorter false.
	/// </summary>
	public static bool checkOverPorter()
	{
		if(getPorterCount() >= UserInfo.BOX_PORTER_MAX) return true;
		return false;
	}
	
	public static bool checkOverRider()
	{
		if(getRiderCount() >= UserInfo.BOX_RIDER_MAX) return true;
		return false;
	}
	
	public static bool checkOverItem()
	{
		if(getItemCount() >= UserInfo.BOX_ITEM_MAX) return true;
		return false;
	}
	
	/**
	 * BOXの上限チェック
	 */
	public static bool checkOverMaxPorter(int num = 0)
	{
		// Tests the count after adding num against a fixed 1000, whatever the user limit is.
		// Example: 998 + 3 = 1001 gives true.
		if(getPorterCount() + num > 1000) return true;
		return false;
	}
	
	public static bool checkOverMaxRider(int num = 0)
	{
		if(getRiderCount() + num > 1000) return true;
		return false;
	}
	
	public static bool checkOverMaxItem(int num = 0)
	{
		if(getItemCount() + num > 1000) return true;
		return false;
	}

	/**
	 * BOXの枠を超えたかチェック
	 */
	public static bool checkBoxOverPorter()
	{
		if(m_porter.Count > UserInfo.BOX_PORTER_MAX) return true;
		return false;
	}

	public static bool checkBoxOverRider()
	{
		if(m_rider.Count > UserInfo.BOX_RIDER_MAX) return true;
		return false;
	}

	public static bool checkBoxOverItem()
	{
		if(m_item.Count > UserInfo.BOX_ITEM_MAX) return true;
		return false;
	}

	/// <summary>
	/// Returns the first exceeded box in the order porter (1), rider (2), item (3), or 0 when none
	/// is exceeded.
	/// </summary>
	public static int checkBoxOver()
	{
		if(checkBoxOverPorter()) return 1;
		if(checkBoxOverRider()) return 2;
		if(checkBoxOverItem()) return 3;
		
		return 0;
	}

	//BOX上限
	public static string getBoxOverStr(int type = 0)
	{
		string str = string.Empty;
		// The heading uses the "exceeded" wording if any box is over its limit, and otherwise the
		// "reached" wording. Each line below then names a box that is full or over.
		if(checkBoxOverPorter() || checkBoxOverRider() || checkBoxOverItem()) str = "上限を超えているBOXがあります。\n\n";
		else str = "上限に達しているBOXがあります。\n\n";
		
		if(checkBoxOverPorter() || checkOverPorter()) str += "   ・ポーターBOX\n";
		if(checkBoxOverRider() || checkOverRider())   str += "   ・ライダーBOX\n";
		if(checkBoxOverItem() || checkOverItem())     str += "   ・アイテムBOX( 通常 )\n";
		
		return str;
	}
	
	/**
	 * 持ってるキャラorアイテムの個数を取得
	 */
	public static int getPossessionCount(int id)
	{
		// The leading digit group selects the list. Example: 20012345 / 10000000 = 2, which means
		// riders. Types 1 and 2 and the fallback count matching entries. Type 3 returns the stored
		// m_num of the first matching stackable entry. Any other type, including 0, counts normal
		// items.
		int type = id / 10000000; //何コンテンツか
		int res = 0;
		if(type == 1) //ポーター
		{
			for(int i = 0; i < m_porter.Count; i++)
			{
				if(id == m_porter[i].m_id) res++;
			}
		}
		else if(type == 2) //ライダー
		{
			for(int i = 0; i < m_rider.Count; i++)
			{
				if(id == m_rider[i].m_id) res++;
			}
		}
		else if(type == 3) //アイテム一括
		{
			for(int i = 0; i < m_itemSp.Count; i++)
			{
				if(id == m_itemSp[i].m_id)
				{
					res = m_itemSp[i].m_num;
					break;
				}
			}
		}
		else
		{
			for(int i = 0; i < m_item.Count; i++)
			{
				if(id == m_item[i].m_id) res++;
			}
		}
		return res;
	}

	/**
	 * BOX内のマスターデータ更新
	 */
	public static void updataMasterData()
	{
		// Replaces the master data reference of every entry in all four lists with whatever
		// DatabaseManager currently returns for its id.
		int len = 0;
		len = m_porter.Count;
		for(int i = 0; i < len; i++)
		{
			m_porter[i].m_mdata = DatabaseManager.getPorter(m_porter[i].m_id);
		}
		len = m_rider.Count;
		for(int i = 0; i < len; i++)
		{
			m_rider[i].m_mdata = DatabaseManager.getRider(m_rider[i].m_id);
		}
		len = m_item.Count;
		for(int i = 0; i < len; i++)
		{
			m_item[i].m_mdata = DatabaseManager.getItem(m_item[i].m_id);
		}
		len = m_itemSp.Count;
		for(int i = 0; i < len; i++)
		{
			m_itemSp[i].m_mdata = DatabaseManager.getItem(m_itemSp[i].m_id);
		}
	}
}
