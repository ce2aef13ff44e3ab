/*
 * Runs a drag gesture that sends off the gacha flag. While touch 0 is held and
 * StTouch.getTriggerReleaseY(0) is negative, m_finishFrame keeps the largest drag value divided by
 * 5, and that value drives both the arrow frame and the rotation. Once it passes 24 the finish
 * latches: the arrow is pinned at frame 24, sound effect 37 plays and the flag is dropped. After
 * the touch is released, m_finishFrame falls by 2 per frame until it reaches 0.
 */
using UnityEngine;

public class GachaFlagObj : BaseObj{
	protected SS5AnimeObj		m_flagObj;
	protected SS5AnimeObj		m_arrowObj;
	protected SS5PerformanceAnimeObj m_mojiObj;
	protected bool				m_finishFlag;
	protected int				m_arrowAnim;
	protected float				m_finishFrame;
	
	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		if(StTouch.getHold(0) == true){
			if(StTouch.getTriggerReleaseY(0) < 0){
				changeArrowAnim(1);


				// Only increases while held, so dragging back up does not lower it. For example, a
				// drag of -130 gives 26, which is above 24 and finishes.
				if(m_finishFrame < (-StTouch.getTriggerReleaseY(0)/5.0f)){
					m_finishFrame = (-StTouch.getTriggerReleaseY(0)/5.0f);
				}
				
				if(m_finishFlag == false){
					if(m_finishFrame > 24){
						m_finishFlag = true;
						m_arrowObj.setFrame(24);

						if(m_flagObj != null) {
							StSound.playSe(37);			
							m_flagObj = null;
						}
					}
				}
			}
		}else{
			// Eases the arrow back after release. The arrow sequence returns to 0 only once the
			// value has reached zero.
			if(m_finishFrame > 0){
				m_finishFrame -= 2;
			}else{
				changeArrowAnim(0);
				m_finishFrame = 0;
			}
		}
		
		if(m_arrowAnim == 1 && m_finishFlag == false){
			m_arrowObj.setFrame((short)m_finishFrame);
		}

		// Tilts from 20 degrees at rest to 20 + 24*2.4 = 77.6 at the finish threshold.
		m_rotate.z = 20 + (m_finishFrame*2.4f);


		calcMatrix();
		
		if(m_flagObj != null)			m_flagObj.exec();
		if(m_arrowObj != null)			m_arrowObj.exec();
		if(m_mojiObj != null)			m_mojiObj.exec();
	}
	
	// 描画
	override public void draw(){
		if(m_flagObj != null)			m_flagObj.draw();
		if(m_arrowObj != null)			m_arrowObj.draw();
		if(m_mojiObj != null)			m_mojiObj.draw();
	}
	
	// 解放
	override public void exit(){
		
	}
	
	public void setup(){
		int key = 3;
		// m_gachaKind 1, 2 and 3 select flag sequences 0, 1 and 2. Any other kind uses sequence 3.
		if(GachaSceneManager.m_gachaKind == 1){
			key = 0;
		}else if(GachaSceneManager.m_gachaKind == 2){
			key = 1;
		}else if(GachaSceneManager.m_gachaKind == 3){
			key = 2;
		}

		m_flagObj = new SS5AnimeObj();
		m_flagObj.load("Graphics/effect_gacha/anim/gacha_flag.bytes");
		m_flagObj.setTransXYZ(-320, 320, 0);
		m_flagObj.changeSeq(key,false);
		m_flagObj.setParentObj(this);

		m_arrowObj = new SS5AnimeObj();
		m_arrowObj.load("Graphics/effect_gacha/anim/gacha_arrow.bytes");
		m_arrowObj.setTransBottomXYZ(-320, 360, 0);
		m_arrowObj.changeSeq(0,false);

		m_mojiObj = new SS5PerformanceAnimeObj();
		m_mojiObj.load("Graphics/effect_gacha/anim/gacha_arrow.bytes");
		m_mojiObj.setTransBottomXYZ(0, 180, 0);
		m_mojiObj.changeSeq(1,false);
	}
	
	/// <summary>
	/// True only once the finish has latched and the arrow animation has ended.
	/// </summary>
	public bool checkFinish(){
		if(m_arrowObj.checkAnimEnd() == true){
			return m_finishFlag;
		}
		return false;
	}

	public void changeArrowAnim(int key){
		// Returns early on a repeated key so the sequence is not restarted every frame.
		if(m_arrowAnim == key){
			return;
		}

		m_arrowAnim = key;

		switch(m_arrowAnim){
			case 0:
				m_arrowObj.changeSeq(0,false);
				break;
			case 1:
				m_arrowObj.changeSeq(2,false);
				break;
		}
	}

}
