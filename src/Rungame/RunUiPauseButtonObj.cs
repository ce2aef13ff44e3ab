using UnityEngine;

// 走る ゲーム画面
public class RunUiPauseButtonObj : BaseObj
{
	// メンバー ////
	protected RunPauseButtonObj m_buttonPauseObj;			// ボタン ポーズ

	/** 初期化。 */
	public override void init(){
	}
	/** 実行。 */
	public override void exec(){
		// ボタン ポーズ
		if (m_buttonPauseObj != null){
			m_buttonPauseObj.exec();
		}
	}
	/** 描画。 */
	public override void draw(){
		// ボタン ポーズ
		if (m_buttonPauseObj != null){
			m_buttonPauseObj.draw();
		}
	}
	/** 解放。 */
	public override void exit(){
	}
	/** ゲームUI セットアップ。 */
	public void setup(){
		// ボタン ポーズ
		m_buttonPauseObj = new RunPauseButtonObj();
		m_buttonPauseObj.load("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_buttonPauseObj.setTransTopXYZ(-520.0f, -48.0f, 0.0f);
		m_buttonPauseObj.changeSeq(21);
		m_buttonPauseObj.setSize(96.0f, 96.0f);
		m_buttonPauseObj.regist("ポーズ");
	}
}
