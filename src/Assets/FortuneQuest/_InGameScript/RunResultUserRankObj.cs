/*
 * Animates the player's rank and experience gain on the run result screen. setup reads the current
 * rank and experience from UserInfo, works out how much experience to add, and builds a
 * result.bytes sprite frame with name, rank and remaining-experience text parented to it. Nothing
 * counts until start sets m_phase to 1. Each exec call then adds up to m_speed points, raising the
 * rank as thresholds are crossed. skip applies the rest at once, and setup must run before
 * counting or skip because both write to the text it creates.
 */
using UnityEngine;

public class RunResultUserRankObj : BaseObj
{
	protected int m_rank;
	protected int m_exp;
	protected int m_expAdd;
	/// <summary>
	/// Phase 0 idles, 1 counts experience each frame, and 2 means finished, as checkFinish reports.
	/// </summary>
	protected int m_phase;
	protected int m_speed = 13;
	protected RunResultParam m_result = null;

	protected SS5AnimeObj m_baseObj = null;
	protected SS5AnimeObj m_nameBaseObj = null;
	protected SS5AnimeObj m_rankObj = null;
	protected SS5AnimeObj m_expRemainObj = null;

	protected FontObj m_nameFontObj = null;
	protected FontObj m_rankNumFontObj = null;
	protected FontObj m_expRemainNumFontObj = null;
	protected FontObj m_uaFontObj = null;
	//--------------------------------------------------------------------------------------------------------------
	//基本処理
	//--------------------------------------------------------------------------------------------------------------
	public RunResultUserRankObj() {
	}

	public override void init() {
	}

	public override void exec() {
		switch(m_phase){
		case 0:
			break;

		case 1:
			// Adds one point per pass, up to m_speed passes per frame; 13 consecutive totals hold
			// four or five multiples of 3, so the sound plays that often per full frame.
			for (int i=0; i<m_speed; i++) {
				if (m_expAdd > 0) {
					m_expAdd--;
					m_exp++;
					if(m_exp % 3 == 0)	StSound.playSe(24);

					// A next-rank threshold of 0 is treated as the top rank: counting stops, the
					// display shows 0 remaining, and any experience still in m_expAdd is left
					// unapplied.
					int nextexp = DatabaseManager.getRankNextExp(m_rank);
					if(nextexp == 0){
						m_rankNumFontObj.text(m_rank.ToString());
						m_expRemainNumFontObj.text("0");
						m_phase++;
						break;
					}
					int remainexp = nextexp - m_exp;
					// Crossing the threshold raises the rank by one; the next pass looks up the
					// new rank's threshold and compares it with the same running total m_exp.
					if(remainexp <= 0){
						m_rank++;
					}
					m_rankNumFontObj.text(m_rank.ToString());
					m_expRemainNumFontObj.text(remainexp.ToString());
				} else {
					// All experience is applied, so checkFinish is true from this frame on.
					m_phase++;
					break;
				}
			}
			break;
		}

		// The matrix is calculated before the children run, since each sprite and text is parented
		// to m_baseObj, which is parented to this.
		calcMatrix();
		if(m_baseObj != null) m_baseObj.exec();
		if(m_nameBaseObj != null) m_nameBaseObj.exec();
		if(m_rankObj != null) m_rankObj.exec();
		if(m_expRemainObj != null) m_expRemainObj.exec();
		if(m_nameFontObj != null) m_nameFontObj.exec();
		if(m_rankNumFontObj != null) m_rankNumFontObj.exec();
		if(m_expRemainNumFontObj != null) m_expRemainNumFontObj.exec();
		if(m_uaFontObj != null) m_uaFontObj.exec();
	}

