/*
 * Three screen parts for powering up a unit, each updated by exec and drawn by draw once per
 * frame. PowerupEvolCampaignObj rebuilds its list of open campaign ids on every exec and cycles
 * through them: it fades one banner animation in, holds it, fades it out, then moves to the next.
 * PowerUpLeftObj shows the target's icon and parameter panel. PowerUpRightObj shows a ten-slot
 * material grid, the campaign banner, the water, gold and exp readouts and the decide button. Both
 * panels report touches as comma-separated strings. On PowerUpRightObj, setup must run before
 * setupMaterialIcon, exec, draw or updataWater, because those use the objects that setup creates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class PowerupEvolCampaignObj : BaseObj
{
	//=============================
	//メンバ
	//=============================
	protected int m_type;
	protected int m_pr;

	/// <summary>
	/// Campaign ids that are open right now, rebuilt from DatabaseManager on every exec.
	/// </summary>
	protected List<int> m_cidList;
	/// <summary>
	/// Position in m_cidList of the banner on show. It changes only in phase 0, where it is reduced
	/// modulo the current count.
	/// </summary>
	protected int m_index;
	/// <summary>
	/// Banner cycle: 0 pick next and rebuild, 1 wait for a second campaign, 2 fade in, 3 hold, 4
	/// fade out.
	/// </summary>
	protected int m_phase;
	protected int m_time;
	
	protected float m_modeAlpha = 1.0f;

	protected List<SS5AnimeObj> m_mojiObj;
	
	//=============================
	//メソッド
	//=============================
	/**
	 * 初期化処理
	 */
	public override void init()
	{
	}

	/**
	 * 更新処理
	 */
	public override void exec()
	{
		// Type 0 offers ids 1–4, then 5–7 when m_pr is 0 or 8–13 otherwise. Any other type offers
		// only 14 and 15. Each id is kept only while checkCampaignOpen reports it open.
		if(m_type == 0)
		{
			m_cidList = new List<int>();
			if(DatabaseManager.checkCampaignOpen(1)){
				m_cidList.Add(1);
			}
			if(DatabaseManager.checkCampaignOpen(2)){
				m_cidList.Add(2);
			}
			if(DatabaseManager.checkCampaignOpen(3)){
				m_cidList.Add(3);
			}
			if(DatabaseManager.checkCampaignOpen(4)){
				m_cidList.Add(4);
			}
			if(m_pr == 0)
			{
				if(DatabaseManager.checkCampaignOpen(5)){
					m_cidList.Add(5);
				}
				if(DatabaseManager.checkCampaignOpen(6)){
					m_cidList.Add(6);
				}
				if(DatabaseManager.checkCampaignOpen(7)){
					m_cidList.Add(7);
				}
									
			}
			else{
				if(DatabaseManager.checkCampaignOpen(8)){
					m_cidList.Add(8);
				}
				if(DatabaseManager.checkCampaignOpen(9)){
					m_cidList.Add(9);
				}
				if(DatabaseManager.checkCampaignOpen(10)){
					m_cidList.Add(10);
				}
				if(DatabaseManager.checkCampaignOpen(11)){
					m_cidList.Add(11);
				}
				if(DatabaseManager.checkCampaignOpen(12)){
					m_cidList.Add(12);
				}
				if(DatabaseManager.checkCampaignOpen(13)){
					m_cidList.Add(13);
				}
			}
		}
		else{
			m_cidList = new List<int>();
			if(DatabaseManager.checkCampaignOpen(14)){
				m_cidList.Add(14);
			}
			if(DatabaseManager.checkCampaignOpen(15)){
				m_cidList.Add(15);
			}
		}

		switch(m_phase)
		{
		case 0:
			// With no open campaign the index is left as it is, and change then leaves m_mojiObj
			// empty. With one campaign, (0+1)%1 keeps the index at 0.
			if(m_cidList.Count > 0)
			{
				// Starting from index 0 with three campaigns, the first banner shown is index 1,
				// then 2, then 0. The modulo keeps the index valid even if the list shrank since
				// the last pass.
				m_index = (m_index+1)%m_cidList.Count;
			}
			change();
			m_phase++;
			break;

		case 1:
			// With fewer than two campaigns the cycle stays in this phase, so a single banner is
			// never faded or swapped.
			if(m_cidList.Count > 1)
			{
				m_phase++;
			}
			break;

		case 2:
			// Alpha rises 0.1 per exec, so a fade from 0 takes about ten frames. It is clamped to
			// exactly 1 before the hold starts.
			m_color.a += 0.1f;
			if(m_color.a >= 1.0f)
			{
				m_color.a = 1.0f;
				m_phase++;
			}
			break;

		case 3:
			m_time++;
			// m_time counts 1 to 151 before the check passes, so the banner holds for 151 frames.
			// It is reset here so the next hold starts from zero.
			if(m_time > 150)
			{
				m_time = 0;
				m_phase++;
			}
			break;

		case 4:
			m_color.a -= 0.1f;
			if(m_color.a <= 0.0f)
			{
				m_color.a = 0.0f;
				// Returning to phase 0 picks the next id and rebuilds the banner on the next exec,
				// while alpha is still at 0.
				m_phase=0;
			}
			break;

		}

		// The matrix is computed after the phase logic and before the children run, so the
		// children use this frame's transform.
		calcMatrix();

		if(m_mojiObj != null){
			for(int i=0;i<m_mojiObj.Count;i++){
				m_mojiObj[i].exec();
			}
		}
	}

	/**
	 * 描画処理
	 */
	public override void draw()
	{
		if(m_mojiObj != null){
			for(int i=0;i<m_mojiObj.Count;i++){
				m_mojiObj[i].draw();
			}
		}
	}

	/**
	 * 終了処理
	 */
	public override void exit()
	{
	}

	/// <summary>
	/// pr chooses between the two id groups of type 0 and defaults to 0. The new values take effect
	/// on the next exec, because the list is rebuilt there.
	/// </summary>
	public void setType(int type,int pr = 0)
	{
		m_type = type;
		m_pr = pr;
	}
	/// <summary>
	/// Replaces the banner with a new list holding at most one animation. It is that for
	/// m_cidList[m_index], a sequence of str_evo2.bytes chosen per id by the switch. An id outside
	/// 1–15 leaves the list empty.
	/// </summary>
	public void change()
	{
		m_mojiObj = new List<SS5AnimeObj>();

		// A null or empty list still leaves m_mojiObj as a fresh empty list, so exec and draw then
		// show nothing.
		if(m_cidList == null || m_cidList.Count <= 0)
		return;

		SS5AnimeObj tmpObj = null;


		int tmp = m_cidList[m_index];
		switch(tmp){
			case 1:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,4, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 2:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,11, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 3:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,12, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 4:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,3, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 5:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,5, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 6:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,13, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 7:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,14, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 8:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,0, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 9:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,6, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 10:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,7, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 11:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,1, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;

			case 12:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,8, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;

			case 13:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,9, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 14:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,2, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
			case 15:
			tmpObj = new SS5AnimeObj();
			tmpObj.load("Graphics/UI/anim/str_evo2.bytes");
			tmpObj.changeSeq2(0,10, false);
			tmpObj.setParentObj(this);
			m_mojiObj.Add(tmpObj);
			break;
			
		}
		
		

	}

}

