/*
 * Checks a list of reward item IDs against the current box counts and currency totals, then
 * records whether the whole order can be carried out. setIDList sets the m_over_* flags and
 * compares how many entries were accepted with the list size. checkNotOver combines
 * checkOverSphere, checkOverItem and checkOverBox. Flags are only ever set to 1 here, so one
 * instance reflects a single setIDList call.
 */
using UnityEngine;
using System.Collections.Generic;


/*===============================================================================
*
*	@file		ReceiveOrderInfo.cs
*
*	@par		処理概要
*				受注状況格納クラス
*
=============================================================================*/
public class ReceiveOrderInfo
{
	/// <summary>
	/// setIDList sets m_orderCount to the list size; m_execCount equals it only when every entry
	/// was accepted, and is 0 otherwise.
	/// </summary>
	public int			m_orderCount		= 0;
	public int			m_execCount			= 0;
	public int			m_resultCount		= 0;
	public int			m_expiredCount		= 0;
	public string		m_ids				= string.Empty;

	public int			m_over_porter		= 0;
	public int			m_over_rider		= 0;
	public int			m_over_item			= 0;


	// アイテム用
	public int			m_over_item_sp		= 0;
	public int			m_over_sphere_p		= 0;
	public int			m_over_sphere_f		= 0;
	public int			m_over_money		= 0;
	public int			m_over_crystal		= 0;
	public int			m_over_gacha_f		= 0;
	public int			m_over_gacha_p		= 0;
	public int			m_over_water		= 0;

	// 全て有効にできたか
	public bool checkNotOver()
	{
		// ボックス
		if( checkOverSphere() || checkOverItem() || checkOverBox() ){
			return false;
		}

		return true;
	}


	// スフィア：ボックスじゃないのでスフィアで管理
	public bool checkOverSphere()
	{
		if( m_over_sphere_p == 1 ){
			return true;
		}
		if( m_over_sphere_f == 1 ){
			return true;
		}

		return false;
	}


	// アイテム ボックスじゃないのでアイテムで管理
	public bool checkOverItem()
	{
		if( m_over_money == 1 ){
			return true;
		}
		if( m_over_crystal == 1 ){
			return true;
		}
		if( m_over_gacha_f == 1 ){
			return true;
		}
		if( m_over_gacha_p == 1 ){
			return true;
		}
		if( m_over_water == 1 ){
			return true;
		}

		return false;
	}


	// ボックス
	public bool checkOverBox()
	{
		if( m_over_porter == 1 ){
			return true;
		}
		if( m_over_rider == 1 ){
			return true;
		}
		if( m_over_item == 1 ){
			return true;
		}

		return false;
	}


	/// <summary>
	/// When boxOverReceiveFlag is false, each accepted box entry also takes a slot. Example: 98
	/// porters with a maximum of 100 and three porter entries gives 99, then 100, and the third
	/// entry is flagged and skipped. When the flag is true, only the current count is checked.
	/// </summary>
	public void setIDList( List<int> list, bool boxOverReceiveFlag = true )
	{
		int execCount = 0;

		// ボックスの現在数
		int porterCount = BoxManager.getPorterCount();
		int riderCount = BoxManager.getRiderCount();
		int itemCount = BoxManager.getItemCount();

		// アイテムの現在数
		int pay_sph = UserInfo.SPHERE_PAY;
		int free_sph = UserInfo.SPHERE_FREE;
		int money = UserInfo.MONEY;
		int cr = UserInfo.CRYSTAL;
		int gacha_point = UserInfo.GACHA_POINT;
		int gacha_point_pair = UserInfo.GACHA_POINT_PAIR;
		int water = UserInfo.WATER;
		int itemID = 0;


		// 該当するアイテムがリストに何件あるか
		// 必要数を集計
		for( int ii = 0; ii < list.Count; ++ii )
		{
			// Integer division picks the category; for example, 40000123 / 10000000 = 4 falls into
			// the item-box branch.
			itemID = list[ii] / 10000000;
			switch( itemID )
			{
				// 情報：ポーター
			case 1:
				if( porterCount >= UserInfo.BOX_PORTER_MAX ){
					m_over_porter = 1;
					// continue skips execCount++, so a rejected entry makes the order
					// non-executable.
					continue;
				}else if( boxOverReceiveFlag == false ){
					// アイテムゲットしたか判定しないので、コイン追加個数判定として中で足す
					porterCount++;
				}
				break;

				// 情報：ライダー
			case 2:
				if( riderCount >= UserInfo.BOX_RIDER_MAX ){
					m_over_rider = 1;
					continue;
				}else if( boxOverReceiveFlag == false ){
					// アイテムゲットしたか判定しないので、コイン追加個数判定として中で足す
					riderCount++;
				}
				break;

				// 情報：ペット
			case 3:
				// Pet entries and any unlisted category are accepted without a check.
				break;

				// 情報：アイテム
			case 4:
			case 5:
			case 6:
				if( itemCount >= UserInfo.BOX_ITEM_MAX ){
					m_over_item = 1;
					continue;
				}else if( boxOverReceiveFlag == false ){
					// アイテムゲットしたか判定しないので、コイン追加個数判定として中で足す
					itemCount++;
				}
				break;

				// 情報：アセット
			case 7:
				// どのアセットなのか
				ItemData itemData = DatabaseManager.getItem( list[ii] );
				if( itemData == null ){
					// An asset missing from the database isn't counted, which marks the whole
					// order as non-executable.
					continue;
				}

				// アセットを判定する
				switch( itemData.m_id )
				{
				case 70000101:		// スフィアつまり通常金銀
				case 70000102:		// スフィアつまり通常金銀
					free_sph += itemData.m_value;
					if( free_sph > 999999 ){
						// Sphere totals over 999999 reject the entry itself. The money, gacha,
						// water and crystal totals are only flagged after the loop, and their
						// entries still count.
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
					pay_sph += itemData.m_value;
					if( pay_sph > 999999 ){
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
					money = money + itemData.m_value;
					break;
				case 70000401:
				case 70000402:
				case 70000403:
				case 70000404:
				case 70000405:
				case 70000406:
				case 70000407:
					gacha_point = gacha_point + itemData.m_value;
					break;
				case 70000501:
				case 70000502:
				case 70000503:
				case 70000504:
				case 70000505:
				case 70000506:
				case 70000507:
					gacha_point_pair = gacha_point_pair + itemData.m_value;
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
					water = water + itemData.m_value;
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
					cr = cr + itemData.m_value;
					break;
				}
				break;
			}

			execCount++;

		}

		// リストとの数が変わっていたら、実行不可能とする
		m_orderCount = list.Count;
		// Any skipped entry drops m_execCount to 0 rather than to the number of accepted entries.
		if( m_orderCount != execCount ){
			m_execCount = 0;
		// 同じだったら、実行可能
		}else{
			m_execCount = m_orderCount;
		}



		// すでにオーバーしているために指示実行ができない場合
		if( free_sph > 999999 ) m_over_sphere_f = 1;
		if( pay_sph > 999999 ) m_over_sphere_p = 1;

		if( money > 999999999 ) m_over_money = 1;
		if( gacha_point > 999999 ) m_over_gacha_f = 1;
		if( gacha_point_pair > 999999 ) m_over_gacha_p = 1;
		if( water > UserInfo.WATER_MAX ) m_over_water = 1;
		if( cr > 999999999 ) m_over_crystal = 1;
	}
}
