/*
 * Drives one gacha result ball from its wait through its fall and landing, and then into a glowing
 * character icon. Each exec advances a phase counter: 0 waits, 1 falls, 2 lands, 5 idles, 10 to 12
 * play the glow, and 100 is finished. The caller steers it with setupP or setupR, then setupWait,
 * skipFell and changeIcon, and polls checkFallFinish and checkIconFinish. Once the glow effect
 * exists, a still hold of 10 frames over the icon exposes the ball's porter or rider through
 * checkTouchIconP or checkTouchIconR, for that frame only.
 */
using UnityEngine;

public class GachaResultSingleObj : BaseObj
{
	/// <summary>
	/// The phase values used are 0, 1, 2, 5, 10, 11, 12 and 100; checkFallFinish and
	/// checkIconFinish compare against these ranges, so new phases must keep that order.
	/// </summary>
	protected int m_phase = 0;
	protected SS5AnimeObj	m_ballObj		= null;
	protected SS5AnimeObj	m_effectObj		= null;
	protected IconPartsObj	m_partsNewObj	= null;
	protected int	m_waitFrame	= 0;
	protected int	m_waitCnt	= 0;
	protected BoxDataPorter	m_porter	= null;
	protected BoxDataRider	m_rider		= null;
	/// <summary>
	/// Counts held frames without a drag; the hit test runs on each frame it equals exactly 10.
	/// </summary>
	protected float m_holdTime			= 0.0f;
	protected BoxDataPorter m_returnBoxP	= null;
	protected BoxDataRider 	m_returnBoxR	= null;
    public GachaResultSingleObj() { }
	
	// 初期化
	public	override void	init()
	{
	}

	// 実行
	public	override void	exec()
	{	
		// Cleared at the start of every exec, so checkTouchIconP and checkTouchIconR return a box
		// only on the frame the hold was detected.
		m_returnBoxP	= null;
		m_returnBoxR	= null;
		if(m_effectObj != null)
		{
			if(StTouch.getHold(0) == true)
			{
				if(StTouch.checkMinDrag(0,16f) == false)
				{
					// カウントするのは、ドラッグ取ってないとき
					m_holdTime += 1.0f;
				}
				
				if(m_holdTime == 10.0f && m_effectObj != null)
				{
					Vector2 pos = StTouch.getHoldPos(0);
					// The icon centre is read from the translation column (m03, m13) of the matrix
					// built by the previous frame's calcMatrix.
					Vector2 effPos = new Vector2(m_effectObj.getMatrix().m03,m_effectObj.getMatrix().m13);
					// A 108-unit square centred on the icon with strict bounds; for a centre of
					// (100,50) a touch counts for x in (46,154) and y in (-4,104).
					Rect effRect = new Rect(effPos.x - 54.0f,effPos.y - 54.0f,108.0f,108.0f);
					if(effRect.x < pos.x && pos.x < effRect.x + effRect.width &&
						effRect.y < pos.y && pos.y < effRect.y + effRect.height)
					{
						// A porter takes precedence, so at most one of the two return fields is
						// set.
						if(m_porter != null)
						{
							m_returnBoxP = m_porter;
						}
						else if(m_rider != null)
						{
							m_returnBoxR = m_rider;
						}
						
					}
				}
			}
			else
			{
				m_holdTime = 0.0f;
			}
		}
		
		
		// ステートによって、挙動が変わる
		switch(m_phase)
		{
		// With m_waitFrame 3, m_waitCnt reads 0, 1, 2 and 3 on the first four execs, and the phase
		// moves to 1 on the fourth; with the default of 0 it moves on the first exec.
		case 0:		// 待機中
			
			// ガチャボール、ipadだと微妙にずれるので
			m_ballObj.setFrame(0);
			
			// 待ち時間がおわったら、次に
			if(m_waitCnt >= m_waitFrame)
			{
				m_phase++;
			}
			m_waitCnt++;
			break;
			
		case 1:		// ボールが降ってくる中
			if(m_ballObj.checkAnimEnd() == true)
			{
				// 落ちてくるアニメ終了したら、次に
				m_phase++;
			}
			break;
		
		case 2:		// ボール着弾中
			// Maps the fall sequence to its landing sequence, e.g. rarity sequence 1 becomes 8,
			// and then parks the ball in phase 5.
			m_ballObj.changeSeq(m_ballObj.getSeqNum() * 2 + 6);
			m_phase = 5;
			break;
					
		// Landed and idle; only changeIcon or skipFell move the phase away from here.
		case 5:			
			break;
			
		case 10:		// 各ボールが光って、同じ箇所から別のボールエフェクトが光る直前
			// 光ボールエフェクトを準備して、かぶせていく
			m_effectObj = new SS5AnimeObj();
			m_effectObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
			m_effectObj.changeSeq(4);
			m_effectObj.setTexturePath(5,PATH_TEX.ICON(getCharaID()));
			m_effectObj.setLoopType(1);
			m_effectObj.setParentObj(this);
			
			m_phase++;
			break;
			
		case 11:		// 光ボールエフェクトがかぶって、結果ふたを空ける直前
			// The ball is removed 10 frames before the effect ends; with a 60-frame effect that
			// happens at frame 50.
			if(m_effectObj.getFrame() >= (int)m_effectObj.getFrameTotal() - 10)
			{
				// 元ボールを殺して、光ボールエフェクトを表示するだけにする
				m_ballObj.kill();
				m_ballObj = null;	
							
				m_phase++;
			}
			break;
		
		case 12:		// 結果表示に移行、アニメーションが終了したら、待機状態にいける
			if(m_effectObj.checkAnimEnd() == true)
			{
				// Phase 100 makes checkIconFinish true and lets draw show the new badge.
				m_phase = 100;
			}
			break;
			
		}
		
		// 自分の行列計算
		calcMatrix();
		
		// 子の行列計算
		if(m_ballObj != null)		m_ballObj.exec();
		if(m_effectObj != null)		m_effectObj.exec();
		if(m_partsNewObj != null)	m_partsNewObj.exec();
	}
	