/// <summary>
/// Left panel: the target unit's icon and its StrEvoParamObj detail panel. Both are built by setupP
/// or setupR, which must run before any touch or exp call.
/// </summary>
public class PowerUpLeftObj : FadeMoveObj
{
	//=============================
	//メンバ
	//=============================
	protected string m_returnStr;
	/// <summary>
	/// Counts consecutive checkTouchIcon calls while the touch is held. It is reset only when there
	/// is neither a hold nor a release.
	/// </summary>
	protected int m_holdTime;

	protected SS5AnimeObj m_baseObj;
	protected IconSingleObj m_iconObj;
	protected StrEvoParamObj m_detParamObj;
	
	
	//=============================
	//メソッド
	//=============================
	
	/**
	 * 初期化処理
	 */
	
	public override void init()
	{
	}
	
	/**
	 * 更新処理
	 */
	public override void exec()
	{
		// The fade-move runs before the off-screen test, so a panel that slides back in resumes
		// updating.
		fadeMoveExec();
		
		// At x of -1136 or less the panel is treated as fully off screen. Matrix and child updates
		// are skipped, and draw skips too.
		if(m_trans.x <= -1136f){
			return;
		}
		
		calcMatrix();
		
		if(m_baseObj != null){
			m_baseObj.exec();
		}
		
		if(m_detParamObj != null){
			m_detParamObj.exec();
		}
		
		if(m_iconObj != null){
			m_iconObj.exec();
		}
		
	}
	
	/**
	 * 描画処理
	 */
	public override void draw()
	{
		if(m_trans.x <= -1136f){
			return;
		}
		
		if(m_baseObj != null){
			m_baseObj.draw();
		}
		
		if(m_detParamObj != null){
			m_detParamObj.draw();
		}
		
		if(m_iconObj != null){
			m_iconObj.drawIcon();
		}
	}
	
	/**
	 * 終了処理
	 */
	public override void exit()
	{
	}
	/// <summary>
	/// The icon must be set up before the detail panel, because the panel reads the porter box back
	/// from the icon. Move phase 1 is set before fadeIn starts the entrance.
	/// </summary>
	public void setupP(ulong boxID){
		m_iconObj = new IconSingleObj();
		m_iconObj.setTransTopXYZ(-476, -224, 0);
		m_iconObj.setupP(BoxManager.getPorterBoxID(boxID));
		m_iconObj.setParentObj(this);
		
		m_detParamObj = new StrEvoParamObj();
		m_detParamObj.setTransTopXYZ(-304, -356, 0);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(m_iconObj.getPorterBox());
		m_detParamObj.setupExpGauge();
		
		setTypeMovePhase(1);
		fadeIn();
	}
	
