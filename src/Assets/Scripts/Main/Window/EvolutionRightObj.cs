/*
 * Builds the right panel of the evolution screen: the character to evolve, up to five required
 * materials, the gold cost and a decide button. setupP or setupR stores the source box and calls
 * setup to build the shared frame, five empty material slots and the button. It then fills slots
 * through addMaterial from the master data's five evolve item entries and computes the cost.
 * addMaterial and the cost check write m_evolutionChk, which picks the shortage mark shown and is
 * read back through checkEvolution. checkTouchIcon maps a hold or release over the target icon or
 * a filled slot to a string such as "2,TRIG,IS", and exit unregisters the button.
 */
using System.Collections.Generic;
using UnityEngine;

/*---------------------------------------------------------------------------------------------------*/
//進化画面右側UIクラス
/*---------------------------------------------------------------------------------------------------*/
public class EvolutionRightObj : FadeMoveObj
{
	/* 変数 */
	public int m_iconCount = 0;						//アイコンロード完了管理
	/// <summary>
	/// Holds whichever check wrote it last. The gold check in setupP and setupR runs after
	/// addMaterial and overwrites a 2 or 3 with 1. The field starts at 0 and is never set back to 0
	/// in this class.
	/// </summary>
	public int m_evolutionChk = 0;					//進化可能になっているか?(0:可能 1:G足りない 2:アイテム足りない 3:アイテム無し)
	/// <summary>
	/// Float counter, compared with 10 in checkTouchIcon.
	/// </summary>
	protected float m_holdTime = 0;					//ホールド時間控え
	protected string m_returnStr;					//タッチ判定
	
	/* ベースデータ */
	protected BoxDataPorter m_boxPorter = null;		//進化元ボックスデータ
	protected BoxDataRider m_boxRider = null;		//進化元ボックスデータ
	/// <summary>
	/// Holds only ITEM_SP material ids. setupP and setupR replace it with a new list before adding
	/// materials.
	/// </summary>
	protected List<int> m_materialItemList = new List<int>();	//進化に必要なアイテムリスト

	/* 表示物 */
	protected SS5AnimeObj m_targetBaseObj = null;				//ターゲットベースアニメ
	protected SS5AnimeObj m_baseObj = null;				//UIベースアニメ
	/// <summary>
	/// Five fixed slot frames created in setup. Slot i parents material icon i, its count badge and
	/// its count font.
	/// </summary>
	protected SS5AnimeObj[] m_iconBasebj = null;		//アイコンベースアニメ
	protected SS5AnimeObj[] m_iconTouchbj = null;		//アイコンタッチ用ベースアニメ
	protected PowerupEvolCampaignObj m_campaignObj = null;	//キャンペーンオブジェクト
	protected SS5AnimeObj m_beforeObj = null;			//現在のレア度
	protected SS5AnimeObj m_arrowObj = null;			//→

	protected SS5AnimeObj m_goldCalcBaseObj = null;		//所持ゴールドベースアニメ
	protected SS5AnimeObj m_notEnoughObj = null;		//×マーク
	protected IconSingleObj m_targetIconObj = null;		//ターゲットアイコン
	/// <summary>
	/// Slot i is non-null only once addMaterial has filled it, and null slots are skipped by the
	/// touch checks.
	/// </summary>
	protected EvolusionMaterial[] m_evolMaterial = new EvolusionMaterial[5];					//アイコンタッチ情報
	protected SS5AnimeObj[] m_needNumBaseObj = new SS5AnimeObj[5];	//アイコン上の必要数のベースアニメ
	protected FontObj[] m_needNumFontObj = new FontObj[5];			//アイコン上の必要数のフォント
	/// <summary>
	/// Entry order matches the slot index, because addMaterial uses the current Count as the slot.
	/// </summary>
	protected List<IconSingleObj> m_iconObjList = null;	//アイコンオブジェクトリスト
	protected MenuButtonObj m_decideObj = null;			//決定ボタン

	protected FontObj m_needGoldFontObj = null;			//必要ゴールドフォント
	protected FontObj m_goldUseFontObj = null;			//消費ゴールドフォント

