/*
 * Shows a distance popup that follows a master object and can turn into a speed-up notice. setup
 * builds four parts from one animation file: a number, a meter label, a second label and a flash
 * effect, all parented to this object. exec counts frames, and when phase 0 ends it either kills
 * the popup or swaps those parts for one speed-up animation that lasts another phase. Each frame
 * the popup is placed above the master and every part that exists is run and then drawn. setup
 * must run before the first exec, because exec reads the master's position.
 */
using UnityEngine;


//==================================================================
//	区間距離表示クラス
//==================================================================
public class RunSurvivalCheckEffectObj : BaseObj{
	/// <summary>
	/// 0 while the distance is shown, 1 while the speed-up animation is shown.
	/// </summary>
	protected int		m_phase;
	/// <summary>
	/// Zero ends the popup after the distance phase; any other value moves it on to the speed-up
	/// phase.
	/// </summary>
	protected int		m_suFlag;
	protected int		m_timer;
	protected SS5AnimeObj		m_efObj;	//	フラッシュ演出
	protected NumObj			m_numObj;
	protected SS5AnimeObj		m_meterObj;
	protected SS5AnimeObj		m_toppaObj;
	protected SS5AnimeObj		m_speedUpObj;
	
	protected BaseObj			m_masterObj;

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunSurvivalCheckEffectObj() :base(){
	}
	//----------------------------------------------------------
	//	初期化
	//----------------------------------------------------------
	public override void	init()
	{
	}
	//----------------------------------------------------------
	//	EXEC
	//----------------------------------------------------------
	public override void	exec()
	{
		switch(m_phase){
		case 0:
			m_timer++;
			// The timer is incremented before this test, so a phase lasts 91 exec calls.
			if(m_timer > 90){
				m_timer = 0;
				if(m_suFlag == 0){
					kill ();
				}else{
					speedUp ();
					m_phase++;
				}
			}
			break;
		case 1:
			m_timer++;
			if(m_timer > 90){
				kill ();
			}
			break;
		}

		// The popup stays 224 units above the master every frame.
		m_trans.x = m_masterObj.getTrans ().x;
		if (!(m_masterObj is PorterBaseObj)) {
			m_trans.y = m_masterObj.getTrans ().y + 224.0f;
		} else {
			m_trans.y = m_masterObj.getTrans ().y + 224.0f;
		}
		calcMatrix ();
		// Null checks are needed because speedUp drops the distance parts, and m_speedUpObj stays
		// null until speedUp runs.
		if(m_efObj != null){
			m_efObj.exec();
		}
		if(m_numObj != null){
			m_numObj.exec();
		}
		if(m_meterObj != null){
			m_meterObj.exec();
		}
		if(m_toppaObj != null){
			m_toppaObj.exec();
		}
		if(m_speedUpObj != null){
			m_speedUpObj.exec();
		}
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		if(m_efObj != null){
			m_efObj.draw();
		}
		if(m_numObj != null){
			m_numObj.draw();
		}
		if(m_meterObj != null){
			m_meterObj.draw();
		}
		if(m_toppaObj != null){
			m_toppaObj.draw();
		}
		if(m_speedUpObj != null){
			m_speedUpObj.draw();
		}
	}
	//----------------------------------------------------------
	//	破棄
	//----------------------------------------------------------
	public override void	exit()
	{
	}
	//----------------------------------------------------------
	//	セットアップ
	//----------------------------------------------------------
	public void				setup(BaseObj obj,int dist,int speedUp)
	{
		m_masterObj = obj;
		m_suFlag	= speedUp;
		setCameraTrase (false);
		// Counts decimal digits; for example, 345 gives 3. Values below 10, including negatives,
		// give 1.
		int digit = 0;
		if (dist < 10) {
			digit = 1;
		} else if (dist < 100) {
			digit = 2;
		} else if (dist < 1000) {
			digit = 3;
		} else if (dist < 10000) {
			digit = 4;
		} else if (dist < 100000) {
			digit = 5;
		} else if (dist < 1000000) {
			digit = 6;
		}
		m_numObj = new NumObj (digit, 52.0f);
		m_numObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		// Each extra digit moves the number 26 left and the meter 26 right, so the pair stays
		// centred; with 3 digits they sit at -77 and 77.
		m_numObj.setNumTransXYZ (-25.0f - ((digit-1) * 26), 104.0f, 0.0f);
		m_numObj.setNumSeq (25);
		m_numObj.setNum (dist);
		m_numObj.setParentObj (this);
		
		m_meterObj = new SS5AnimeObj ();
		m_meterObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_meterObj.changeSeq2 (25, 10, false);
		m_meterObj.setTransXYZ (25.0f + ((digit-1) * 26), 92.0f, 0.0f);
		m_meterObj.setParentObj (this);
		
		m_toppaObj = new SS5AnimeObj ();
		m_toppaObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_toppaObj.changeSeq2 (25, 11, false);
		m_toppaObj.setTransXYZ (0.0f, 40.0f, 0.0f);
		m_toppaObj.setParentObj (this);

		m_efObj = new SS5AnimeObj ();
		m_efObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_efObj.changeSeq2 (34, 0, false);
		m_efObj.setTransXYZ (0.0f, 40.0f, 0.0f);
		m_efObj.setParentObj (this);
		m_efObj.setTick (GameGlobal.m_tickAnimeRunGame);
		
	}
	//----------------------------------------------------------
	//	スピードアップの文字
	//----------------------------------------------------------
	public void				speedUp()
	{
		// Dropping these references stops their exec and draw, so only the speed-up animation
		// remains.
		m_efObj = null;
		m_numObj = null;
		m_meterObj = null;
		m_toppaObj = null;

		m_speedUpObj = new SS5AnimeObj();
		m_speedUpObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_speedUpObj.changeSeq(36,false);
		m_speedUpObj.setTransXYZ(0.0f,0.0f,0.0f);
		m_speedUpObj.setParentObj (this);
		m_speedUpObj.setTick (GameGlobal.m_tickAnimeRunGame);
	}
}
