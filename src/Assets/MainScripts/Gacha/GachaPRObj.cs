/*
 * Plays a character's run-in for a gacha draw and hands off the ball it carries. m_phase starts at
 * 0 and does nothing until startPR, then advances each time x crosses a threshold, waits in a
 * phase for the ball to report checkFinish, and ends at 100, which checkFinish reports. Kind 3
 * follows a jumping script and every other kind follows a dash-and-run-off script. The ball is
 * updated and drawn only after phase 2.
 */
using UnityEngine;

// ガチャ専用のPR。
// こいつがボール出したり、飛ばしたりする
public class GachaPRObj : MenuPRObj{
	protected int				m_phase;
	protected float				m_offset;
	protected bool				m_pairFlag;
	protected SS5AnimeObj		m_dashEfObj;
	protected GachaFlyBall		m_ballObj;
	/// <summary>
	/// Run speed per frame in phases 1 to 3. m_speedJ is the upward jump speed used in kind 3.
	/// </summary>
	protected float				m_speed = 24;
	protected float				m_speedJ = 18;
	
	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		
		if(GachaSceneManager.m_gachaKind == 3){
			switch(m_phase){
			case  0:
				break;
			case 1:
				m_trans.x += m_speed;
				if(m_trans.x > -680){
					StSound.playSe(49);
					m_phase ++;
				}
				break;
			case 2:
				m_trans.x += m_speed;
				// Brakes near the target and then clamps x to m_offset in phase 3.
				if(m_trans.x >= -320 + m_offset){
					m_phase ++;
				}
				break;
			case 3:
				m_trans.x += m_speed;
				if(m_trans.x >= m_offset){
					m_trans.x = m_offset;
					m_phase ++;
				}
				break;
				
			case  4:
				if(m_ballObj.checkFinish() == true){ 
					m_phase ++;
				}
				break;
				
			case  5:
				changeSeq(2,0);
				StSound.playSe(13);
				m_phase ++;
				break;
			case  6:
				// 跳び上がって
				m_trans.y += m_speedJ;
				if(m_trans.y > -64){
					m_trans.y = -64;
					m_phase ++;
				}
				break;
				
			case 7:
				// ボール飛ばす
				StSound.playSe(40);
				// The ball is killed and released, and phase 100 has no case here, so the
				// character stays where it is.
				m_ballObj.kill();
				m_ballObj = null;
				m_phase = 100;
				break;
			}
		}else{
			switch(m_phase){
			case  0:
				break;
			case 1:
				m_trans.x += m_speed;
				if(m_trans.x > -750){
					StSound.playSe(49);
					m_phase ++;
				}
				break;
			case 2:
				m_trans.x += m_speed;
				if(m_trans.x >= -180 + m_offset){
					m_phase ++;
				}
				break;
			case  3:
				if(m_ballObj.checkFinish() == true){ 
					m_phase ++;
				}
				break;
				
			case  4:
				// Backs off 8 per frame to x -340 before the run-off.
				m_trans.x -= 8;
				if(m_trans.x < (-340)){
					StSound.playSe(16);
					m_phase ++;
				}
				break;
				
			case 5:
				// ボール飛ばしてとんずら
				m_trans.x += 80;
				
				if(0 < m_trans.x){
					StSound.playSe(40);
					m_ballObj.kill();
					m_ballObj = null;
					m_phase = 100;
				}
				break;
				
			case 100:
				// Keeps running off-screen after finishing.
				m_trans.x += 80;
				break;
			}
		}
		
		base.exec();
		
		if(m_dashEfObj != null){
			m_dashEfObj.exec();
		}
		if(m_ballObj != null){
			if(2 < m_phase){
				m_ballObj.exec();
			}
		}
	}
	
	// 描画
	override public void draw(){
		// The ball is drawn before the character so the character appears in front of it.
		if(m_ballObj != null){
			if(2 < m_phase){
				m_ballObj.draw();
			}
		}
		
		base.draw();
		
		if(GachaSceneManager.m_gachaKind != 3){
			if(m_phase > 4){
				if(m_dashEfObj != null){
					m_dashEfObj.draw();
				}
			}
		}
	}
	
	// 解放
	override public void exit(){
		
	}
	
	/// <summary>
	/// Must run before setOffset, which calls the ball. setFriendFlag has to come first for
	/// m_pairFlag to reach the ball.
	/// </summary>
	public void setupGacha(int pid, int rid, bool slopeFlag = false){
		setup(pid,rid,slopeFlag);
		
		m_ballObj = new GachaFlyBall();
		m_ballObj.setup(m_pairFlag);
		m_ballObj.setTransXYZ(0,64,0);
		m_ballObj.setSpeed(24);
		// The ball sits 88 ahead of the character's target offset.
		m_ballObj.setOffset(m_offset + 88);
	}
	
	public void setupDash(){
		m_dashEfObj = new SS5AnimeObj();
		m_dashEfObj.load("Graphics/UI_Run/anim/skillanim2.bytes");
		m_dashEfObj.changeSeq2(3,0,false);
		m_dashEfObj.setTransXYZ(-80,64,0);
		m_dashEfObj.setParentObj(this);
	}
	
	public void setSpeed(float spd){
		m_speed = spd;
	}
	
	public void setOffset(float ofs){
		m_offset = ofs;
		m_ballObj.setOffset(m_offset + 88);
	}
	
	public void setFriendFlag(){
		m_pairFlag = true;
	}
	
	
	/// <summary>
	/// True from phase 2 onward, which is the same point at which the ball starts being updated.
	/// </summary>
	public bool checkBallStart(){
		if(m_phase >= 2){
			return true;
		}
		return false;
	}
	public void startPR(){
		if(m_phase == 0){
			m_phase ++;
		}
	}
	
	public bool checkFinish(){
		if(m_phase >= 100){
			return true;
		}
		return false;
	}
	
}