	/// <summary>
	/// Rider variant of setupP. It differs only in the box lookup, the box passed on, and the
	/// detail panel placed 20 units lower.
	/// </summary>
	public void setupR(ulong boxID){
		m_iconObj = new IconSingleObj();
		m_iconObj.setTransTopXYZ(-476, -224, 0);
		m_iconObj.setupR(BoxManager.getRiderBoxID(boxID));
		m_iconObj.setParentObj(this);
		
		m_detParamObj = new StrEvoParamObj();
		m_detParamObj.setTransTopXYZ(-304, -376, 0);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(m_iconObj.getRiderBox());
		m_detParamObj.setupExpGauge();
		
		setTypeMovePhase(1);
		fadeIn();
	}

	//タッチチェック結果を返す
	//アイコン
	public string checkTouchIcon(){
		
		// Cleared each call, so null means nothing was hit this frame.
		m_returnStr = null;
		
		// The hit test is centred on the icon's world translation taken from its matrix, so setupP
		// or setupR must already have run.
		Vector2 basePos = new Vector2(m_iconObj.getMatrix().m03,m_iconObj.getMatrix().m13);
		
		if(StTouch.getHold(0)){
			m_holdTime++;
			// Fires once per press, on exactly the tenth held call. A longer hold does not repeat
			// it, because the counter keeps climbing past 10.
			if(m_holdTime == 10){
				Vector2 pos = StTouch.getHoldPos(0);
				// The hit box is 108 units square. With the icon at (100, 200), a touch hits when
				// 46 < x < 154 and 146 < y < 254, edges excluded.
				if(basePos.x - 54f < pos.x && pos.x < basePos.x + 54f &&
					basePos.y - 54f < pos.y && pos.y < basePos.y + 54f){
					
					//アイコン
					m_returnStr = "0,HOLD";

					// The result is "0,HOLD" or "0,TRIG", followed by ",TP" when the icon holds a
					// porter or ",TR" when it holds a rider.
					if(m_iconObj.getPorterBox() != null){
						m_returnStr = m_returnStr+",TP";
					}else if(m_iconObj.getRiderBox() != null){
						m_returnStr = m_returnStr+",TR";
					}

				}
			}
		}else if(StTouch.getRelease(0)){
			Vector2 pos = StTouch.getReleasePos(0);
			if(basePos.x - 54f < pos.x && pos.x < basePos.x + 54f &&
				basePos.y - 54f < pos.y && pos.y < basePos.y + 54f){
				
				
				//アイコン
				m_returnStr = "0,TRIG";

				if(m_iconObj.getPorterBox() != null){
					m_returnStr = m_returnStr+",TP";
				}else if(m_iconObj.getRiderBox() != null){
					m_returnStr = m_returnStr+",TR";
				}
				
			}
		}else{
			m_holdTime = 0;
		}
		
		return m_returnStr;
	}
	
	public IconSingleObj getIconObj(){
		return m_iconObj;
	}
	
	/// <summary>
	/// updataExpAdd, checkTouchAbility and getTouchAbilityStr pass straight to the detail panel, so
	/// they need setupP or setupR first.
	/// </summary>
	public void updataExpAdd(int exp){
		m_detParamObj.updataExpAdd(exp);
	}

	public bool checkTouchAbility()
	{
		return m_detParamObj.checkTouchAbility();
	}

	public string getTouchAbilityStr()
	{
		return m_detParamObj.getTouchAbilityStr();
	}

}


//強化資料の画面右側---------------------
//強化素材アイコン
//経験値の水
//経験値
//強化ボタン
//強化素材選択
public class PowerUpRightObj : FadeMoveObj
{
	//=============================
	//メンバ
	//=============================
	public int m_iconCount = 0;
	/// <summary>
	/// Water chosen by the last updataWater call. It is zeroed by resetWater and read back through
	/// getUseWater.
	/// </summary>
	public int m_useWater = 0;
	/// <summary>
	/// Held-frame counter of the same kind as the left panel's. It is a float, but it only ever
	/// moves in whole steps, so the test for 10 is exact.
	/// </summary>
	protected float m_holdTime;
	protected string m_returnStr;

	protected SS5AnimeObj m_baseObj;
	
	protected SS5AnimeObj[] m_iconBasebj;
	protected SS5AnimeObj[] m_iconTouchbj;
	
	/// <summary>
	/// Campaign banner shown on the grid with type 0. Its second group is chosen by setup's
	/// tragetType.
	/// </summary>
	protected PowerupEvolCampaignObj m_campaignObj;
	
	protected SS5AnimeObj m_waterBaseObj;
	protected MenuButtonObj m_waterButtonObj;

	protected SS5AnimeObj m_expCalcBaseObj;

	protected List<IconSingleObj> m_iconObjList;
	protected List<PUExInfoObj> m_iconInfoObjList;
	
