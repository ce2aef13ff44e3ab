/*
 * Builds the scrolling list of receive rows from either ReceiveBoxManager's pending list (type 0)
 * or its history list, and handles taps on it. resetup creates one ReceiveBoxSingleObj per entry,
 * 152 units apart, and sorts pending rows by the user's saved sort settings. It also rebuilds the
 * scroll and icon-touch controls and parents itself to the scroll object so scrolling moves every
 * row. The parent screen calls checkTrigList or checkTouchIcon to pick a row.
 * getAllReceiveOrderInfo then simulates receiving entries against slot limits and holding caps,
 * and reports which box IDs can go and which limits were hit.
 */
using UnityEngine;
using System.Collections.Generic; 

public class ReceiveBoxObj : FadeMoveObj
{
	protected int m_type;

	protected SS5AnimeObj m_alarmObj;

	protected ReceiveBoxSingleObj m_selectObj;
	protected List<ReceiveBoxSingleObj> m_receiveBoxList;

	protected ButtonBaseObj	m_iconTouchControl;

	protected ScrollBaseObj m_scrollObj;

	/// <summary>
	/// Return values a comparator gives when the first value is smaller or larger; sort() sets them
	/// from the saved direction, and the comparators that follow it read them.
	/// </summary>
	protected int[] m_sortRtn = {1, -1};

//////////////////////////////////////////////////////////////////////////

	// コンストラクタ
	public ReceiveBoxObj()
	{
	}

	// 初期化
	override public void init()
	{
	}

	// 動作
	override public void exec()
	{
		// The scroll object runs first; it is this object's parent, so calcMatrix below uses this
		// frame's scroll position.
		if(m_scrollObj != null)
		{
			m_scrollObj.exec();
		}
		if(m_iconTouchControl != null)
		{
			m_iconTouchControl.exec();
		}

		fadeMoveExec();
		calcMatrix();
		
		// m_receiveBoxList is created only in resetup, so setup must be called before the first
		// exec or draw.
		for(int i=0; i<m_receiveBoxList.Count; i++)
		{
			m_receiveBoxList[i].exec();
		}

		if(m_alarmObj != null)
		{
			m_alarmObj.exec();
		}
	}
	
	// 描画
	override public void draw()
	{
		if(m_scrollObj != null)
		{
			m_scrollObj.draw();
		}

		// Drawing is split into layers across all rows: every base, then the alarm, every icon,
		// every received mark, every text, so upper layers sit above all rows' lower layers.
		int count = m_receiveBoxList.Count;

		for(int i=0; i<count; i++)
		{
			m_receiveBoxList[i].drawBase();
		}
		
		if(m_alarmObj != null)
		{
			m_alarmObj.draw();
		}
		
		for(int i=0; i<count; i++)
		{
			m_receiveBoxList[i].drawIcon();
		}

		for(int i=0; i<count; i++)
		{
			m_receiveBoxList[i].drawReceived();
		}
		
		for(int i=0; i<count; i++)
		{
			m_receiveBoxList[i].drawFont();
		}
	}
	
