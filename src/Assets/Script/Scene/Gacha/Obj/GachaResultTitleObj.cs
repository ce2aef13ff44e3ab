/*
 * Runs the overlay shown around gacha results. Before changeResult it shows only a skip button;
 * after that it shows the result labels, a return-to-gacha button and, for gacha kind 3, two
 * character icons with labels. setup reads the static draw data in GachaSceneManager, so that data
 * must be filled first. Every exec also pulses the alpha of the shared GachaResultObj.m_newColor
 * when a new badge exists. It reports a still hold of 10 frames over either icon as "SELF" or
 * "PAIR" through checkTouchIcon, and a non-zero changeResult slides the panel in.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaResultTitleObj : BaseObj
{

	/// <summary>
	/// 0 fades the new badge alpha down and 1 fades it up; at 0.05 per frame each half takes about
	/// 20 frames.
	/// </summary>
	protected	int	m_cPhaseNew	= 0;

	protected	int		m_phase = 0;
	protected List<SS5AnimeObj> m_resultList	= null;
	protected	MenuButtonObj m_skipButtonObj	= null;
	protected	MenuButtonObj m_returnButtonObj	= null;
	protected	IconPartsObj m_partsNewObj	= null;
	/// <summary>
	/// Index 0 holds the drawn character and index 1 the pair character; both are created only for
	/// kind 3.
	/// </summary>
	protected	SS5AnimeObj[]	m_iconObj	= new SS5AnimeObj[2];
	/// <summary>
	/// 0 runs and draws only the skip button; 1 runs and draws the results instead.
	/// </summary>
	protected	int	m_phaseKey				= 0;
	protected	int	m_charaId	= 0;
	protected	int	m_pairId	= 0;
	protected	float m_holdTime = 0.0f;
	protected	string	m_returnStr = null;
	/// <summary>
	/// The slide distance: case 1 pushes the items out by 200, and case 2 brings them back 20 per
	/// frame, so the slide takes 10 frames.
	/// </summary>
	protected	float	m_offset	= 200.0f;
    public GachaResultTitleObj() { }
	
	public	override	void	exec()
	{	
		// 新規テストのアニメ
		if(m_partsNewObj != null)
		{
			switch(m_cPhaseNew)
			{
			case 0:	// 減る
				GachaResultObj.m_newColor.a -= 0.05f;
				if(GachaResultObj.m_newColor.a <= 0.0f)
				{
					GachaResultObj.m_newColor.a = 0.0f;
					m_cPhaseNew++;
				}
				break;
				
			case 1:	// 増えて、0->１の繰り返し
				GachaResultObj.m_newColor.a += 0.05f;
				if(GachaResultObj.m_newColor.a > 1.0f)
				{
					GachaResultObj.m_newColor.a = 1.0f;
					m_cPhaseNew = 0;
				}
				break;
				
			}
		}
		
		// Cleared every frame, so checkTouchIcon reports a hold only on the frame it is detected.
		m_returnStr	= null;
		
		// The icon touch test applies only when both pair icons exist.
		if(m_iconObj[0] != null && m_iconObj[1] != null)
		{			
			// タッチしたら、細かく条件を検索
			if(StTouch.getHold(0) == true)
			{
				if(StTouch.checkMinDrag(0,16f) == false)
				{
					// カウントするのは、ドラッグ取ってないとき
					m_holdTime += 1.0f;
				}
				
				if(m_holdTime == 10.0f)
				{
					Vector2 pos = StTouch.getHoldPos(0);
					
					Vector2 effPos = new Vector2(m_iconObj[0].getMatrix().m03,m_iconObj[0].getMatrix().m13);
					Rect effRect = new Rect(effPos.x - 54.0f,effPos.y - 54.0f,108.0f,108.0f);
					if(effRect.x < pos.x && pos.x < effRect.x + effRect.width &&
						effRect.y < pos.y && pos.y < effRect.y + effRect.height)
					{
						m_returnStr = "SELF";
					}

					
					// The pair icon is tested second, so "PAIR" would win on an overlap; at x of
					// -192 and 192 the 108-unit boxes do not overlap.
					effPos = new Vector2(m_iconObj[1].getMatrix().m03,m_iconObj[1].getMatrix().m13);
					effRect = new Rect(effPos.x - 54.0f,effPos.y - 54.0f,108.0f,108.0f);
					if(effRect.x < pos.x && pos.x < effRect.x + effRect.width &&
						effRect.y < pos.y && pos.y < effRect.y + effRect.height)
					{
						m_returnStr = "PAIR";
					}
				}
			}
			else
			{
				m_holdTime = 0.0f;
			}
		}
		
		switch(m_phase)
		{
		case 0:		// 何もしない
			
			break;
			
		// Only element 0 of m_resultList and the return button move: element 0 is the left label
		// for kind 3 and the orange frame otherwise.
		case 1:		// 表示を切り替える
			
			// 画面全体を表示位置に
			m_resultList[0].m_trans.y += m_offset;
			m_returnButtonObj.m_trans.x += m_offset;
			
			m_phase++;
			break;
			
		case 2:		// 表示演出中
			m_resultList[0].m_trans.y -= 20.0f;
			m_returnButtonObj.m_trans.x -= 20.0f;
			m_offset -= 20.0f;
			
			// Starting from 200, m_offset reaches 0 on the tenth frame of case 2 and the slide
			// stops.
			if(m_offset <= 0.0f)
			{
				// 終了した
				m_phase = 0;
			}
			break;
		}
		
		// 自分の行列計算
		calcMatrix();
		
		// 子のエグゼ
		if(m_phaseKey == 0)
		{
			if(m_skipButtonObj != null)
			{
				// On a press the button switches to sequence 1 and touch-scale mode before its own
				// exec runs.
				if(m_skipButtonObj.press() == true)
				{
					m_skipButtonObj.changeSeq(1);
					m_skipButtonObj.setTouchScaleMode();
				}
				
				m_skipButtonObj.exec();
			}
		}
		else
		{
			if(m_iconObj[0] != null)m_iconObj[0].exec();
			if(m_iconObj[1] != null)m_iconObj[1].exec();
			if(m_resultList != null)
			{
				for(int p=0;p<m_resultList.Count;p++)
				{
					m_resultList[p].exec();
				}
			}
			if(m_returnButtonObj != null)m_returnButtonObj.exec();
			
			if(m_partsNewObj != null)m_partsNewObj.exec();
		}
		
	}
	
	// 描画
	public override void draw()
	{
		// 子の描画
		if(m_phaseKey == 0)
		{
			if(m_skipButtonObj != null)m_skipButtonObj.draw();
		}
		else
		{
			if(m_iconObj[0] != null)m_iconObj[0].draw();
			if(m_iconObj[1] != null)m_iconObj[1].draw();
			if(m_resultList != null)
			{
				for(int p=0;p<m_resultList.Count;p++)
				{
					m_resultList[p].draw();
				}
			}
			if(m_returnButtonObj != null)m_returnButtonObj.draw();
			
			if(m_partsNewObj != null)m_partsNewObj.draw();
		}
		
	}
	
	// 解放
	public override void exit() {
		
	}
	
	/// <summary>
	/// For kind 3 the drawn character comes from the porter list when it holds exactly one entry,
	/// and otherwise from the first rider.
	/// </summary>
	public void setup()
	{
		m_resultList = new List<SS5AnimeObj>();
		
		SS5AnimeObj newObj = null;
		
		if(GachaSceneManager.m_gachaKind == 3) 
		{
			// キャラセット
			int tmpKind = 0;
			if(GachaSceneManager.m_getPorterList.Count == 1)
			{
				m_charaId = GachaSceneManager.m_getPorterList[0].m_id;
				tmpKind = 1;
			}
			else
			{
				m_charaId = GachaSceneManager.m_getRiderList[0].m_id;
				tmpKind = 2;
			}
			
			m_iconObj[0] = new SS5AnimeObj();
			m_iconObj[0].load("Graphics/effect_gacha/anim/gacha_moji.bytes");
			m_iconObj[0].setTransXYZ(-192f,0,0.0f);
			m_iconObj[0].setParentObj(this);
			m_iconObj[0].changeSeq(5);
			m_iconObj[0].setTexturePath(2,PATH_TEX.ICON(m_charaId));
			
			// new
			if(tmpKind == 1 && DatabaseManager.getPorter(m_charaId).m_collection != 1)
			{
				// The new badge parents itself to m_iconObj[0], so it has to be added after that
				// icon is created.
				addNew();
			}
			else if(tmpKind == 2 && DatabaseManager.getRider(m_charaId).m_collection != 1)
			{
				addNew();
			}
			
			// The pair id comes from the pair porter when one is set, and otherwise from the pair
			// rider.
			if(GachaSceneManager.m_getPairPorter != null)	
			{
				m_pairId = GachaSceneManager.m_getPairPorter.m_id;
			}
			else									
			{
				m_pairId = GachaSceneManager.m_getPairRider.m_id;
			}
			
			m_iconObj[1] = new SS5AnimeObj();
			m_iconObj[1].load("Graphics/effect_gacha/anim/gacha_moji.bytes");
			m_iconObj[1].setTransXYZ(192f,0,0.0f);
			m_iconObj[1].changeSeq(0);
			m_iconObj[1].setTexturePath(2,PATH_TEX.ICON(m_pairId));
			m_iconObj[1].setParentObj(this);
			
			// どっちの文字
			for(int l=0;l<2;l++)
			{
				newObj = new SS5AnimeObj();
				newObj.load("Graphics/effect_gacha/anim/gacha_moji.bytes");
				// The loop gives l=0 at x -192 with sequence 6, and l=1 at x 192 with sequence 4,
				// both at half scale.
				newObj.setTransXYZ(192f * (2 * l - 1),96f,0.0f);
				newObj.setScaleXYZ(0.5f,0.5f,0.0f);
				newObj.changeSeq(6 - (2 * l));
				newObj.setParentObj(this);
				
				m_resultList.Add(newObj);
			}
			
			// ペアのキャラ
			newObj = new SS5AnimeObj();
			newObj.load("Graphics/effect_gacha/anim/gacha_moji.bytes");
			newObj.setTransXYZ(-192f,-96f,0.0f);
			newObj.changeSeq(2);
			newObj.setParentObj(this);
			
			m_resultList.Add(newObj);
			
		}
		
		// オレンジ枠
		newObj = new SS5AnimeObj();
		newObj.load("Graphics/effect_gacha/anim/gacha_moji.bytes");
		newObj.setTransTopXYZ(0,-96,0.0f);
		// Sequence 1 is used, replaced by 3 for kind 3.
		newObj.changeSeq(1);
		if(GachaSceneManager.m_gachaKind == 3)
		{
			newObj.changeSeq(3);
		}
		
		m_resultList.Add(newObj);
		
		
		
		// スキップボタン
		if(TutorialManager.checkExecMain() == false)
		{
			m_skipButtonObj = new MenuButtonObj();
			m_skipButtonObj.load("Graphics/effect_gacha/anim/gacha_button.bytes");
			m_skipButtonObj.setTransTopXYZ(420,-64,0);
			m_skipButtonObj.changeSeq(0);
			m_skipButtonObj.regist("ガチャスキップ");
			m_skipButtonObj.setSize(120,64);
		}
		
		
		
		// ガチャに戻るボタン
		m_returnButtonObj = new MenuButtonObj();
		m_returnButtonObj.load("Graphics/UI/anim/gacha.bytes");
		m_returnButtonObj.setTransBottomXYZ(360,96,0);
		
		// The gacha kind picks the button variant: 4 gives 1, 1 gives 2, 2 gives 3, 3 gives 4, and
		// any other value gives 0.
		if(GachaSceneManager.m_gachaKind == 4) 
		{
			m_returnButtonObj.changeSeq2(10,1);	// ノーマル
		}
		else if(GachaSceneManager.m_gachaKind == 1) 
		{
			m_returnButtonObj.changeSeq2(10,2);	// イベント 復刻がここ
		}
		else if(GachaSceneManager.m_gachaKind == 2) 
		{
			m_returnButtonObj.changeSeq2(10,3);	// プレミアム
		}
		else if(GachaSceneManager.m_gachaKind == 3) 
		{
			m_returnButtonObj.changeSeq2(10,4);	// ペア
		}
		else
		{
			m_returnButtonObj.changeSeq2(10,0);	// ボックスガチャ
		}
		m_returnButtonObj.regist("ガチャ演出");
		m_returnButtonObj.setSize(180,64);
		
		
		
	}
	
	public void changeResult(int num = 0)
	{
		// The first call switches to the results display; a non-zero num also starts the slide
		// using whatever m_offset remains.
		if(m_phaseKey == 0)
		{
			m_phaseKey = 1;
		}
		
		if(num != 0)
		{
			// 色がもとに戻っちゃうから、表示演出を使用しないとき
			m_phase = 1;
		}
	}
	
	public void deleteSkepButton()
	{
		// Safe to call more than once; after the first call it returns at once.
		if(m_skipButtonObj == null)return;
		
		m_skipButtonObj.registOut();
		m_skipButtonObj.kill();
		m_skipButtonObj = null;
	}
	
	public string checkTouchIcon()
	{
		return m_returnStr;
	}
	
	public void addNew()
	{
		m_partsNewObj = new IconPartsObj();
		m_partsNewObj.setTransXYZ(0.0f,48.0f,0.0f);
		m_partsNewObj.changeSeq(2,2);
		m_partsNewObj.setParentObj(m_iconObj[0]);
		m_partsNewObj.setColorReference(GachaResultObj.m_newColor);
	}
}