	protected MenuButtonObj m_decideObj;
	protected ButtonBaseObj m_buttonControllObj;

	protected FontObj m_waterUseFontObj;
	protected FontObj m_waterRemainFontObj;
	protected FontObj m_goldUseFontObj;
	protected FontObj m_expFontObj;
	protected FontObj m_expRemainFontObj;
	
	//=============================
	//メソッド
	//=============================
	/**
	 * 初期化処理
	 */
	public override void init()
	{
	}

	/**
	 * 更新処理
	 */
	public override void exec()
	{
		fadeMoveExec();

		if(m_trans.x >= 1136f){
			return;
		}

		calcMatrix();

		if(m_baseObj != null){
			m_baseObj.exec();
		}
		
		// Indexes the ten slot arrays without a null check, so exec and draw need setup to have
		// run first.
		for(int i=0;i<10;i++){
			m_iconBasebj[i].exec();
			m_iconTouchbj[i].exec();
		}
		
		if(m_campaignObj != null){
			m_campaignObj.exec();
		}
		if(m_waterBaseObj != null){
			m_waterBaseObj.exec();
		}
		if(m_waterButtonObj != null){
			m_waterButtonObj.exec();
		}
		if(m_expCalcBaseObj != null){
			m_expCalcBaseObj.exec();
		}
		if(m_iconObjList != null){
			for(int i=0;i<m_iconObjList.Count;i++){
				m_iconObjList[i].exec();
			}
		}
		
		if(m_iconInfoObjList != null){
			for(int i=0;i<m_iconInfoObjList.Count;i++){
				m_iconInfoObjList[i].exec();
			}
		}

		if(m_decideObj != null){
			m_decideObj.exec();
		}
		if(m_waterUseFontObj != null){
			m_waterUseFontObj.exec();
		}
		if(m_waterRemainFontObj != null){
			m_waterRemainFontObj.exec();
		}
		if(m_goldUseFontObj != null){
			m_goldUseFontObj.exec();
		}
		if(m_expFontObj != null){
			m_expFontObj.exec();
		}
		if(m_expRemainFontObj != null){
			m_expRemainFontObj.exec();
		}
		if(m_buttonControllObj != null){
			m_buttonControllObj.exec();
		}
	}

	/**
	 * 描画処理
	 */
	public override void draw()
	{
		if(m_trans.x >= 1136f){
			return;
		}

		if(m_baseObj != null){
			m_baseObj.draw();
		}
		
		for(int i=0;i<10;i++){
			m_iconBasebj[i].draw();
			m_iconTouchbj[i].draw();
		}
		
		if(m_campaignObj != null){
			m_campaignObj.draw();
		}
		if(m_waterBaseObj != null){
			m_waterBaseObj.draw();
		}
		if(m_waterButtonObj != null){
			m_waterButtonObj.draw();
		}
		
		if(m_expCalcBaseObj != null){
			m_expCalcBaseObj.draw();
		}
		// Every icon is drawn before any drawCommon overlay, so no icon covers a neighbour's
		// overlay. The PU info objects below follow the same two-pass order.
		if(m_iconObjList != null){
			for(int i=0;i<m_iconObjList.Count;i++){
				m_iconObjList[i].drawIcon();
			}

			for(int i=0;i<m_iconObjList.Count;i++){
				m_iconObjList[i].drawCommon();
			}
		}
		
		if(m_iconInfoObjList != null){	// PU情報:描画
			for(int i=0;i<m_iconInfoObjList.Count;i++){
				m_iconInfoObjList[i].drawPU();
			}
			for(int i=0;i<m_iconInfoObjList.Count;i++){
				m_iconInfoObjList[i].drawFont();
			}
		}

		if(m_decideObj != null){
			m_decideObj.draw();
		}
		if(m_waterUseFontObj != null){
			m_waterUseFontObj.draw();
		}
		if(m_waterRemainFontObj != null){
			m_waterRemainFontObj.draw();
		}
		if(m_goldUseFontObj != null){
			m_goldUseFontObj.draw();
		}
		if(m_expFontObj != null){
			m_expFontObj.draw();
		}
		if(m_expRemainFontObj != null){
			m_expRemainFontObj.draw();
		}
	}

	/**
	 * 終了処理
	 */
	public override void exit()
	{
		// Unregisters the decide button and drops it. The button controller is unregistered but
		// kept, so a later setup skips creating another.
		if(m_decideObj != null){
			m_decideObj.registOut();
			m_decideObj = null;
		}
		if(m_buttonControllObj != null){
			m_buttonControllObj.registOut();
		}
	}

	/// <summary>
	/// Builds every fixed part of the panel. Slot frames, touch frames and the campaign banner hang
	/// under m_baseObj. The water text hangs under the water base, and the gold and exp text under
	/// the exp-calc base, so moving a base moves its children.
	/// </summary>
	public void setup(int tragetType=0)
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo.bytes");
		m_baseObj.changeSeq(2, false);
		m_baseObj.setTransTopXYZ(254, -256, 0);
		m_baseObj.setParentObj(this);
		
