/*
 * Parses post-box replies into static lists of ReceiveItem. Pending items are split so that at
 * most LIST_MAX are shown and the rest are held back, while the received history is kept whole.
 * Both loaders share createList and replace their lists on each call.
 */
using System.Collections.Generic;

//--------------------------------------------
// 受取りBOXマネージャ
//--------------------------------------------
public class ReceiveBoxManager
{
	const int LIST_MAX = 200;	// 一度に表示できる件数

	/// <summary>
	/// The lists start empty, so the count getters work before any reply arrives.
	/// </summary>
	public static List<ReceiveItem>	m_receiveList		= new List<ReceiveItem>();	// 未受取り
	public static List<ReceiveItem>	m_receiveKeepList	= new List<ReceiveItem>();	// 表示しきれない未受取り
	public static List<ReceiveItem>	m_receiveHistList	= new List<ReceiveItem>();	// 受取り済み

	//--------------------------------------------
	// 未受取り( getPost.php )
	//--------------------------------------------
	public static void createReceiveList(JSONObject jo)
	{
		List<ReceiveItem> list = createList(jo);
		int num = System.Math.Min(list.Count, LIST_MAX);
		// 250 items give 200 shown and 50 kept. 120 items give 120 shown and an empty kept list,
		// since GetRange accepts a zero count at the end.
		m_receiveList		= list.GetRange(0, num);
		m_receiveKeepList	= list.GetRange(num, list.Count - num);
	}

	//--------------------------------------------
	// 受取り済み( getPostHist.php )
	//--------------------------------------------
	public static void createReceiveHistList(JSONObject jo)
	{
		m_receiveHistList = createList(jo);
	}

	/// <summary>
	/// The pending count covers only the shown part, not m_receiveKeepList.
	/// </summary>
	public static int getReceiveCount()		{ return m_receiveList.Count; }
	public static int getReceiveHistCount()	{ return m_receiveHistList.Count; }

	//--------------------------------------------
	// "data" ( 古い順 ) からリスト生成
	//--------------------------------------------
	static List<ReceiveItem> createList(JSONObject jo)
	{
		List<ReceiveItem> list = new List<ReceiveItem>();
		JSONObject data = jo.GetField("data");
		if(data == null)	return list;

		for(int i = 0; i < data.Count; i++)
		{
			JSONObject d		= data[i];
			ReceiveItem item	= new ReceiveItem();
			item.m_boxID		= (ulong)d.GetField("id").n;
			item.m_id			= (int)d.GetField("iid").n;
			// The kind is the item ID divided by 10000000 with the remainder dropped, so 30000012
			// gives 3.
			item.m_kind			= item.m_id / 10000000;
			item.m_index		= i;
			item.m_name			= d.GetField("name").str;
			item.m_info			= d.GetField("msg").str;
			item.m_date			= (long)d.GetField("created").n;
			item.m_dateLimit	= (long)d.GetField("limit").n;
			// Only history entries carry "received"; other items keep 0.
			if(d.GetField("received") != null)
			{
				item.m_dateRe	= (long)d.GetField("received").n;
			}
			list.Add(item);
		}
		return list;
	}
}