	// 解放
	override public void exit()
	{
		base.exit();

		if(m_scrollObj != null)
		{
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
	}

//////////////////////////////////////////////////////////////////////////

	// セットアップ
	public void setup(int type = 0)
	{
		resetup(type);
	}

	// セットアップ
	public void resetup(int type = 0)
	{
		m_type = type;

		// ボタン開始ポス
		float s_pos = -192.0f; 
		if(m_type == 0)
		{	// 通常選択箱はアラーム用に開始ポス置く
			s_pos = -240.0f;

			// アラーム表示
			m_alarmObj = new SS5AnimeObj();
			m_alarmObj.load("Graphics/UI/anim/receivesBOX.bytes");
			m_alarmObj.setTransTopXYZ(72, -136, 0);
			m_alarmObj.changeSeq(1);
			m_alarmObj.setParentObj(this);
		}
		else
		{	// 履歴時にはナシ
			m_alarmObj = null;
		}

		List<ReceiveItem> list = null;
		if(m_type == 0)
		{
			list = ReceiveBoxManager.m_receiveList;
		}
		else
		{
			list = ReceiveBoxManager.m_receiveHistList;
		}

		// 初期化
		m_receiveBoxList = new List<ReceiveBoxSingleObj>();
		
		ReceiveBoxSingleObj obj = null;
		for(int i=0; i<list.Count; i++)
		{
			obj = new ReceiveBoxSingleObj();
			obj.setTransTopXYZ(72, s_pos - i * 152, 0);
			// タッチエリアの制限をかけておく
			obj.setTouchAreaRestrict(DisplayPos.LEFT, DisplayPos.TOP - 108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
			obj.setup(list[i], type);
			obj.setParentObj(this);
			// Each row is registered under its list position plus "rbs", e.g. "0rbs", "1rbs".
			obj.regist(i.ToString() + "rbs");
			
			m_receiveBoxList.Add(obj);
		}

		// ソート
		if(m_type == 0)
		{
			sort();
		}

		// アイコンタッチ中チェック
		if(m_iconTouchControl != null)
		{
			// The existing controls are released with registOut before new ones are made, so
			// calling resetup again does not add a second instance.
			m_iconTouchControl.registOut();
			m_iconTouchControl = null;
		}
		m_iconTouchControl = new ButtonBaseObj();
		m_iconTouchControl.regist("アイコンタッチ");
		
		// スクロールBaseの生成
		if(m_scrollObj != null)
		{
			m_scrollObj.registOut();
			m_scrollObj = null;
		}
		m_scrollObj = new ScrollBaseObj();
		m_scrollObj.setTouchAreaLTRB(DisplayPos.LEFT, DisplayPos.TOP - 108, DisplayPos.RIGHT, DisplayPos.BOTTOM);
		// The scroll range leaves three rows' worth in view: 10 rows give (10-3)*152 = 1064; with
		// fewer than 3 rows the value is negative.
		m_scrollObj.setVirtical((m_receiveBoxList.Count - 3) * 152, 0);
		m_scrollObj.regist("受取情報");
		m_scrollObj.createBarV(496);
		m_scrollObj.setBarTrans(542, -40, 0);

		// Parenting this object to the scroll object is what lets the scroll offset move the rows.
		setParentObj(m_scrollObj);
	}

	// リストのボタン監視
	public bool checkTrigList()
	{
		// History rows never report a tap; for pending rows the first pressed row in list order is
		// taken, stored in m_selectObj and its sound played.
		if(m_type == 1)
		{	// 受け取り済み側はタップさせない
			return false;
		}

		for(int i=0; i<m_receiveBoxList.Count; i++)
		{
			if(m_receiveBoxList[i].press())
			{	// 選択されたとき
				m_selectObj = m_receiveBoxList[i];
				
				StSound.playSe(m_receiveBoxList[i].getSeID());
				
				return true;
			}
		}
		
		return false;
	}

	// アイコンタッチ中かチェック
	public bool checkTouchIcon()
	{
		// Skipped while the touch control is inactive; otherwise the first row reporting a long
		// icon touch becomes m_selectObj.
		if(!m_iconTouchControl.isActive())
		{	// ドラッグ中はチェックしない
			return false;
		}

		for(int i=0; i<m_receiveBoxList.Count; i++)
		{
			if(m_receiveBoxList[i].checkTouchIcon())
			{	// アイコンタッチ検出
				m_selectObj = m_receiveBoxList[i];
				return true;
			}
		}

		return false;
	}
	
	// 選択データ取得
	public ReceiveItem getSelectData()
	{
		// m_selectObj is set only by checkTrigList or checkTouchIcon, so one of them must have
		// returned true before this is called.
		return m_selectObj.getReceiveItem();
	}

	// 受取り可能なすべてのIDを取得
	public string getAllReceiveID()
	{
		// 戻り値のカンマ区切り文字列
		string id = string.Empty;
		// Walks rows in display order, counting each porter, rider or kinds 4–6 item against the
		// current box counts, and leaves out any entry whose slot type is already full. For
		// example, one free porter slot means the first porter row is included and later porter
		// rows are dropped. Every other kind is always included. Result is a comma-separated list
		// of box IDs, empty if none qualify.
		int count = 0;
		
		// ユーザーデータボックス所持数取得
		int	porterNum	= BoxManager.getPorterCount();
		int	dekaNum		= BoxManager.getRiderCount();
		int	itemNum		= BoxManager.getItemCount();

		ReceiveItem revItem = null;

		for(int i=0; i<m_receiveBoxList.Count; i++)
		{
			revItem = m_receiveBoxList[i].getReceiveItem();
			
			// 表示しているアイテムのスロット空き状況をチェック
			switch(revItem.m_kind)
			{
			// ポーター
			case 1:
				if(porterNum >= UserInfo.BOX_PORTER_MAX)
				{	// 既に最大	
					continue;
				}
				porterNum ++;
				break;

			// デカ
			case 2:
				if(dekaNum >= UserInfo.BOX_RIDER_MAX)
				{	// 既に最大
					continue;
				}
				dekaNum ++;
				break;

			// 選択
			case 4:
			case 5:
			case 6:
				if(itemNum >= UserInfo.BOX_ITEM_MAX)
				{	// 既に最大
					continue;
				}
				itemNum ++;
				break;
				
			// その他
			default:
				break;
				
			}
			
			if(count != 0)
			{
				id += ",";
			}
			id += m_receiveBoxList[i].getReceiveItem().m_boxID.ToString();

			count ++;
		}

		return id;
	}

	// 受取りに必要な情報をすべて取得する
	public ReceiveOrderInfo getAllReceiveOrderInfo(ReceiveBoxSingleObj singleObj = null)
	{
		// With no argument, every row is checked oldest-first by index; with a row, only that row
		// is checked. Slot counts and held amounts start from the user's current values and are
		// raised as each entry is accepted.
		List<ReceiveBoxSingleObj>	sortList;
		List<ReceiveBoxSingleObj>	subList;
		
		ReceiveOrderInfo orderInfo = new ReceiveOrderInfo();

		if(singleObj == null)
		{
			// 全受取りチェック
			
			// 古い順に
			sortList = new List<ReceiveBoxSingleObj>();
			for(int i=0; i<m_receiveBoxList.Count; i++)
			{
				sortList.Add(m_receiveBoxList[i]);
			}
			// sortOld always orders by ascending index, whatever the user's sort direction, so
			// slots fill from the oldest entries first.
			sortList.Sort(sortOld);
		}
		else
		{
			// 単体受取りチェック

			sortList = new List<ReceiveBoxSingleObj>();
			sortList.Add(singleObj);
		}

		// m_orderCount counts every candidate; m_execCount below counts only the accepted ones,
		// and expired entries are counted separately.
		orderInfo.m_orderCount = sortList.Count;

		// 受取とるID
		string ids = string.Empty;
		int count = 0;
		int expired = 0;

		// ユーザーデータボックス所持数取得
		int	porterNum	= BoxManager.getPorterCount();
		int	dekaNum		= BoxManager.getRiderCount();
		int	itemNum		= BoxManager.getItemCount();

		// 所持限界関連
		ReceiveItem revItem = null;
		int sphere_pay = UserInfo.SPHERE_PAY;
		int sphere_free = UserInfo.SPHERE_FREE;
		int money = UserInfo.MONEY;
		int crystal = UserInfo.CRYSTAL;
		int gacha_point = UserInfo.GACHA_POINT;
		int pair_gacha_point = UserInfo.GACHA_POINT_PAIR;
		int water_point = UserInfo.WATER;

		// 受け取りWotaリスト
		List<int>	receiveWotaList = new List<int>();
		// 受け取りItemリスト
		List<int>	receiveItemList = new List<int>();

		// 現在時刻
		long		nowTime		= UserInfo.getUnixUtcTimeNowCS();

		for(int i=0; i<sortList.Count; i++)
		{
			revItem = sortList[i].getReceiveItem();

			// Entries whose limit is before now are counted as expired and left out of the ID
			// list.
			if(revItem.m_dateLimit < nowTime)
			{	// 受け取り期限切れ
				expired ++;
				continue;
			}

			// 表示しているアイテムのスロット空き状況をチェック
			switch(revItem.m_kind)
			{
			// ポーター
			case 1:
				if(porterNum >= UserInfo.BOX_PORTER_MAX)
				{	// 既に最大	
					// A full slot type sets its over flag and drops the entry, but later entries
					// of other kinds are still tried.
					orderInfo.m_over_porter = 1;
					continue;
				}
				porterNum ++;
				break;

			// デカ
			case 2:
				if(dekaNum >= UserInfo.BOX_RIDER_MAX)
				{	// 既に最大
					orderInfo.m_over_rider = 1;
					continue;
				}
				dekaNum ++;
				break;

			// 選択
			case 4:
			case 5:
			case 6:
				if(itemNum >= UserInfo.BOX_ITEM_MAX)
				{	// 既に最大
					orderInfo.m_over_item = 1;
					continue;
				}
				itemNum ++;
				break;

			// 所持限界チェック
			case 7:
				ItemData item;
				
				// Kind 7 entries are looked up in the item database; an unknown ID is dropped
				// without setting any flag or count.
				item =  DatabaseManager.getItem(revItem.m_id);
				if(item == null)
				{
					continue;
				}

				switch(item.m_id)
				{
				case 70000101:
				case 70000102:
					// The value is added before the check, so an entry that passes 999999 is
					// dropped but the total stays above the cap. Later entries of this group are
					// then dropped too, and the check after the loop sets m_over_sphere_f.
					// Example: 999000 held plus 2000 gives 1001000, so the entry is dropped.
					sphere_free += item.m_value;
					if(sphere_free > 999999)
					{
						continue;
					}
					break;
					
				case 70000201:
				case 70000202:
				case 70000203:
				case 70000204:
				case 70000205:
				case 70000206:
				case 70000207:
					sphere_pay += item.m_value;
					if(sphere_pay > 999999)
					{
						continue;
					}
					break;
					
				case 70000301:
				case 70000302:
				case 70000303:
				case 70000304:
				case 70000305:
				case 70000306:
				case 70000307:
				case 70000308:
				case 70000309:
				case 70000310:
				case 70000311:
				case 70000312:
				case 70000313:
				case 70000314:
				case 70000315:
				case 70000316:
				case 70000317:
				case 70000318:
					// Money, gacha, pair gacha, water and crystal have no check inside the loop:
					// the entry is still added to the IDs, and only the flag after the loop
					// records that the cap was passed.
					money += item.m_value;
					break;
					
				case 70000401:
				case 70000402:
				case 70000403:
				case 70000404:
				case 70000405:
				case 70000406:
				case 70000407:
					gacha_point += item.m_value;
					break;

				case 70000501:
				case 70000502:
				case 70000503:
				case 70000504:
				case 70000505:
				case 70000506:
				case 70000507:
					pair_gacha_point += item.m_value;
					break;

				case 70000601:
				case 70000602:
				case 70000603:
				case 70000604:
				case 70000605:
				case 70000606:
				case 70000607:
				case 70000608:
				case 70000609:
				case 70000610:
				case 70000611:
				case 70000612:
					water_point += item.m_value;
					break;

				case 70000701:
				case 70000702:
				case 70000703:
				case 70000704:
				case 70000705:
				case 70000706:
				case 70000707:
				case 70000708:
				case 70000709:
				case 70000710:
				case 70000711:
				case 70000712:
					crystal += item.m_value;
					break;
				}
				break;
				
			// その他
			default:
				break;
			}

			if(count != 0)
			{
				ids += ",";
			}
			ids += sortList[i].getReceiveItem().m_boxID.ToString();
			
			count ++;
		}

		// Each over flag is 1 when its limit was hit and is otherwise left at the ReceiveOrderInfo
		// default.
		orderInfo.m_execCount = count;
		orderInfo.m_expiredCount = expired;
		orderInfo.m_ids = ids;

		if(sphere_free > 999999)
		{	// 所持限界チェック
			orderInfo.m_over_sphere_f = 1;
		}
		if(sphere_pay > 999999)
		{	// 所持限界チェック
			orderInfo.m_over_sphere_p = 1;
		}
		if(money > 999999999)
		{	// 所持限界チェック
			orderInfo.m_over_money = 1;
		}
		if(gacha_point > 999999)
		{	// 所持限界チェック
			orderInfo.m_over_gacha_f = 1;
		}
		if(pair_gacha_point > 999999)
		{	// 所持限界チェック
			orderInfo.m_over_gacha_p = 1;
		}
		// Water is compared with UserInfo.WATER_MAX; the other amounts use fixed caps.
		if(water_point > UserInfo.WATER_MAX)
		{	// 所持限界チェック
			orderInfo.m_over_water = 1;
		}
		if(crystal > 999999999)
		{	// 所持限界チェック
			orderInfo.m_over_crystal = 1;
		}
		
		return orderInfo;
	}

	// 単体の受取りに必要な情報を取得する
	public ReceiveOrderInfo getSingleReceiveOrderInfo()
	{
		// With nothing selected this returns an info with both counts 0 instead of dereferencing
		// null.
		if(m_selectObj == null)
		{	// エラー防止
			ReceiveOrderInfo result = new ReceiveOrderInfo();
			result.m_orderCount	= 0;
			result.m_execCount	= 0;
			
			return result;
		}
			
		return getAllReceiveOrderInfo(m_selectObj);
	}

	// 並び替え
	public void sort()
	{
		// Direction flag 0 gives (1, -1): a smaller value sorts after a larger one, i.e.
		// descending; any other value gives ascending.
		if(UserInfo.SORT_LIST_UD[6] == 0)
		{	// 降順
			m_sortRtn[0] = 1;
			m_sortRtn[1] = -1;
		}
		else
		{
			m_sortRtn[0] = -1;
			m_sortRtn[1] = 1;
		}

		// Categories 14, 16, 17 and 18 pick a comparator; any other category keeps the current
		// order but rows are still re-laid below.
		switch(UserInfo.SORT_LIST_CATEGORY[6])
		{
		// 受け取り順
		case 14:
			m_receiveBoxList.Sort(sortDate);
			break;

		// 内容別
		case 16:
			m_receiveBoxList.Sort(sortPorter);
			break;
		case 17:
			m_receiveBoxList.Sort(sortRider);
			break;
		case 18:
			m_receiveBoxList.Sort(sortItem);
			break;
		}

		// 配置
		float s_pos = -240.0f; 
		for(int i=0; i<m_receiveBoxList.Count; i++)
		{
			// Positions are reassigned after sorting so screen order matches list order, 152 apart
			// from -240.
			m_receiveBoxList[i].setTransTopXYZ(72, s_pos - i * 152, 0);
		}
	}

	// 基本ソート
	public int sortOld(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		long v1 = rbso1.getIndex();
		long v2 = rbso2.getIndex();
		if(v1 < v2)
		{
			return -1;
		}
		if(v1 > v2)
		{
			return 1;
		}
		return 0;
	}

	// 受取り順ソート
	public int sortReceive(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		// Index order honoring the chosen direction; used as the tie-break for equal dates.
		long v1 = rbso1.getIndex();
		long v2 = rbso2.getIndex();
		if(v1 < v2)
		{
			return m_sortRtn[0];
		}
		if(v1 > v2)
		{
			return m_sortRtn[1];
		}
		return 0;
	}

	// 日付順ソート
	public int sortDate(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		// Date order in the chosen direction, falling back to index order when dates match.
		long v1 = rbso1.getDate();
		long v2 = rbso2.getDate();
		if(v1 < v2)
		{
			return m_sortRtn[0];
		}
		if(v1 > v2)
		{
			return m_sortRtn[1];
		}
		return sortReceive(rbso1, rbso2);
	}

	// ポーターソート
	public int sortPorter(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		// 比較
		long v1 = rbso1.getKind();
		long v2 = rbso2.getKind();
		// Kind 1 rows always come first regardless of direction; within each group rows fall back
		// to date order.
		if(v1 == 1 && v2 != 1)
		{
			return -1;
		}
		else
		if(v1 != 1 && v2 == 1)
		{
			return 1;
		}

		return sortDate(rbso1, rbso2);
	}

	// デカソート
	public int sortRider(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		// 比較
		long v1 = rbso1.getKind();
		long v2 = rbso2.getKind();
		// Same as sortPorter but pulls kind 2 rows to the front.
		if(v1 == 2 && v2 != 2)
		{
			return -1;
		}
		else
		if(v1 != 2 && v2 == 2)
		{
			return 1;
		}
		
		return sortDate(rbso1, rbso2);
	}

	// アイテムソート
	public int sortItem(ReceiveBoxSingleObj rbso1, ReceiveBoxSingleObj rbso2)
	{
		// 比較
		long v1 = rbso1.getKind();
		long v2 = rbso2.getKind();
		// Kinds 3 and up come before kinds below 3. Within a group kinds are compared with the
		// pair reversed from sortDate, so with direction flag 0 kinds ascend while dates descend.
		// Equal kinds fall back to date order.
		if(v1 >= 3 && v2 < 3)
		{
			return -1;
		}
		else
		if(v1 < 3 && v2 >= 3)
		{
			return 1;
		}
		else
		if(v1 > v2)
		{
			return m_sortRtn[0];
		}
		else
		if(v1 < v2)
		{
			return m_sortRtn[1];
		}
		
		return sortDate(rbso1, rbso2);
	}
}