		m_iconBasebj = new SS5AnimeObj[10];
		m_iconTouchbj = new SS5AnimeObj[10];

		for(int i=0;i<10;i++){
			m_iconBasebj[i] = new SS5AnimeObj();
			m_iconBasebj[i].load("Graphics/UI/anim/str_evo2.bytes");
			m_iconBasebj[i].changeSeq(9,false);
			// Two rows of five slots, 112 units apart. For slot 7, x = -218 + 2·112 = 6 and y = 42
			// − 112 = -70. setupMaterialIcon uses the same formula, so each icon lands on its
			// frame.
			m_iconBasebj[i].setTransXYZ(-218+(i%5)*112,42-(i/5)*112,0);
			m_iconBasebj[i].setParentObj(m_baseObj);

			m_iconTouchbj[i] = new SS5AnimeObj();
			m_iconTouchbj[i].load("Graphics/UI/anim/str_evo2.bytes");
			m_iconTouchbj[i].changeSeq(10,false);
			m_iconTouchbj[i].setTransXYZ(-218+(i%5)*112,42-(i/5)*112,0);
			m_iconTouchbj[i].setParentObj(m_baseObj);
		}
		
		setTypeMovePhase(0);
		fadeIn();
		
		m_campaignObj = new PowerupEvolCampaignObj();
		m_campaignObj.setTransXYZ(-456,52,0);
		m_campaignObj.setParentObj(m_baseObj);
		m_campaignObj.setType(0,tragetType);

		m_waterBaseObj = new SS5AnimeObj();
		m_waterBaseObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_waterBaseObj.changeSeq(2, false);
		m_waterBaseObj.setTransTopXYZ(88, -512, 0);
		m_waterBaseObj.setParentObj(this);

		m_waterButtonObj = new MenuButtonObj();
		m_waterButtonObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_waterButtonObj.setTransXYZ(0, 44, 0);
		m_waterButtonObj.changeSeq(3);
		m_waterButtonObj.setSize(208, 84);
		m_waterButtonObj.setParentObj(m_waterBaseObj);
		m_waterButtonObj.regist("経験値の水");

		m_waterUseFontObj = new FontObj();
		m_waterUseFontObj.setTransXYZ(96, -29, 0);
		m_waterUseFontObj.setParentObj(m_waterBaseObj);
		m_waterUseFontObj.setSize(23);
		m_waterUseFontObj.setColor(0.8f,0.8f,0.8f,1f);
		m_waterUseFontObj.text("0m");
		m_waterUseFontObj.setStrWidthLimit(116);
		m_waterUseFontObj.setPlacement(FontObj.PLACE.RIGHT);
		
		m_waterRemainFontObj = new FontObj();
		m_waterRemainFontObj.setTransXYZ(96, -57, 0);
		m_waterRemainFontObj.setParentObj(m_waterBaseObj);
		m_waterRemainFontObj.setSize(23);
		m_waterRemainFontObj.setColor(0.8f,0.8f,0.8f,1f);
		// The remaining water starts as the full amount, because nothing has been used yet.
		m_waterRemainFontObj.text(UserInfo.WATER.ToString()+"m");
		m_waterRemainFontObj.setStrWidthLimit(116);
		m_waterRemainFontObj.setPlacement(FontObj.PLACE.RIGHT);

		m_expCalcBaseObj = new SS5AnimeObj();
		m_expCalcBaseObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_expCalcBaseObj.changeSeq(6, false);
		m_expCalcBaseObj.setTransTopXYZ(406, -472, 0);
		m_expCalcBaseObj.setParentObj(this);

		m_goldUseFontObj = new FontObj();
		m_goldUseFontObj.setTransXYZ(136, 35, 0);
		m_goldUseFontObj.setParentObj(m_expCalcBaseObj);
		m_goldUseFontObj.setSize(23);
		m_goldUseFontObj.setColor(1f,1f,1f,1f);
		m_goldUseFontObj.text("0G");

		m_goldUseFontObj.setPlacement(FontObj.PLACE.RIGHT);
		
		m_expFontObj = new FontObj();
		m_expFontObj.setTransXYZ(120, 1, 0);
		m_expFontObj.setParentObj(m_expCalcBaseObj);
		m_expFontObj.setSize(23);
		m_expFontObj.setColor(1f,1f,1f,1f);
		m_expFontObj.text("0");
		m_expFontObj.setPlacement(FontObj.PLACE.RIGHT);
		
		m_expRemainFontObj = new FontObj();
		m_expRemainFontObj.setTransXYZ(120, -31, 0);
		m_expRemainFontObj.setParentObj(m_expCalcBaseObj);
		m_expRemainFontObj.setSize(23);
		m_expRemainFontObj.setColor(1f,0f,0f,1f);
		m_expRemainFontObj.text("0");
		m_expRemainFontObj.setPlacement(FontObj.PLACE.RIGHT);