	/****************************************************************************/
	//初期化
	/****************************************************************************/
	public EvolutionRightObj()
	{
	}
	public override void init()
	{
	}
	/****************************************************************************/
	//実行
	/****************************************************************************/
	public override void exec()
	{
		// Movement advances before the hidden check, so the panel can slide back in from x >=
		// 1136.
		fadeMoveExec();

		//非表示状態では実行不要
		if(m_trans.x >= 1136) { return; }

		calcMatrix();
		if(m_targetBaseObj != null)			{	m_targetBaseObj.exec();			}
		if(m_baseObj != null)				{	m_baseObj.exec();				}
		if(m_beforeObj != null)				{	m_beforeObj.exec();				}
		if(m_arrowObj != null)				{	m_arrowObj.exec();				}
		if(m_goldCalcBaseObj != null)		{	m_goldCalcBaseObj.exec();		}
		if(m_decideObj != null)				{	m_decideObj.exec();				}

		if(m_iconBasebj != null)
		{
			// The slot frames are not null-checked one by one, because setup creates all five
			// together.
			for(int i = 0; i < 5; i++){	m_iconBasebj[i].exec();	}
		}
		for(int i = 0; i < 5; i++)
		{
			if(m_needNumBaseObj[i] != null)			{	m_needNumBaseObj[i].exec();		}
		}

		if(m_targetIconObj != null)				{	m_targetIconObj.exec();			}
		if(m_iconObjList != null)
		{
			for(int i = 0; i < m_iconObjList.Count; i++)	{	m_iconObjList[i].exec();	}
		}
		if(m_campaignObj != null)				{	m_campaignObj.exec();			}
		if(m_notEnoughObj != null)				{	m_notEnoughObj.exec();			}
		if(m_needGoldFontObj != null)			{	m_needGoldFontObj.exec();		}
		for(int i = 0; i < 5; i++)
		{
			if(m_needNumFontObj[i] != null)		{	m_needNumFontObj[i].exec();	}
		}
	}
	/****************************************************************************/
	//描画
	/****************************************************************************/
	public override void draw()
	{
		//非表示状態では描画不要
		if(m_trans.x >= 1136) { return; }

		// Draw order sets the layering: frames and button first, then slot frames, count badges
		// and icons, with campaign, shortage mark and count fonts on top.
		if(m_targetBaseObj != null)			{	m_targetBaseObj.draw();			}
		if(m_baseObj != null)				{	m_baseObj.draw();				}
		if(m_beforeObj != null)				{	m_beforeObj.draw();				}
		if(m_arrowObj != null)				{	m_arrowObj.draw();				}
		if(m_goldCalcBaseObj != null)		{	m_goldCalcBaseObj.draw();		}
		if(m_decideObj != null)				{	m_decideObj.draw();				}

		if(m_iconBasebj != null)
		{
			for(int i = 0; i < 5; i++){	m_iconBasebj[i].draw();	}
		}
		for(int i = 0; i < 5; i++)
		{
			if(m_needNumBaseObj[i] != null)			{	m_needNumBaseObj[i].draw();		}
		}

		if(m_targetIconObj != null)				{	m_targetIconObj.drawIcon();		}
		if(m_iconObjList != null)
		{
			// All icons are drawn first, then every icon's drawCommon pass, so those overlays sit
			// above every icon.
			for(int i = 0; i < m_iconObjList.Count; i++)	{	m_iconObjList[i].drawIcon();	}
			for(int i = 0; i < m_iconObjList.Count; i++)	{	m_iconObjList[i].drawCommon();	}
		}
		if(m_campaignObj != null)				{	m_campaignObj.draw();			}
		if(m_notEnoughObj != null)				{	m_notEnoughObj.draw();			}
		if(m_needGoldFontObj != null)			{	m_needGoldFontObj.draw();		}
		for(int i = 0; i < 5; i++)
		{
			if(m_needNumFontObj[i] != null)		{	m_needNumFontObj[i].draw();		}
		}
	}
	/****************************************************************************/
	//終了
	/****************************************************************************/
	public override void exit()
	{
		// Unregistered and nulled, so the button stops taking input and a second exit does
		// nothing.
		if(m_decideObj != null)	{	m_decideObj.registOut();	m_decideObj = null;	}
	}
	/****************************************************************************/
	//セットアップ
	/****************************************************************************/
	public void setup()
	{
		//ベースオブジェクト
		m_targetBaseObj = new SS5AnimeObj();
		// The target frame and the material frame load the same animation file but use different
		// sequences.
		m_targetBaseObj.load("Graphics/UI/anim/str_evo.bytes");
		m_targetBaseObj.changeSeq(3);
		m_targetBaseObj.setTransTopXYZ(52, -224, 0);
		m_targetBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_targetBaseObj.setParentObj(this);
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo.bytes");
		m_baseObj.changeSeq(4);
		m_baseObj.setTransTopXYZ(376, -290, 0);
		m_baseObj.setParentObj(this);

		// 矢印
		m_arrowObj = new SS5AnimeObj();
		m_arrowObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_arrowObj.changeSeq(12);
		m_arrowObj.setTransTopXYZ(162, -224, 0);
		m_arrowObj.setTick(2);
		m_arrowObj.setParentObj(this);

		//ゴールド消費オブジェクト
		m_goldCalcBaseObj = new SS5AnimeObj();
		m_goldCalcBaseObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_goldCalcBaseObj.changeSeq(7);
		m_goldCalcBaseObj.setTransTopXYZ(408, -520, 0);
		m_goldCalcBaseObj.setParentObj(this);
		//必要ゴールド
		m_needGoldFontObj = new FontObj();
		m_needGoldFontObj.setTransXYZ(128, 2, 0);
		m_needGoldFontObj.setSize(22);
		m_needGoldFontObj.setColor(1, 1, 1, 1);
		// Placeholder text until setupP or setupR writes the real cost.
		m_needGoldFontObj.text("00000000G");
		m_needGoldFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_needGoldFontObj.setParentObj(m_goldCalcBaseObj);
		if(m_needGoldFontObj != null){	m_needGoldFontObj.exec();	}

		//アイコンベースアニメ
		m_iconBasebj = new SS5AnimeObj[5];
		// The first two positions form the top row and the last three the bottom row, relative to
		// m_baseObj.
		Vector2[] iconPos = { new Vector2(-57, 80), new Vector2(57, 80),			//上段アイコン
							  new Vector2(-114, -72), new Vector2(0, -72), new Vector2(114, -72) }; //下段アイコン
		for(int i = 0; i < 5; i++)
		{
			m_iconBasebj[i] = new SS5AnimeObj();
			m_iconBasebj[i].load("Graphics/UI/anim/str_evo2.bytes");
			m_iconBasebj[i].changeSeq2(9,1);	//空枠1
			m_iconBasebj[i].setTransXYZ(iconPos[i].x, iconPos[i].y, 0);
			m_iconBasebj[i].setParentObj(m_baseObj);
		}

		//動的に増えるアイコンリスト
		m_iconObjList = new List<IconSingleObj>();

		//進化に関する変数の初期化
		for(int i = 0; i < 5; i++)
		{
			// Clears slot data left by any earlier setup, so old materials are neither drawn nor
			// hit.
			m_evolMaterial[i] = null;
			m_needNumBaseObj[i] = null;
			m_needNumFontObj[i] = null;
		}

		//キャンペーンオブジェクト
		m_campaignObj = new PowerupEvolCampaignObj();
		m_campaignObj.setTransXYZ(-242, 32, 0);
		m_campaignObj.setParentObj(m_targetBaseObj);
		m_campaignObj.setType(1, 0);

		//ボタンの作成
		m_decideObj = new MenuButtonObj();
		m_decideObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_decideObj.setTransBottomXYZ(472, 46, 0);
		m_decideObj.changeSeq(13);
		m_decideObj.setSize(192, 80);
		m_decideObj.setParentObj(this);
		m_decideObj.regist("決定");
	}
	/*--------------------------------------------------------------------------*/
	//ポーター関連
	/*--------------------------------------------------------------------------*/
	public void setupP(ulong boxID)
	{
		//変数のセットアップ
		m_boxPorter = BoxManager.getPorterBoxID(boxID);

		//ベースオブジェクト
		setup();

		//現在のレア度
		m_beforeObj = new SS5AnimeObj();
		m_beforeObj.load("Graphics/UI/anim/str_evo2.bytes");
		// setupR uses variant 1 of the same sequence.
		m_beforeObj.changeSeq2(11,0);
		m_beforeObj.setTransXYZ(4, 58, 0);
		m_beforeObj.setParentObj(m_targetBaseObj);

		//ターゲットアイコン
		m_targetIconObj = new IconSingleObj();
		m_targetIconObj.setTransXYZ(4, -12, 0);
		m_targetIconObj.setupP(m_boxPorter);
		m_targetIconObj.setParentObj(m_targetBaseObj);

		//アイコン用データの初期化
		m_materialItemList = new List<int>();
		for(int i = 0; i < 5; i++)
		{
			// Zero entries are skipped, so materials pack into the lowest slots. For example,
			// entries {0, A, 0, B, 0} fill slots 0 and 1.
			if(m_boxPorter.m_mdata.m_evolveItem[i] == 0)	{	continue;	}

			addMaterial(m_boxPorter.m_mdata.m_evolveItem[i], m_boxPorter.m_mdata.m_evolveItemCount[i]); 
		}

		//進化に必要な金
		int evolutionGold = (m_boxPorter.m_mdata.m_enhanceMoney*m_boxPorter.m_mdata.m_rarity)*(100-m_boxPorter.m_lv);
		//キャンペーン換算
		if(DatabaseManager.checkCampaignOpen(CampaignTable.POWERUP_EVOL_COST_HALF) == true)			{	evolutionGold = evolutionGold/2;	}
		else if(DatabaseManager.checkCampaignOpen(CampaignTable.POWERUP_EVOL_COST_NONE) == true)	{	evolutionGold = 0;					}
		// 進化資金が足りない時は、フォントをアラートカラーに
		if (evolutionGold > UserInfo.MONEY)
		{
			// The cost is (enhanceMoney × rarity) × (100 − level). It is halved by the half-cost
			// campaign or zeroed by the free one, and the half check wins if both are open. For
			// example, 10 × 3 × (100 − 40) = 1800, or 900 when halved. A cost above the held money
			// turns the text red.
			m_needGoldFontObj.setColor(1.0f, 0.0f, 0.0f, 1.0f);
			// Overwrites any 2 or 3 set by addMaterial, so a money shortage takes display
			// priority.
			m_evolutionChk = 1;
		}
		//進化資金のテキストをセット
		m_needGoldFontObj.text(evolutionGold.ToString()+"G");

		// 不足時の表示
		m_notEnoughObj = null;
		// Only values 1 and 2 get a mark; 3 (an unselected material character) shows none.
		if(m_evolutionChk == 1)
		{
			//資金不足
			m_notEnoughObj = new SS5AnimeObj();
			m_notEnoughObj.load("Graphics/UI/anim/str_evo2.bytes");
			m_notEnoughObj.changeSeq2(5,0);
			m_notEnoughObj.setTransBottomXYZ(248, 46, 0);
			m_notEnoughObj.setParentObj(this);
		}
		else if(m_evolutionChk == 2)
		{
			//素材不足
			m_notEnoughObj = new SS5AnimeObj();
			m_notEnoughObj.load("Graphics/UI/anim/str_evo2.bytes");
			m_notEnoughObj.changeSeq2(5,1);
			m_notEnoughObj.setTransBottomXYZ(192, 46, 0);
			m_notEnoughObj.setParentObj(this);
		}
	}
	/*--------------------------------------------------------------------------*/
	//ライダー関連
	/*--------------------------------------------------------------------------*/
	public void setupR(ulong boxID)
	{
		//変数のセットアップ
		m_boxRider = BoxManager.getRiderBoxID(boxID);

		//設定
		setup();

		//現在のレア度
		m_beforeObj = new SS5AnimeObj();
		m_beforeObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_beforeObj.changeSeq2(11,1);
		m_beforeObj.setTransXYZ(4, 58, 0);
		m_beforeObj.setParentObj(m_targetBaseObj);

		//ターゲットアイコン
		m_targetIconObj = new IconSingleObj();
		m_targetIconObj.setTransXYZ(4, -12, 0);
		m_targetIconObj.setupR(m_boxRider);
		m_targetIconObj.setParentObj(m_targetBaseObj);

		//アイコン用データの初期化
		m_materialItemList = new List<int>();
		for(int i = 0; i < 5; i++)
		{
			if(m_boxRider.m_mdata.m_evolveItem[i] == 0)	{	continue;	}

			addMaterial(m_boxRider.m_mdata.m_evolveItem[i], m_boxRider.m_mdata.m_evolveItemCount[i]); 
		}

		//進化に必要な金
		int evolutionGold = (m_boxRider.m_mdata.m_enhanceMoney*m_boxRider.m_mdata.m_rarity)*(100-m_boxRider.m_lv);
		//キャンペーン換算
		if(DatabaseManager.checkCampaignOpen(CampaignTable.POWERUP_EVOL_COST_HALF) == true)			{	evolutionGold = evolutionGold/2;	}
		else if(DatabaseManager.checkCampaignOpen(CampaignTable.POWERUP_EVOL_COST_NONE) == true)	{	evolutionGold = 0;					}
		//進化資金が足りない時は、フォントをアラートカラーに
		if(evolutionGold > UserInfo.MONEY)
		{
			// Same cost rule as setupP, using the rider's master data and level.
			m_needGoldFontObj.setColor(1.0f, 0.0f, 0.0f, 1.0f);
			m_evolutionChk = 1;
		}
		//進化資金のテキストをセット
		m_needGoldFontObj.text(evolutionGold.ToString()+"G");

		// 不足時の表示
		m_notEnoughObj = null;
		if(m_evolutionChk == 1)
		{
			//資金不足
			m_notEnoughObj = new SS5AnimeObj();
			m_notEnoughObj.load("Graphics/UI/anim/str_evo2.bytes");
			m_notEnoughObj.changeSeq2(5,0);
			m_notEnoughObj.setTransBottomXYZ(248, 46, 0);
			m_notEnoughObj.setParentObj(this);
		}
		else if(m_evolutionChk == 2)
		{
			//素材不足
			m_notEnoughObj = new SS5AnimeObj();
			m_notEnoughObj.load("Graphics/UI/anim/str_evo2.bytes");
			m_notEnoughObj.changeSeq2(5,1);
			m_notEnoughObj.setTransBottomXYZ(192, 46, 0);
			m_notEnoughObj.setParentObj(this);
		}
	}
	/*--------------------------------------------------------------------------*/
	//進化素材アイコンの追加
	/*--------------------------------------------------------------------------*/
	public void addMaterial(int id, int num=1)
	{
		// Integer division strips the lowest seven digits to get the type prefix compared with
		// MasterDataType below.
		int type = id / 10000000;
		// The slot index is the number of materials added so far, so calls fill slots 0 to 4 in
		// order. A sixth call would index past the five-element arrays.
		int count = m_iconObjList.Count;
		int count2 = BoxManager.getPossessionCount(id);
		int count3 = num;
		// One fewer is counted when ListSceneManager's evolve target has this same id. For
		// example, holding 3 copies shows 2.
		if((ListSceneManager.m_targetEvolBoxPorter != null) && (ListSceneManager.m_targetEvolBoxPorter.m_id == id))	{	count2--;	}
		if((ListSceneManager.m_targetEvolBoxRider != null) && (ListSceneManager.m_targetEvolBoxRider.m_id == id))	{	count2--;	}

		//選択済みの素材のデータを作る
		m_evolMaterial[count] = new EvolusionMaterial();
		m_evolMaterial[count].m_type = type;
		m_evolMaterial[count].m_id = id;

		IconSingleObj iconObj = new IconSingle2Obj();
		iconObj.setTransXYZ(0, 0, 0);
		iconObj.setupSimple(id);
		iconObj.addNum(count2);
		// The icon sits inside slot frame count. An owned count of 0 or less greys it at 0.3.
		iconObj.setParentObj(m_iconBasebj[count]);
		//所持数無しなら暗くする
		if(count2 <= 0)						{	iconObj.setColor(0.3f, 0.3f, 0.3f, 1);	}

		//ポーターの場合
		if(type == (int)MasterDataType.PORTER)
		{
			//素材ポーターが未選択なら暗くする
			if(ListSceneManager.m_evolMaterialPorter[count] == null)
			{
				// An unselected material character greys the icon at 0.5 and sets the check to 3.
				// A selected one drops the owned-count label instead.
				iconObj.setColor(0.5f, 0.5f, 0.5f, 1);
				m_evolutionChk = 3;
			}
			else
			{
				iconObj.removeNum();
			}
		}
		//ライダーの場合
		else if(type == (int)MasterDataType.RIDER)
		{
			//素材ライダーが未選択なら暗くする
			if(ListSceneManager.m_evolMaterialRider[count] == null)
			{
				iconObj.setColor(0.5f, 0.5f, 0.5f, 1);
				m_evolutionChk = 3;
			}
			else
			{
				iconObj.removeNum();
			}
		}
		
		//アイコン上の必要数のベース
		m_needNumBaseObj[count] = new SS5AnimeObj();
		m_needNumBaseObj[count].load("Graphics/UI/anim/str_evo2.bytes");
		m_needNumBaseObj[count].changeSeq(8);
		m_needNumBaseObj[count].setTransXYZ(0,-76,0);
		m_needNumBaseObj[count].setParentObj(m_iconBasebj[count]);

		//アイコン上の必要数
		m_needNumFontObj[count] = new FontObj();
		m_needNumFontObj[count].setTransXYZ(32, -74, 0);
		m_needNumFontObj[count].setSize(22);
		m_needNumFontObj[count].setColor(1, 1, 1, 1);
		m_needNumFontObj[count].text(count3.ToString());
		m_needNumFontObj[count].setPlacement(FontObj.PLACE.CENTER);
		m_needNumFontObj[count].setParentObj(m_iconBasebj[count]);
		//必要数に足りていないなら文字を赤くする
		if(count3 > count2)
		{
			// A need above the owned count turns the number red and sets the check to 2,
			// overriding a 3 set just above for the same slot.
			m_needNumFontObj[count].setColor(1, 0, 0, 1);
			m_needNumFontObj[count].text(count3.ToString());
			m_evolutionChk = 2;
		}

		//アイコンオブジェクト
		m_iconObjList.Add(iconObj);
		//素材アイテムIDリストに加える
		if(type == (int)MasterDataType.ITEM_SP)	{	m_materialItemList.Add(id);	}
	}
	/*--------------------------------------------------------------------------*/
	//アイコンタッチ判定
	/*--------------------------------------------------------------------------*/
	public string checkTouchIcon()
	{
		//変数
		m_returnStr = null;
		Vector2 basePos = new Vector2(m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13);

		//タッチ
		if(StTouch.getHold(0) == true)
		{
			m_holdTime++;
			// Fires once, on the tenth consecutive held call.
			if(m_holdTime == 10)
			{
				Vector2 touchPos = StTouch.getHoldPos(0);

				//対象キャラ
				Vector2 pos = new Vector2(m_targetIconObj.getMatrix().m03, m_targetIconObj.getMatrix().m13);
				// The target and every material use the same 108 by 108 hit square, with edges
				// excluded.
				if((pos.x - 54) < touchPos.x && touchPos.x < (pos.x + 54) &&
				   (pos.y - 54) < touchPos.y && touchPos.y < (pos.y + 54))
				{
					m_returnStr = "0" + ",HOLD";
					// BP when a porter source is set, otherwise BR.
					if(m_boxPorter != null)		{	m_returnStr += ",BP";	}
					else						{	m_returnStr += ",BR";	}
				}
				//素材キャラ
				for(int i = 0; i < 5; i++)
				{
					// Empty slots are skipped. A material hit overwrites a target hit, and the
					// loop stops at the first matching slot.
					if(m_evolMaterial[i] == null)	{	continue;	}

					pos = new Vector2(m_iconBasebj[i].getMatrix().m03, m_iconBasebj[i].getMatrix().m13);
					if((pos.x - 54) < touchPos.x && touchPos.x < (pos.x + 54) &&
					   (pos.y - 54) < touchPos.y && touchPos.y < (pos.y + 54))
					{
						// The slot index leads the string, e.g. "1,HOLD,R". A type outside porter,
						// rider and special item gets EMPTY.
						m_returnStr = i.ToString() + ",HOLD";
						if(m_evolMaterial[i].m_type == (int)MasterDataType.PORTER)		{	m_returnStr += ",P";		}
						else if(m_evolMaterial[i].m_type == (int)MasterDataType.RIDER)	{	m_returnStr += ",R";		}
						else if(m_evolMaterial[i].m_type == (int)MasterDataType.ITEM_SP){	m_returnStr += ",IS";		}
						else    														{	m_returnStr += ",EMPTY";	}
						break;
					}
				}
			}
		}
		else if(StTouch.getRelease(0) == true)
		{
			// A release over an icon gives TRIG with no hold-time requirement, whether or not a
			// HOLD already fired.
			Vector2 touchPos = StTouch.getReleasePos(0);

			//対象キャラ
			Vector2 pos = new Vector2(m_targetIconObj.getMatrix().m03, m_targetIconObj.getMatrix().m13);
			if((pos.x - 54) < touchPos.x && touchPos.x < (pos.x + 54) &&
			   (pos.y - 54) < touchPos.y && touchPos.y < (pos.y + 54))
			{
				m_returnStr = "0" + ",TRIG";
				if(m_boxPorter != null)		{	m_returnStr += ",BP";	}
				else						{	m_returnStr += ",BR";	}
			}
			//素材キャラ
			for(int i = 0; i < 5; i++)
			{
				if(m_evolMaterial[i] == null)	{	continue;	}

				pos = new Vector2(m_iconBasebj[i].getMatrix().m03, m_iconBasebj[i].getMatrix().m13);
				if((pos.x - 54) < touchPos.x && touchPos.x < (pos.x + 54) &&
				   (pos.y - 54) < touchPos.y && touchPos.y < (pos.y + 54))
				{
					m_returnStr = i.ToString() + ",TRIG";
					if(m_evolMaterial[i].m_type == (int)MasterDataType.PORTER)		{	m_returnStr += ",P";		}
					else if(m_evolMaterial[i].m_type == (int)MasterDataType.RIDER)	{	m_returnStr += ",R";		}
					else if(m_evolMaterial[i].m_type == (int)MasterDataType.ITEM_SP) {	m_returnStr += ",IS";		}
					else    														{	m_returnStr += ",EMPTY";	}
					break;
				}
			}
		}
		else
		{
			// Reset only when neither a hold nor a release is reported.
			m_holdTime = 0;
		}
		return m_returnStr;
	}
	/*--------------------------------------------------------------------------*/
	//ゲッター
	/*--------------------------------------------------------------------------*/
	public IconSingleObj getIconObj(int idx)
	{
		// The index must be below the number of materials added, otherwise the List throws
		// ArgumentOutOfRangeException.
		return m_iconObjList[idx];
	}
	public EvolusionMaterial getEvolutionMaterialInfo(int idx)
	{
		// Null for slots that addMaterial has not filled.
		return m_evolMaterial[idx];	//タッチ情報
	}
	public int checkEvolution()
	{
		// Meant to be read after setupP or setupR. It is 0 only when no shortage condition was
		// hit.
		return m_evolutionChk;	//進化可能になっているか?
	}
	public List<int> getMaterialItemList()
	{
		// The list itself is returned, so callers see later additions and can change it.
		return m_materialItemList;
	}
};