	public override void draw() {
		// Sprites are drawn first and text after, so the labels come after the frame they sit on.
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
		if(m_nameBaseObj != null) m_nameBaseObj.draw();
		if(m_rankObj != null) m_rankObj.draw();
		if(m_expRemainObj != null) m_expRemainObj.draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//フォントのみ描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawFont() {
		if(m_nameFontObj != null) m_nameFontObj.draw();
		if(m_rankNumFontObj != null) m_rankNumFontObj.draw();
		if(m_expRemainNumFontObj != null) m_expRemainNumFontObj.draw();
		if(m_uaFontObj != null) m_uaFontObj.draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------------------------------------------------------
	public void setup(RunResultParam param) {
		//引数リザルト
		m_result = param;
		//リザルト取得
		m_rank = UserInfo.RANK;
		m_exp = UserInfo.EXP;
		// m_uexp is taken as the post-run total, so the gain is the difference; EXP 100 and m_uexp
		// 150 give 50 points to count, and a gain of 0 or less ends counting on the first phase-1
		// frame.
		m_expAdd = m_result.m_uexp - m_exp;
		int remainexp = DatabaseManager.getRankNextExp(m_rank) - m_exp;
		// Clamped so the first display never shows a negative remainder.
		if(remainexp < 0) remainexp = 0;

		//------ リザルトオブジェ ------
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(1, false);
		m_baseObj.setTransXYZ(0f, 0f, 0f);
		m_baseObj.setParentObj(this);

		m_nameBaseObj = new SS5AnimeObj();
		m_nameBaseObj.load("Graphics/UI/anim/result.bytes");
		m_nameBaseObj.changeSeq(8, false);
		m_nameBaseObj.setTransXYZ(-132f, 0f, 0f);
		m_nameBaseObj.setUVSqueezeFlag(true, 1f);
		m_nameBaseObj.setParentObj(m_baseObj);

		m_rankObj = new SS5AnimeObj();
		m_rankObj.load("Graphics/UI/anim/result.bytes");
		m_rankObj.changeSeq2(37, 6, false);
		m_rankObj.setTransXYZ(12f, 0f, 0f);
		m_rankObj.setUVSqueezeFlag(true, 1f);
		m_rankObj.setParentObj(m_baseObj);

		m_expRemainObj = new SS5AnimeObj();
		m_expRemainObj.load("Graphics/UI/anim/result.bytes");
		m_expRemainObj.changeSeq(38, false);
		m_expRemainObj.setTransXYZ(116f, 0f, 0f);
		m_expRemainObj.setUVSqueezeFlag(true, 1f);
		m_expRemainObj.setParentObj(m_baseObj);

		//---------------------
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(-132f, 2f, 0);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_baseObj);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1,1,1,1);
		m_nameFontObj.text(UserInfo.NAME);

		m_rankNumFontObj = new FontObj();
		m_rankNumFontObj.setTransXYZ(46f, 2f, 0);
		m_rankNumFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_rankNumFontObj.setParentObj(m_baseObj);
		m_rankNumFontObj.setSize(20);
		m_rankNumFontObj.setColor(1,1,1,1);
		m_rankNumFontObj.text(m_rank.ToString());

		m_expRemainNumFontObj = new FontObj();
		m_expRemainNumFontObj.setTransXYZ(230f, 2f, 0);
		m_expRemainNumFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_expRemainNumFontObj.setParentObj(m_baseObj);
		m_expRemainNumFontObj.setSize(20);
		m_expRemainNumFontObj.setColor(1,1,1,1);
		m_expRemainNumFontObj.text(remainexp.ToString());
	}

	public void start() {
		m_phase = 1;
	}

	public void skip() {
		// Repeats exec's per-point steps without sound or per-step text, stopping at the top rank;
		// m_phase is not changed, so checkFinish still waits for exec to reach phase 2.
		int remainexp = 0;
		int nextexp = 0;
		while(true) {
			if(m_expAdd > 0){
				m_expAdd--;
				m_exp++;
				nextexp = DatabaseManager.getRankNextExp(m_rank);
				if(nextexp == 0){
					break;
				}
				remainexp = nextexp - m_exp;
				if(remainexp <= 0){
					m_rank++;
				}
			} else {
				break;
			}
		}
		// Recomputed from the final rank; at the top rank the threshold 0 minus m_exp is negative
		// and is clamped to 0.
		remainexp = DatabaseManager.getRankNextExp(m_rank) - m_exp;
		if(remainexp < 0) remainexp = 0;

		m_rankNumFontObj.text(m_rank.ToString());
		m_expRemainNumFontObj.text(remainexp.ToString());
	}

	public bool checkFinish() {
		if(m_phase == 2) {
			return true;
		} else {
			return false;
		}
	}
}