		m_decideObj = new MenuButtonObj();
		m_decideObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_decideObj.setTransBottomXYZ(472, 46, 0);
		m_decideObj.changeSeq(13);
		m_decideObj.setSize(192, 80);
		m_decideObj.setParentObj(this);
		m_decideObj.regist("決定");

		// The controller is attached to the first touch frame and registered only once.
		// checkTouchIcon returns null while it is missing or inactive.
		if(m_buttonControllObj == null){
			m_buttonControllObj = new ButtonBaseObj();
			m_buttonControllObj.setParentObj(m_iconTouchbj[0]);
			m_buttonControllObj.regist("強化素材選択");
		}
	}

	/// <summary>
	/// Builds one icon and one PU info badge for each material in
	/// ListSceneManager.m_powerUpMaterialList, then fills in the gold, exp and leftover-exp text.
	/// If that list is null, both lists stay empty and the text is not updated.
	/// </summary>
	public void setupMaterialIcon(){

		m_iconObjList = new List<IconSingleObj>();
		m_iconInfoObjList = new List<PUExInfoObj>();

		List<PowerUpMaterial> tmpList = ListSceneManager.m_powerUpMaterialList;
		if(tmpList == null){
			return;
		}
		
		m_iconCount = tmpList.Count;

		IconSingleObj tmpObj = null;
		PUExInfoObj PUExInfo = null;
		for(int i=0;i<m_iconCount;i++){
			tmpObj = new IconSingleObj();
			tmpObj.setTransXYZ(-218+(i%5)*112,42-(i/5)*112,0);

			// m_type picks the icon source: 1 porter, 2 rider, 3 item, 4 special item. Any other
			// value leaves the icon without content, but it still takes a slot.
			if(tmpList[i].m_type == 1){
				tmpObj.setupP(tmpList[i].m_materialP);
			}else if(tmpList[i].m_type == 2){
				tmpObj.setupR(tmpList[i].m_materialR);
			}else if(tmpList[i].m_type == 3){
				tmpObj.setupItem(tmpList[i].m_materialIN);
			}else if(tmpList[i].m_type == 4){
				tmpObj.setupItemSpMaterial(tmpList[i].m_materialIS);
			}

			tmpObj.setParentObj(m_baseObj);
			m_iconObjList.Add(tmpObj);

			// PU情報:情報格納処理::start
			PUExInfo = new PUExInfoObj();
			PUExInfo.setTransXYZ(0, 46, 0);
			PUExInfo.setup();
			PUExInfo.setParentObj(tmpObj);
			if(tmpList[i].m_type == 1){
				// A porter with the target's master id shows KP and speed bonuses unless those are
				// already maxed. It shows a characteristic bonus of 100 when the ability state is
				// 0 or 3.
				if(ListSceneManager.m_powerUpTarget.m_porter.m_mdata.m_id == tmpList[i].m_materialP.m_mdata.m_id){
					if(!ListSceneManager.m_powerUpTarget.m_porter.checkPlusKpMax()){
						PUExInfo.addKPPlus();
					}
					if(!ListSceneManager.m_powerUpTarget.m_porter.checkPlusSpeedMax()){
						PUExInfo.addSpeedPlus();
					}
					int abilityState = ListSceneManager.m_powerUpTarget.m_porter.getAbilityState();
					if(abilityState == 0 || abilityState == 3){
						PUExInfo.addCharacteristic(100);
					}
				}
			}else if(tmpList[i].m_type == 2){
				// A rider with the target's master id can show KP, ability 100 and skill level 25.
				// A different rider sharing only the skill can show just skill level 10.
				if(ListSceneManager.m_powerUpTarget.m_rider.m_mdata.m_id == tmpList[i].m_materialR.m_mdata.m_id){
					if(!ListSceneManager.m_powerUpTarget.m_rider.checkPlusKpMax()){
						PUExInfo.addKPPlus();
					}
					if(ListSceneManager.m_powerUpTarget.m_rider.getAbilityLock() > 0){
						PUExInfo.addAbility(100);
					}
					if(ListSceneManager.m_powerUpTarget.m_rider.getSkillLvRemain() > 0){
						PUExInfo.addSkillLv(25);
					}
				}else if(ListSceneManager.m_powerUpTarget.m_rider.m_mdata.m_skill == tmpList[i].m_materialR.m_mdata.m_skill){
					if(ListSceneManager.m_powerUpTarget.m_rider.getSkillLvRemain() > 0){
						PUExInfo.addSkillLv(10);
					}
				}
			}else if(tmpList[i].m_type == 3){
				// For these item groups the bonus amount comes from the item's master value and is
				// shown only while the matching target stat still has room. Items outside the
				// listed ids get no badge content.
				int matID = tmpList[i].m_materialIN.m_id;
				if(matID == 40000101 || 
				   matID == 40000102 ||
				   matID == 40000103 ||
				   matID == 40000104 ||
				   matID == 40000105 ||
				   matID == 40000106){
					if(ListSceneManager.m_powerUpTarget.m_rider.getAbilityLock() > 0){
						PUExInfo.addAbility(tmpList[i].m_materialIN.m_mdata.m_value);
					}
				}else if(matID == 40000201 ||
						 matID == 40000202 ||
						 matID == 40000203 ||
						 matID == 40000204 ||
						 matID == 40000205 ||
						 matID == 40000206){
					if(ListSceneManager.m_powerUpTarget.m_rider.getSkillLvRemain() > 0){
						PUExInfo.addSkillLv(tmpList[i].m_materialIN.m_mdata.m_value);
					}
				}else if(matID == 40000601 ||
					     matID == 40000602 ||
					     matID == 40000603 ||
					     matID == 40000604 ||
					     matID == 40000605 ||
					     matID == 40000606){
					int abilityState = ListSceneManager.m_powerUpTarget.m_porter.getAbilityState();
					if(abilityState == 0 || abilityState == 3){
						PUExInfo.addCharacteristic(tmpList[i].m_materialIN.m_mdata.m_value);
					}
				}else if(matID == 40000401 || matID == 40000501){
					int itemSlot = 0;
					if(ListSceneManager.m_powerUpTarget.m_porter != null){
						itemSlot = ListSceneManager.m_powerUpTarget.m_porter.m_itemSlot;
					}else{
						itemSlot = ListSceneManager.m_powerUpTarget.m_rider.m_itemSlot;
					}
					
					// The item slot badge shows only while the target's slot count is below 2. The
					// count is read from the porter when there is one, otherwise from the rider.
					if(itemSlot < 2){
						PUExInfo.addItemSlot();
					}
				}
			}else if(tmpList[i].m_type == 4){
				int matID = tmpList[i].m_materialIS.m_id;
				// For special items, a porter target can show KP or speed plus while that stat is
				// under 50. A rider target can show only KP plus.
				if(ListSceneManager.m_powerUpTarget.m_porter != null){
					if(matID == 30090601){
						if(ListSceneManager.m_powerUpTarget.m_porter.m_plusKP < 50){
							PUExInfo.addKPPlus();
						}
					}else if(matID == 30090101){
						if(ListSceneManager.m_powerUpTarget.m_porter.m_plusSpeed < 50){
							PUExInfo.addSpeedPlus();
						}
					}
				}else if(ListSceneManager.m_powerUpTarget.m_rider != null){
					if(matID == 30090601){
						if(ListSceneManager.m_powerUpTarget.m_rider.m_plusKP < 50){
							PUExInfo.addKPPlus();
						}
					}
				}
			}
			
			// startup runs only after every bonus has been added, so the badge starts with its
			// full set.
			PUExInfo.startup();
			m_iconInfoObjList.Add(PUExInfo);
			// PU情報:情報格納処理::end
		}

		int money = ListSceneManager.getCalcPowerUpNeedMoney();
		int matExp = ListSceneManager.getCalcPowerUpMaterialExp();
		int expRemain = 0;
		if(ListSceneManager.m_powerUpTarget.m_porter != null){
			BoxDataPorter porter = ListSceneManager.m_powerUpTarget.m_porter;
			// Passes the material exp into the level calculation and shows its m_expRemainOver as
			// the leftover-exp figure.
			LvExpCalc lvExpCalc = DatabaseManager.getCalcLvP(porter.m_id,porter.m_lv,porter.m_exp,matExp);
			expRemain = lvExpCalc.m_expRemainOver;
		}else{
			BoxDataRider rider = ListSceneManager.m_powerUpTarget.m_rider;			
			LvExpCalc lvExpCalc = DatabaseManager.getCalcLvR(rider.m_id,rider.m_lv,rider.m_exp,matExp);
			expRemain = lvExpCalc.m_expRemainOver;
		}

		m_goldUseFontObj.text(money.ToString()+"G");
		m_expFontObj.text(matExp.ToString());
		m_expRemainFontObj.text(expRemain.ToString());
	}

	/// <summary>
	/// Water covers only the exp still missing after materials, capped at what the user owns. With
	/// maxNeedExp 5000, nowMatExp 3200 and 1000 water owned, 1800 is missing, so all 1000 are used
	/// and 0m remains. With 3000 owned, 1800 are used and 1200m remains.
	/// </summary>
	public void updataWater(int maxNeedExp, int nowMatExp)
	{
		m_useWater = 0;
		int remainExp = maxNeedExp - nowMatExp;

		// Materials that already exceed the need give a negative gap, which is clamped so no water
		// is used.
		if(remainExp < 0){
			remainExp = 0;
		}
		
		if(remainExp > UserInfo.WATER){
			m_useWater = UserInfo.WATER;
		}else{
			m_useWater = remainExp;
		}
		
		m_waterUseFontObj.text(m_useWater.ToString()+"m");
		m_waterRemainFontObj.text((UserInfo.WATER-m_useWater).ToString()+"m");
	}

	/// <summary>
	/// Finds the exp the porter still needs to reach its top level from its current exp, then
	/// applies the shared rule.
	/// </summary>
	public void updataWater(BoxDataPorter porter, int nowMatExp){
		int maxNeedExp = DatabaseManager.getIDMaxLvNeedExp(porter.m_id, porter.m_exp);
		updataWater(maxNeedExp,nowMatExp);
	}

	public void updataWater(BoxDataRider rider, int nowMatExp){
		int maxNeedExp = DatabaseManager.getIDMaxLvNeedExp(rider.m_id, rider.m_exp);
		updataWater(maxNeedExp,nowMatExp);
	}

	/// <summary>
	/// Shows zero use and the full stock, as setup does.
	/// </summary>
	public void resetWater()
	{
		m_useWater = 0;

		m_waterUseFontObj.text(m_useWater.ToString()+"m");
		m_waterRemainFontObj.text(UserInfo.WATER.ToString()+"m");
	}

	public int getUseWater(){
		return m_useWater;
	}
	
	//タッチチェック結果を返す
	//アイコン
	public string checkTouchIcon(){
		
		m_returnStr = null;
		
		// Slot centres are offsets from m_baseObj's world translation, so they follow the panel as
		// it slides.
		Vector2 basePos = new Vector2(m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13);
		
		if(m_buttonControllObj == null || !m_buttonControllObj.isActive()){
			return null;
		}
		
		// The press flag is cleared each call and set again only on a slot hit, so it stays up
		// only for the frame that reports one.
		m_buttonControllObj.setPressFlag(false);

		if(StTouch.getHold(0)){
			m_holdTime++;
			if(m_holdTime == 10){
				Vector2 pos = StTouch.getHoldPos(0);
				Vector2 bPos = Vector2.zero;
				for(int i=0;i<10;i++){
					// Centres use y = 46 − row·112, each with a ±54 box. With the base at (300,
					// -200), slot 6 is centred at (194, -266). The first slot that matches wins.
					bPos = new Vector2(-218+(i%5)*112 + basePos.x,46-(i/5)*112 + basePos.y);
					
					if(bPos.x - 54f < pos.x && pos.x < bPos.x + 54f &&
					   bPos.y - 54f < pos.y && pos.y < bPos.y + 54f){
						//アイコン
						m_returnStr = i + ",HOLD";
						// Slots at or past m_iconCount, or icons holding none of the four kinds,
						// report ",EMPTY". Filled slots report P, R, IN or IS, giving results such
						// as "3,HOLD,R".
						if(i < m_iconCount){
							if(m_iconObjList[i].getPorterBox() != null){
								m_returnStr = m_returnStr + ",P";
							}else if(m_iconObjList[i].getRiderBox() != null){
								m_returnStr = m_returnStr + ",R";
							}else if(m_iconObjList[i].getItemBox() != null){
								m_returnStr = m_returnStr + ",IN";
							}else if(m_iconObjList[i].getItemSpBox() != null){
								m_returnStr = m_returnStr + ",IS";
							} else {
								m_returnStr = m_returnStr + ",EMPTY";
							}
						}else{
							m_returnStr = m_returnStr + ",EMPTY";
						}
						
						m_buttonControllObj.setPressFlag(true);
						break;
					}
				}
			}
			
		}else if(StTouch.getRelease(0)){
			Vector2 pos = StTouch.getReleasePos(0);
			Vector2 bPos = Vector2.zero;
			// A release is tested once, with no hold count, so a tap reports TRIG even after a
			// HOLD was reported during the same press.
			for(int i=0;i<10;i++){
				bPos = new Vector2(-218+(i%5)*112 + basePos.x,46-(i/5)*112 + basePos.y);
				
				if(bPos.x - 54f < pos.x && pos.x < bPos.x + 54f &&
				   bPos.y - 54f < pos.y && pos.y < bPos.y + 54f){
					//アイコン
					m_returnStr = i + ",TRIG";
					if(i < m_iconCount){
						if(m_iconObjList[i].getPorterBox() != null){
							m_returnStr = m_returnStr + ",P";
						}else if(m_iconObjList[i].getRiderBox() != null){
							m_returnStr = m_returnStr + ",R";
						}else if(m_iconObjList[i].getItemBox() != null){
							m_returnStr = m_returnStr + ",IN";
						}else if(m_iconObjList[i].getItemSpBox() != null){
							m_returnStr = m_returnStr + ",IS";
						}else{
							m_returnStr = m_returnStr + ",EMPTY";
						}
					}else{
						m_returnStr = m_returnStr + ",EMPTY";
					}
					m_buttonControllObj.setPressFlag(true);
					break;
				}
			}
			
		}else{
			m_holdTime = 0;
		}
		
		return m_returnStr;
	}

	/// <summary>
	/// Indexes the icon list directly, so idx must be below the number of icons that
	/// setupMaterialIcon built.
	/// </summary>
	public IconSingleObj getIconObj(int idx){
		return m_iconObjList[idx];
	}
}