	// 描画
	public	override void	draw()
	{
		// 子の描画
		if(m_ballObj != null)		m_ballObj.draw();
		if(m_effectObj != null)		m_effectObj.draw();
		// The new badge is drawn only after the glow has finished or changeIcon has skipped
		// straight to the end.
		if(m_phase == 100)
		if(m_partsNewObj != null)	m_partsNewObj.draw();
	}
	
	// 解放
	public	override void	exit()
	{
	}
	
	// セッティング
	public void setupP(BoxDataPorter porter)
	{
		m_porter = porter;
		
		// ボールのレアリティを決めて
		int rarity = DatabaseManager.getRarity(m_porter.m_id) - 2;
		// Database rarity minus 2, floored at 0, selects the fall sequence: rarity 3 gives
		// sequence 1, and rarities 1 and 2 both give 0.
		if(rarity < 0)	rarity = 0;
		
		m_ballObj = new SS5AnimeObj();
		m_ballObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
		m_ballObj.changeSeq(rarity);
		m_ballObj.setTransXYZ(0,0,0);
		m_ballObj.setParentObj(this);
		
		// 新規の場合
		if(m_porter.m_mdata.m_collection != 1)
		{
			// A collection value other than 1 adds the new badge.
			addNew();
		}
	}
	
	// セッティング
	public void setupR(BoxDataRider rider)
	{
		// Same as setupP, but it takes its id and collection flag from the rider.
		m_rider = rider;
		
		// ボールのレアリティを決めて
		int rarity = DatabaseManager.getRarity(m_rider.m_id) - 2;
		if(rarity < 0)	rarity = 0;
		
		m_ballObj = new SS5AnimeObj();
		m_ballObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
		m_ballObj.changeSeq(rarity);
		m_ballObj.setTransXYZ(0,0,0);
		m_ballObj.setParentObj(this);
		
		// 新規の場合
		if(m_rider.m_mdata.m_collection != 1)
		{
			addNew();
		}
	}
	
