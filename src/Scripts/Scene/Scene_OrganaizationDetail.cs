/*
 * Drives the detail screen for one team/run pair, whose identity and display mode come from static
 * fields on OrganaizationDetailSceneManager. init builds a background, top bar, detail object and
 * ability text panel inside a TaskManager. Each exec call runs the current phase handler and then
 * all tasks. phaseSelect is a numbered sub-state machine: it waits for input, returns to the
 * previous scene, opens a detail scene for a held icon, or sends the player to a list scene to
 * pick an item. When the picked item changes a slot, COM_EQUIPITEM posts the new slot box numbers
 * to equipItem.php and returns to SELECT once the request completes.
 */
using UnityEngine;

public class OrganaizationDetailScene : GameSceneBase
{
	// タスク管理
	TaskManager m_taskMan;
	ListSceneManager.TYPE m_listType;

	// for フォーカス
	/// <param name="=0">スタート</param>
	/// <param name="=1">選択中</param>
	/// <param name="=2">確認選択COM装備</param>
	public enum PHASE
	{
		START = 0,
		SELECT,
		COM_EQUIPITEM,

		MAX,
	};
	/// <summary>
	/// Top-level phase that exec switches on; it begins at START, and phaseStart moves it to SELECT
	/// after the opening fade.
	/// </summary>
	PHASE m_phase = PHASE.START;

	/// <summary>
	/// Sub-step counters, one per phase handler, each read only by its own switch; phaseSelect and
	/// phaseComEquipItem reset their counters to 0 when a sequence ends.
	/// </summary>
	int m_phaseStart;
	int m_phaseSelect;
	int m_phaseComSetTeam;
	int m_phaseComEquipItem;

	/// <summary>
	/// Set at phaseSelect step 11; exec reads it after the tasks have run.
	/// </summary>
	bool m_returnSceneFlag = false;

	/// <summary>
	/// Comma-separated string from checkTouchIcon: fields 0 and 1 are parsed as integers for team
	/// and run, field 2 is the slot tag (P, R, PI1, PI2, RI1, RI2), field 3 is TRIG or HOLD; for
	/// example "0,1,PI2,HOLD" looks up pair (0,1) and opens item slot PI2.
	/// </summary>
	string m_returnStr;
	string[] m_returnStrSplit;
	int m_selectTeamID;
	int m_selectRunID;
	int m_selectPR;
	int m_selectTouchType;
	/// <summary>
	/// Box ID held by the chosen item slot just before the list scene opens; step 42 compares it
	/// with the slot's value afterwards to detect a change.
	/// </summary>
	ulong m_equipKeepBoxID;

	// オブジェクト
	TopBarObj m_topBarObj;
	OrganaizationDetailObj m_orgDetailObj;
	DetailAbilityExObj m_detAbilityExObj;

	/// <summary>
	/// Kept as a field so phaseComEquipItem step 1 can poll the same request on later frames.
	/// </summary>
	StWWW m_stWWW;

