/*
 * Builds the left panel of the evolution screen, which shows what a chosen porter or rider will
 * become. setupP or setupR looks up the box by id, takes the object from getCopy, swaps its id for
 * the master data's evolve id and reloads the master data. It then builds an icon and a parameter
 * panel parented to this object and fades in. exec and draw skip the child objects once the panel
 * has slid to x <= -1136. checkTouchIcon turns a long hold or a release over the icon into a
 * comma-separated result string, and the getters expose the preview box and the icon.
 */
using UnityEngine;

/*---------------------------------------------------------------------------------------------------*/
//進化画面左側UIクラス
/*---------------------------------------------------------------------------------------------------*/
public class EvolutionLeftObj : FadeMoveObj
{
	/* 変数 */
	protected string m_returnStr;					//タッチ判定
	/// <summary>
	/// Counts consecutive calls with the touch held. It is reset to 0 only on a call that reports
	/// neither a hold nor a release.
	/// </summary>
	protected int m_holdTime;						//ホールド時間控え

	/* これから変身するキャラ */
	protected BoxDataPorter m_nextPorter = null;	//ボックスデータ
	/// <summary>
	/// Only the field matching the setup call is assigned; the other stays null.
	/// </summary>
	protected BoxDataRider m_nextRider = null;		//ボックスデータ

	/* 表示物 */
	protected SS5AnimeObj m_baseObj = null;				//ベースアニメ
	protected IconSingleObj m_iconObj = null;			//アイコン

	protected StrEvoParamObj m_detParamObj = null;		//ステータス

	/****************************************************************************/
	//初期化
	/****************************************************************************/
	public EvolutionLeftObj()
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
		// Fade and movement advance before the hidden check, so the panel can still slide back
		// into view.
		fadeMoveExec();

		//非表示状態では実行不要
		if(m_trans.x <= -1136) { return; }

