/*
 * Animates the crystal count on the run result screen. setup reads the current total from UserInfo
 * and the run's gain from RunResultParam, then builds a result.bytes sprite frame with gained and
 * total labels, an arrow and two number texts parented to it. After start sets m_phase to 1, each
 * exec call moves up to m_speed crystals from the gain to the total and enters phase 2 when none
 * remain. skip moves them all at once, and setup must run first because counting writes to the
 * total text it creates.
 */
using UnityEngine;

public class RunResultCrystalObj : BaseObj
{
	protected int m_crystal;
	protected int m_crystalAdd;
	/// <summary>
	/// Phase 0 idles, 1 counts crystals each frame, and 2 means finished.
	/// </summary>
	protected int m_phase;
	protected int m_speed = 3;
	protected RunResultParam m_result = null;

	protected SS5AnimeObj m_baseObj = null;
	protected SS5AnimeObj m_crystalGetObj = null;
	protected SS5AnimeObj m_crystalyTotalObj = null;
	protected SS5AnimeObj[] m_arrowObj = null;
	protected SS5AnimeObj m_bonusObj = null;

	protected FontObj m_crystalGetNumFontObj = null;
	protected FontObj m_crystalTotalNumFontObj = null;
	//--------------------------------------------------------------------------------------------------------------
	//基本処理
	//--------------------------------------------------------------------------------------------------------------
	public RunResultCrystalObj() {
	}

	public override void init() {
	}

	public override void exec() {
		switch(m_phase){
		case 0:
			break;

		case 1:
			// Three consecutive totals always include one multiple of 3, so each full frame of
			// three passes plays the sound once.
			for(int i=0; i<m_speed; i++){
				if(m_crystalAdd > 0){
					m_crystalAdd--;
					m_crystal++;
					if(m_crystal % 3 == 0)	StSound.playSe(24);
					// The total is capped at 999999999; once reached, each later increment is
					// clamped back to it.
					if(m_crystal > 999999999) m_crystal = 999999999;
					// Counted updates write the bare number, without the 個 suffix that setup
					// added.
					m_crystalTotalNumFontObj.text(m_crystal.ToString());
				} else {
					m_phase++;
					break;
				}
			}
			break;
		}

		// The matrix is calculated before the children run, since each child is parented to
		// m_baseObj, which is parented to this.
		calcMatrix();
		if(m_baseObj != null) m_baseObj.exec();
		if(m_crystalGetObj != null) m_crystalGetObj.exec();
		if(m_crystalyTotalObj != null) m_crystalyTotalObj.exec();
		// Only the first arrow is executed and drawn; setup creates an array of one.
		if(m_arrowObj != null) m_arrowObj[0].exec();
		if(m_bonusObj != null) m_bonusObj.exec();
		if(m_crystalGetNumFontObj != null) m_crystalGetNumFontObj.exec();
		if(m_crystalTotalNumFontObj != null) m_crystalTotalNumFontObj.exec();
	}

	public override void draw() {
		drawResult();
		drawFont();
	}

	public override void exit() {
	}
	//--------------------------------------------------------------------------------------------------------------
	//アイコン以外の描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawResult() {
		if(m_baseObj != null) m_baseObj.draw();
		if(m_crystalGetObj != null) m_crystalGetObj.draw();
		if(m_crystalyTotalObj != null) m_crystalyTotalObj.draw();
		if(m_arrowObj != null) m_arrowObj[0].draw();
		if(m_bonusObj != null) m_bonusObj.draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//フォントのみ描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawFont() {
		if(m_crystalGetNumFontObj != null) m_crystalGetNumFontObj.draw();
		if(m_crystalTotalNumFontObj != null) m_crystalTotalNumFontObj.draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------------------------------------------------------
	public void setup(RunResultParam param) {
		//引数リザルト
		m_result = param;
		//リザルト取得
		m_crystal = UserInfo.CRYSTAL;
		// The gain is used as given rather than derived from a total; a value of 0 or less ends
		// counting on the first phase-1 frame.
		m_crystalAdd = m_result.m_crystalAdd;

		//------ リザルトオブジェ ------
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(1, false);
		m_baseObj.setTransXYZ(0f, 0f, 0f);
		m_baseObj.setParentObj(this);

		m_crystalGetObj = new SS5AnimeObj();
		m_crystalGetObj.load("Graphics/UI/anim/result.bytes");
		m_crystalGetObj.changeSeq2(37, 9, false);
		m_crystalGetObj.setTransXYZ(-112f, 10f, 0f);
		m_crystalGetObj.setParentObj(m_baseObj);

		m_crystalyTotalObj = new SS5AnimeObj();
		m_crystalyTotalObj.load("Graphics/UI/anim/result.bytes");
		m_crystalyTotalObj.changeSeq2(37, 10, false);
		m_crystalyTotalObj.setTransXYZ(112f, 10f, 0f);
		m_crystalyTotalObj.setParentObj(m_baseObj);

		m_arrowObj = new SS5AnimeObj[1];
		for(int i=0; i<m_arrowObj.Length; i++){
			m_arrowObj[i] = new SS5AnimeObj();
			m_arrowObj[i].load("Graphics/UI/anim/result.bytes");
			m_arrowObj[i].changeSeq2(33, 0, false);
			m_arrowObj[i].setTransXYZ(0f, 0f, 0f);
			m_arrowObj[i].setParentObj(m_baseObj);
		}
		//---------------------
		m_crystalGetNumFontObj = new FontObj();
		m_crystalGetNumFontObj.setTransXYZ(-112f, -14f, 0);
		m_crystalGetNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_crystalGetNumFontObj.setParentObj(m_baseObj);
		m_crystalGetNumFontObj.setSize(20);
		m_crystalGetNumFontObj.setColor(1,1,1,1);
		m_crystalGetNumFontObj.text(m_crystalAdd.ToString() + "個");

		m_crystalTotalNumFontObj = new FontObj();
		m_crystalTotalNumFontObj.setTransXYZ(112f, -14f, 0);
		m_crystalTotalNumFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_crystalTotalNumFontObj.setParentObj(m_baseObj);
		m_crystalTotalNumFontObj.setSize(20);
		m_crystalTotalNumFontObj.setColor(1,1,1,1);
		m_crystalTotalNumFontObj.text(m_crystal.ToString() + "個");
	}

	public void start() {
		m_phase = 1;
	}

	public void skip() {
		// Moves the whole gain one crystal per pass, then caps and updates the text once; a total
		// of 999999998 with 5 to add ends at 999999999. m_phase is untouched, so checkFinish stays
		// false until exec runs a phase-1 frame.
		while(true) {
			if(m_crystalAdd > 0){
				m_crystalAdd--;
				m_crystal++;
			} else {
				break;
			}
		}
		if(m_crystal > 999999999) m_crystal = 999999999;
		m_crystalTotalNumFontObj.text(m_crystal.ToString());
	}

	public bool checkFinish() {
		if(m_phase == 2) {
			return true;
		} else {
			return false;
		}
	}
}