	// 初期化
	public override void init()
	{
		// exit deletes this group, and restoreProc selects it again whenever the scene resumes.
		ResourceBinder.setResourceGroup( "OrgDetailScene" );
		m_listType = ListSceneManager.m_listType;
		m_taskMan = new TaskManager( 6, 6 );

		// Bg
		{
			TexObj texBg = new TexObj();
			texBg.load( PATH_TEX.MENU_BG( 2 ) );
			texBg.setTransXYZ( 0.0f, 0.0f, 50.0f );
			texBg.setCentering( true );
			m_taskMan.addTail( texBg, 0, 0 );
		}

		// オブジェクト
		// TopBar
		m_topBarObj = new TopBarObj();
		m_topBarObj.setup();
		m_topBarObj.pageTitle( 6 ); // 組織ID(TopBar)
		m_taskMan.addTail( m_topBarObj, 2, 2 );

		// OrganaizationDetailObj
		m_orgDetailObj = new OrganaizationDetailObj();
		// GROUP, MY_PR_ORG and MY_PR_PRE read the pair by team and run; GUEST_PR also passes the
		// guest data. GHOST_PR uses the stored porter and rider boxes plus ghost items when ghost
		// data exists, and otherwise falls back to team and run.
		if( OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.GROUP || OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_ORG || OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_PRE )
		{
			m_orgDetailObj.setup( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID );
		}
		else if( OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.GUEST_PR )
		{
			m_orgDetailObj.setup( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID, OrganaizationDetailSceneManager.m_guestData );
		}
		else if( OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.GHOST_PR )
		{
			if( OrganaizationDetailSceneManager.m_ghostUserData != null )
			{
				m_orgDetailObj.setup( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_porterBox, OrganaizationDetailSceneManager.m_riderBox );
				m_orgDetailObj.setupGhostItem( OrganaizationDetailSceneManager.m_ghostUserData );
			}
			else
			{
				m_orgDetailObj.setup( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID );
			}
		}
		m_taskMan.addTail( m_orgDetailObj, 2, 2 );

		// DetailAbilityExObj
		m_detAbilityExObj = new DetailAbilityExObj();
		m_detAbilityExObj.setup( DetailAbilityExObj.TYPE.ORGANAIZATION );
		m_taskMan.addTail( m_detAbilityExObj, 2, 2 );
	}
	// 実行
	public override void exec()
	{
		GameMain.ortho();
		switch( m_phase )
		{
		case PHASE.START:
			phaseStart();
			break;
		case PHASE.SELECT:
			phaseSelect();
			break;
		case PHASE.COM_EQUIPITEM:
			phaseComEquipItem();
			break;
		}

		// タスク全体の実行
		m_taskMan.execTask();

		// SceneManager.returnScene is called before OrganaizationDetailSceneManager.restoreScene.
		if( m_returnSceneFlag )
		{
			SceneManager.returnScene();
			OrganaizationDetailSceneManager.restoreScene();
		}
	}
	// 描画
	public override void draw()
	{
		// タスク全体の描画
		m_taskMan.drawTask();
		// Task_DeleteTaskの全体への告知
		m_taskMan.removeKillFlagTask();
	}
	// 解放
	public override void exit()
	{
		// Clearing these statics matters because init and the HOLD item branch choose their path
		// by testing m_ghostUserData for null.
		OrganaizationDetailSceneManager.m_porterBox = null;
		OrganaizationDetailSceneManager.m_riderBox = null;
		OrganaizationDetailSceneManager.m_ghostUserData = null;
		m_taskMan = null;
		ResourceBinder.deleteResourceGroup( "OrgDetailScene" );
		ResourceBinder.clearCache();
	}
	// 復帰処理
	public override void restoreProc()
	{
		ResourceBinder.setResourceGroup( "OrgDetailScene" );
	}
	/////////
	// フェイズ関数
	/////////
	public void phaseStart()
	{
		// Step 0 requests the fade-in, and step 1 switches to SELECT only after checkFadeEnd
		// reports that the fade has ended.
		if( SceneManager.checkFadeEnd() == false ) return;
		switch( m_phaseStart )
		{
		case 0: SceneManager.fade( (int)SceneManager.FADE_STATE.FADE_IN, 8 ); m_phaseStart++; break;
		case 1: m_phase = PHASE.SELECT; break;
		}
	}
	public void phaseSelect()
	{
		if( SceneManager.checkFadeEnd() == false ) return;
		// Input is ignored while the detail object is fading, which covers the fadeOut at step 40
		// and the fadeIn at step 42.
		if( m_orgDetailObj.isFadeMoveActive() ) return;

		switch( m_phaseSelect )
		{
		case 0:
			// At most one input is handled per frame, in this order: the back key, then an icon
			// touch, then an ability touch.
			if( ButtonManager.checkPressKey( "戻る", true ) )
			{
				m_phaseSelect = 10;
			}
			else if( m_orgDetailObj.checkTouchIcon() != null )
			{
				m_returnStr = m_orgDetailObj.checkTouchIcon();
				m_phaseSelect = 20;

				DebugLog.Log( m_returnStr );
			}
			else if( m_orgDetailObj.checkTouchAbility() )
			{
				// Passes the touched ability's text to the ability panel and stays at step 0.
				m_detAbilityExObj.setStr( m_orgDetailObj.getTouchAbilityStr() );
			}
			break;
		case 1:
			break;
		///////
		case 10:
			// Step 11 runs only after this fade-out ends, because checkFadeEnd is tested at the
			// top of the method; it then flags the return and requests a fade-in.
			SceneManager.fade( (int)SceneManager.FADE_STATE.FADE_OUT, 8 );
			m_phaseSelect++;
			break;
		case 11:
			m_returnSceneFlag = true;
			SceneManager.fade( (int)SceneManager.FADE_STATE.FADE_IN, 8 );
			break;
		///////
		case 20:
			m_returnStrSplit = m_returnStr.Split( new char[] { ',' } );
			m_phaseSelect++;
			break;
		case 21:
			// A TRIG tap starts equipping only in MY_PR_ORG or MY_PR_PRE. P and R taps go back to
			// step 0. Item tags set the list type, m_orgItemPR (0 for P, 1 for R) and m_orgItemNum
			// (0 for slot 1, 1 for slot 2); for example RI2 gives PR 1 and Num 1, then step 40.
			if( m_returnStrSplit[3] == "TRIG" )
			{
				if( OrganaizationDetailSceneManager.m_detailType != OrganaizationDetailSceneManager.TYPE.MY_PR_ORG && OrganaizationDetailSceneManager.m_detailType != OrganaizationDetailSceneManager.TYPE.MY_PR_PRE )
				{
					m_phaseSelect = 0;
					break;
				}

				if( m_returnStrSplit[2] == "P" )
				{
					m_phaseSelect = 0;
				}
				else if( m_returnStrSplit[2] == "R" )
				{
					m_phaseSelect = 0;
				}
				else if( m_returnStrSplit[2] == "PI1" ) // アイテム
				{
					ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_ITEM_P;
					ListSceneManager.m_orgItemPR = 0;
					ListSceneManager.m_orgItemNum = 0;
					m_phaseSelect = 40;
				}
				else if( m_returnStrSplit[2] == "PI2" ) // アイテム
				{
					ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_ITEM_P;
					ListSceneManager.m_orgItemPR = 0;
					ListSceneManager.m_orgItemNum = 1;
					m_phaseSelect = 40;
				}
				else if( m_returnStrSplit[2] == "RI1" ) // アイテム
				{
					ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_ITEM_R;
					ListSceneManager.m_orgItemPR = 1;
					ListSceneManager.m_orgItemNum = 0;
					m_phaseSelect = 40;
				}
				else if( m_returnStrSplit[2] == "RI2" ) // アイテム
				{
					ListSceneManager.m_listType = ListSceneManager.TYPE.SELECT_ORG_ITEM_R;
					ListSceneManager.m_orgItemPR = 1;
					ListSceneManager.m_orgItemNum = 1;
					m_phaseSelect = 40;
				}
			}
			else if( m_returnStrSplit[3] == "HOLD" )
			{
				// HOLD opens a detail scene. Guest and ghost modes pass their stored boxes with
				// template 2; other modes look the box up from the parsed team and run with
				// template 5. Step 30 follows.
				if( m_returnStrSplit[2] == "P" )
				{
					switch( OrganaizationDetailSceneManager.m_detailType )
					{
					case OrganaizationDetailSceneManager.TYPE.GUEST_PR:
						DetailSceneManager.setNoUseFlagTemplate( 2 );
						DetailSceneManager.changeDetailScene( OrganaizationDetailSceneManager.m_guestData.getDummyBoxPorter() );
						break;
					case OrganaizationDetailSceneManager.TYPE.GHOST_PR:
						DetailSceneManager.setNoUseFlagTemplate( 2 );
						DetailSceneManager.changeDetailScene( OrganaizationDetailSceneManager.m_porterBox );
						break;
					default:
						DetailSceneManager.setNoUseFlagTemplate( 5 );
						DetailSceneManager.changeDetailScene( OrganaizationManager.getBoxPorter( int.Parse( m_returnStrSplit[0] ), int.Parse( m_returnStrSplit[1] ) ) );
						break;
					}
					m_phaseSelect = 30;
				}
				else if( m_returnStrSplit[2] == "R" )
				{
					switch( OrganaizationDetailSceneManager.m_detailType )
					{
					case OrganaizationDetailSceneManager.TYPE.GUEST_PR:
						DetailSceneManager.setNoUseFlagTemplate( 2 );
						DetailSceneManager.changeDetailScene( OrganaizationDetailSceneManager.m_guestData.getDummyBoxRider() );
						break;
					case OrganaizationDetailSceneManager.TYPE.GHOST_PR:
						DetailSceneManager.setNoUseFlagTemplate( 2 );
						DetailSceneManager.changeDetailScene( OrganaizationDetailSceneManager.m_riderBox );
						break;
					default:
						DetailSceneManager.setNoUseFlagTemplate( 5 );
						DetailSceneManager.changeDetailScene( OrganaizationManager.getBoxRider( int.Parse( m_returnStrSplit[0] ), int.Parse( m_returnStrSplit[1] ) ) );
						break;
					}
					m_phaseSelect = 30;
				}
				else
				{
					// Item slot: with ghost data, a dummy item is built from the ghost's item ID
					// and count at index 0 or 1, and an ID of 0 or less counts as empty. Otherwise
					// the item comes from BoxManager using the pair's box number.
					OrgPair orgPair = OrganaizationManager.getPair( int.Parse( m_returnStrSplit[0] ), int.Parse( m_returnStrSplit[1] ) );

					BoxDataItem boxItem = null;
					if( OrganaizationDetailSceneManager.m_ghostUserData != null )
					{
						GhostUserData ghostUserData = OrganaizationDetailSceneManager.m_ghostUserData;
						if( m_returnStrSplit[2] == "PI1" )
						{
							if( ghostUserData.m_gdata.m_pdata.m_itemID[0] <= 0 ) boxItem = null;
							else
							{
								boxItem = DatabaseManager.getDummyItem( ghostUserData.m_gdata.m_pdata.m_itemID[0] );
								boxItem.m_tou = ghostUserData.m_gdata.m_pdata.m_itemCount[0];
							}
						}
						else if( m_returnStrSplit[2] == "PI2" )
						{
							if( ghostUserData.m_gdata.m_pdata.m_itemID[1] <= 0 ) boxItem = null;
							else
							{
								boxItem = DatabaseManager.getDummyItem( ghostUserData.m_gdata.m_pdata.m_itemID[1] );
								boxItem.m_tou = ghostUserData.m_gdata.m_pdata.m_itemCount[1];
							}
						}
						else if( m_returnStrSplit[2] == "RI1" )
						{
							if( ghostUserData.m_gdata.m_rdata.m_itemID[0] <= 0 ) boxItem = null;
							else
							{
								boxItem = DatabaseManager.getDummyItem( ghostUserData.m_gdata.m_rdata.m_itemID[0] );
								boxItem.m_tou = ghostUserData.m_gdata.m_rdata.m_itemCount[0];
							}
						}
						else if( m_returnStrSplit[2] == "RI2" )
						{
							if( ghostUserData.m_gdata.m_rdata.m_itemID[1] <= 0 ) boxItem = null;
							else
							{
								boxItem = DatabaseManager.getDummyItem( ghostUserData.m_gdata.m_rdata.m_itemID[1] );
								boxItem.m_tou = ghostUserData.m_gdata.m_rdata.m_itemCount[1];
							}
						}
					}
					else
					{
						if( m_returnStrSplit[2] == "PI1" ) boxItem = BoxManager.getItemBoxID( orgPair.m_pItemBoxNum[0] );
						else if( m_returnStrSplit[2] == "PI2" ) boxItem = BoxManager.getItemBoxID( orgPair.m_pItemBoxNum[1] );
						else if( m_returnStrSplit[2] == "RI1" ) boxItem = BoxManager.getItemBoxID( orgPair.m_rItemBoxNum[0] );
						else if( m_returnStrSplit[2] == "RI2" ) boxItem = BoxManager.getItemBoxID( orgPair.m_rItemBoxNum[1] );
					}

					// An empty slot opens no scene and returns to step 0.
					if( boxItem != null )
					{
						DetailSceneManager.setNoUseFlagTemplate( 5 );
						DetailSceneManager.changeDetailScene( boxItem );
						m_phaseSelect = 30;
					}
					else m_phaseSelect = 0;
				}
			}
			break;
		case 30:
			// Guest and ghost modes skip resetup; init built those from stored objects rather than
			// from OrganaizationManager.
			DetailSceneManager.restoreScene();
			switch( OrganaizationDetailSceneManager.m_detailType )
			{
			case OrganaizationDetailSceneManager.TYPE.GUEST_PR:
			case OrganaizationDetailSceneManager.TYPE.GHOST_PR:
				break;
			default:
				m_orgDetailObj.resetup();
				break;
			}
			m_phaseSelect = 0;
			break;
		///////
		case 40: {
			// Records the box ID in the chosen slot, using the same PR/Num mapping as step 42,
			// before the list scene can change it.
			OrgPair orgPair = OrganaizationManager.getPair( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID );
			if( ListSceneManager.m_orgItemPR == 0 ) // P
			{
				if( ListSceneManager.m_orgItemNum == 0 ) m_equipKeepBoxID = orgPair.m_pItemBoxNum[0];
				else m_equipKeepBoxID = orgPair.m_pItemBoxNum[1];
			}
			else // R
			{
				if( ListSceneManager.m_orgItemNum == 0 ) m_equipKeepBoxID = orgPair.m_rItemBoxNum[0];
				else m_equipKeepBoxID = orgPair.m_rItemBoxNum[1];
			}

			ListSceneManager.setNoSelectBoxIDList( OrganaizationManager.getTeamUsedItemBoxList( OrganaizationDetailSceneManager.m_teamID ) ); // 使われてるところはselectできない

			// Tells the list scene which pair it is editing.
			ListSceneManager.m_orgTeamNum = OrganaizationDetailSceneManager.m_teamID;
			ListSceneManager.m_orgRunNum = OrganaizationDetailSceneManager.m_runID;

			// Step 41 waits until this fade-out finishes, because isFadeMoveActive is checked at
			// the top of the method.
			m_orgDetailObj.fadeOut();
			m_phaseSelect++;
			break; }
		case 41:
			ListSceneManager.changeListScene();
			m_phaseSelect++;
			break;
		case 42:
			// Reads the pair again after the list scene and picks the same slot. If its box ID
			// differs from m_equipKeepBoxID (for example, kept 12 and now 15), the phase becomes
			// COM_EQUIPITEM; if they are equal, the screen is only restored.
			OrgPair orgPair2 = OrganaizationManager.getPair( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID );
			ulong nowBoxID = 0;
			if( ListSceneManager.m_orgItemPR == 0 ) // P
			{
				if( ListSceneManager.m_orgItemNum == 0 ) nowBoxID = orgPair2.m_pItemBoxNum[0];
				else nowBoxID = orgPair2.m_pItemBoxNum[1];
			}
			else // R
			{
				if( ListSceneManager.m_orgItemNum == 0 ) nowBoxID = orgPair2.m_rItemBoxNum[0];
				else nowBoxID = orgPair2.m_rItemBoxNum[1];
			}

			if( m_equipKeepBoxID != nowBoxID )
			{
				m_phase = PHASE.COM_EQUIPITEM;
			}
			ListSceneManager.restoreScene();

			m_orgDetailObj.resetup();

			m_orgDetailObj.fadeIn();

			// The reset runs in both cases, so SELECT starts again at step 0 once the equip
			// request finishes.
			m_phaseSelect = 0;
			break;
		}
	}
	public void phaseComEquipItem()
	{
		switch( m_phaseComEquipItem )
		{
		case 0:
			// gr is teamID plus one while num is runID unchanged; for example teamID 0 and runID 2
			// send gr=1 and num=2, together with the pair's four current item box numbers as
			// decimal strings.
			int ii = OrganaizationDetailSceneManager.m_teamID + 1;
			int jj = OrganaizationDetailSceneManager.m_runID;
			OrgPair orgPair = OrganaizationManager.getPair( OrganaizationDetailSceneManager.m_teamID, OrganaizationDetailSceneManager.m_runID );
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl( "equipItem.php" );
			m_stWWW.addField( "gr", "" + ii );
			m_stWWW.addField( "num", "" + jj );
			m_stWWW.addField( "pibn1", "" + orgPair.m_pItemBoxNum[0] );
			m_stWWW.addField( "pibn2", "" + orgPair.m_pItemBoxNum[1] );
			m_stWWW.addField( "ribn1", "" + orgPair.m_rItemBoxNum[0] );
			m_stWWW.addField( "ribn2", "" + orgPair.m_rItemBoxNum[1] );
			StWWWManager.add( m_stWWW );
			m_phaseComEquipItem++;
			break;
		case 1:
			// Only STATE.COMPLETE advances; any other state keeps the phase at step 1 and polls
			// again next frame.
			if( m_stWWW.getState() == StWWW.STATE.COMPLETE ) m_phaseComEquipItem++;
			break;

		case 2:
			// Resets the counter so the next changed slot sends a new request.
			m_phaseComEquipItem = 0;
			m_phase = PHASE.SELECT;
			break;
		}
	}
}