		calcMatrix();
		if(m_baseObj != null)		{	m_baseObj.exec();		}
		if(m_detParamObj != null)	{	m_detParamObj.exec();	}
		if(m_iconObj != null)		{	m_iconObj.exec();		}
	}
	/****************************************************************************/
	//描画
	/****************************************************************************/
	public override void draw()
	{
		//非表示状態では描画不要
		if(m_trans.x <= -1136) { return; }

		if(m_baseObj != null)		{	m_baseObj.draw();		}
		if(m_detParamObj != null)	{	m_detParamObj.draw();	}
		if(m_iconObj != null)		{	m_iconObj.drawIcon();	}
	}
	/****************************************************************************/
	//終了
	/****************************************************************************/
	public override void exit()
	{
	}
	/****************************************************************************/
	//セットアップ
	/****************************************************************************/
	/*--------------------------------------------------------------------------*/
	//ポーター関連
	/*--------------------------------------------------------------------------*/
	public void setupP(ulong boxID)
	{
		// The changes are made on the object getCopy returns. Its id becomes the master data's
		// evolve id and the master data is reloaded for it, so the icon and the stats show the
		// evolved form.
		BoxDataPorter porter = BoxManager.getPorterBoxID(boxID).getCopy();
		porter.m_id = porter.m_mdata.m_evolveID;
		porter.m_mdata = DatabaseManager.getPorter(porter.m_id);
		m_nextPorter = porter;

		//キャラクターアイコン
		m_iconObj = new IconSingleObj();
		m_iconObj.setTransTopXYZ(-476, -224, 0);
		m_iconObj.setupP(porter);
		m_iconObj.setParentObj(this);

		//未獲得なら黒くする
		if(porter.m_mdata.m_collection == 0)	{	m_iconObj.setColor(0.3f, 0.3f, 0.3f, 1);	}

		//パラメータオブジェクト
		m_detParamObj = new StrEvoParamObj();
		m_detParamObj.setTransTopXYZ(-304, -356, 0);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(porter);
		m_detParamObj.setupExpGauge();
		// Movement phase and fade start only after all children exist.
		setTypeMovePhase(1);
		fadeIn();
	}
	/*--------------------------------------------------------------------------*/
	//ライダー関連
	/*--------------------------------------------------------------------------*/
	public void setupR(ulong boxID)
	{
		// The looked-up box is kept so that its skill can be compared with the evolved form's
		// skill.
		BoxDataRider baseRider = BoxManager.getRiderBoxID(boxID);
		BoxDataRider rider = baseRider.getCopy();
		rider.m_id = rider.m_mdata.m_evolveID;
		rider.m_mdata = DatabaseManager.getRider(rider.m_id);
		// Stored before the skill check below, which still changes this same object: if the
		// evolved skill differs, the skill level drops to 1.
		m_nextRider = rider;

		// Sk違い
		if (rider.m_mdata.m_skill != baseRider.m_mdata.m_skill)
			rider.m_skillLv = 1;

		//ライダーアイコン
		m_iconObj = new IconSingleObj();
		m_iconObj.setTransTopXYZ(-476, -224, 0);
		m_iconObj.setupR(rider);
		m_iconObj.setParentObj(this);

		//未獲得なら黒くする
		if(rider.m_mdata.m_collection == 0)	{	m_iconObj.setColor(0.3f, 0.3f, 0.3f, 1);	}

		//パラメータオブジェクト
		m_detParamObj = new StrEvoParamObj();
		// The rider parameters sit 20 units lower than the porter ones at -356.
		m_detParamObj.setTransTopXYZ(-304, -376, 0);
		m_detParamObj.setParentObj(this);
		m_detParamObj.setup(rider);
		m_detParamObj.setupExpGauge();
		setTypeMovePhase(1);
		fadeIn();
	}
	/*--------------------------------------------------------------------------*/
	//アイコンタッチ判定
	/*--------------------------------------------------------------------------*/
	public string checkTouchIcon()
	{
		//変数
		m_returnStr = null;
		// Icon centre, read from the translation entries of its world matrix.
		Vector2 basePos = new Vector2(m_iconObj.getMatrix().m03, m_iconObj.getMatrix().m13);

		//タッチ
		if(StTouch.getHold(0) == true)
		{
			m_holdTime++;
			// The equality test makes a hold fire only once, on the tenth consecutive held call,
			// not on every later call.
			if(m_holdTime == 10)
			{
				Vector2 touchPos = StTouch.getHoldPos(0);
				// The hit area is a 108 by 108 square around the centre with edges excluded. For
				// example, with centre x 100 it accepts x strictly between 46 and 154.
				if((basePos.x - 54) < touchPos.x && touchPos.x < (basePos.x + 54) &&
				   (basePos.y - 54) < touchPos.y && touchPos.y < (basePos.y + 54))
				{
					// The result reads like "0,HOLD,TP". Porter is checked first, and if the icon
					// holds neither box, only "0,HOLD" is returned.
					m_returnStr = "0" + ",HOLD";
					if(m_iconObj.getPorterBox() != null)	{	m_returnStr += ",TP";	}
					else if(m_iconObj.getRiderBox() != null){	m_returnStr += ",TR";	}
				}
			}
		}
		else if(StTouch.getRelease(0) == true)
		{
			// A release has no hold-time requirement, so a short tap gives a TRIG result.
			Vector2 touchPos = StTouch.getReleasePos(0);
			if((basePos.x - 54) < touchPos.x && touchPos.x < (basePos.x + 54) &&
			   (basePos.y - 54) < touchPos.y && touchPos.y < (basePos.y + 54))
			{
				m_returnStr = "0" + ",TRIG";
				if(m_iconObj.getPorterBox() != null)	{	m_returnStr += ",TP";	}
				else if(m_iconObj.getRiderBox() != null){	m_returnStr += ",TR";	}
			}
		}
		else
		{
			m_holdTime = 0;
		}
		// Null when nothing was hit this call.
		return m_returnStr;
	}
	/*--------------------------------------------------------------------------*/
	//ゲッター
	/*--------------------------------------------------------------------------*/
	public IconSingleObj getIconObj()
	{
		return m_iconObj;
	}
	public BoxDataPorter getEvolPorter()
	{
		return m_nextPorter;
	}
	public BoxDataRider getEvolRider()
	{
		return m_nextRider;
	}
	/*--------------------------------------------------------------------------*/
	//ステータス開閉に関する処理
	/*--------------------------------------------------------------------------*/
	public bool checkTouchAbility() {
		// Throws NullReferenceException if called before setupP or setupR creates the parameter
		// object.
		return m_detParamObj.checkTouchAbility();
	}
	public string getTouchAbilityStr() {
		return m_detParamObj.getTouchAbilityStr();
	}
};