	// キャラ情報を渡す
	public int getCharaID()
	{
		// ポーターか、ライダー
		if(m_porter != null)			return m_porter.m_id;
		else if(m_rider != null)		return m_rider.m_id;
		// Returns 0 when neither setup method has run.
		return 0;
	}
	
	// ポーター情報を渡す
	public BoxDataPorter getBoxPoter()
	{
		return m_porter;
	}
	// ライダー情報を渡す
	public BoxDataRider getBoxRider()
	{
		return m_rider;
	}
	
	// 停止する前にセットする
	public void setupWait(int frame)
	{
		// Needs to be set before the phase 0 check in exec first passes.
		m_waitFrame = frame;
	}
	
	// タッチしたら、ボールが降ってくる演出をスキップさせる
	public	void	skipFell()
	{
		// 着弾に移行させる
		m_phase = 2;
	}
	
	// ガチャボールからアイコンになる方法を切り替える
	public void changeIcon(bool anim = true)
	{
		// The glow animation plays only from the landed phase 5 with anim true; in any other case
		// the ball is discarded and the icon is shown at its final frame.
		if(m_phase == 5 && anim == true)
		{
			// 降ってくるあたりでやると、ボールが光るところから実行
			m_phase = 10;
		}
		else 
		{
			// ボールから始まらなかったら、最初から光ってるだけにする
			if(m_ballObj != null)
			{
				m_ballObj.kill();
				m_ballObj = null;			
			}
			
			if(m_effectObj == null)
			{
				m_effectObj = new SS5AnimeObj();
				m_effectObj.setParentObj(this);
			}
			// An existing effect is reloaded and reset as well, so a half-played glow is replaced
			// too.
			m_effectObj.load("Graphics/effect_gacha/anim/gacha_ball_l.bytes");
			m_effectObj.changeSeq(4);
			m_effectObj.setTexturePath(5,PATH_TEX.ICON(getCharaID()));
			m_effectObj.setLoopType(1);
			
			// Jumps to the last frame, getFrameTotal() - 1, so the finished icon appears at once.
			m_effectObj.setFrame((short)(m_effectObj.getFrameTotal() - 1));
			m_phase = 100;
		}
	}
	
	// ボールの着弾が終わっているか検査する
	public bool checkFallFinish()
	{
		// True from the landed phase onward, including the glow phases and 100.
		if(m_phase >= 5)
		{
			return true;
		}
		return false;
	}
	
	// 演出が終わっているかを検査
	public bool checkIconFinish()
	{
		// True only once the phase is past 12, i.e. at 100.
		if(m_phase <= 12)
		{
			return false;
		}
		return true;
	}
	
	// アイコンをタッチしているか調べる
	public BoxDataPorter checkTouchIconP()
	{
		return m_returnBoxP;
	}
	
	public BoxDataRider checkTouchIconR()
	{
		return m_returnBoxR;
	}
	
	/// <summary>
	/// Does nothing before an effect exists; otherwise it swaps in a different animation file and
	/// places the icon in texture slot 2 instead of slot 5.
	/// </summary>
	public void changeShineIcon()
	{
		if(m_effectObj == null)return;
		
		m_effectObj.load("Graphics/effect_gacha/anim/gacha_moji.bytes");
		m_effectObj.changeSeq(0);
		m_effectObj.setTexturePath(2,PATH_TEX.ICON(getCharaID()));
	}
	
	public void addNew()
	{
		// The badge sits 48 units above the ball and takes its colour from
		// GachaResultObj.m_newColor, which GachaResultTitleObj.exec fades in and out.
		m_partsNewObj = new IconPartsObj();
		m_partsNewObj.setTransXYZ(0.0f,48.0f,0.0f);
		m_partsNewObj.changeSeq(2,2);
		m_partsNewObj.setParentObj(this);
		m_partsNewObj.setColorReference(GachaResultObj.m_newColor);
	}
}
