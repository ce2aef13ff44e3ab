/*
 * Runs the power-up screen as one button-based object that owns a left panel and a right panel.
 * Either setupP (target type 0) or setupR (type 1) stores the target and box ID, rebuilds the
 * right panel through setup, and then rebuilds the left panel. Each exec polls the panels for
 * touched-icon strings, then updates its own matrix, then runs both panels. Callers read those
 * strings through checkLeftReturn and checkRightReturn, and most other calls pass straight through
 * to one panel.
 */
using UnityEngine;

public class PowerUpObj : ButtonBaseObj {
	
	// 返すデータ
	protected string m_returnLeftStr;
	protected string m_returnRightStr;
	
	// 強化ターゲット
	protected int m_targetType;		// 0:POTTER 1:RIDER
	protected ulong	m_boxID;

	protected PowerUpLeftObj m_leftObj = null;
	protected PowerUpRightObj m_rightObj = null;
	
	public PowerUpObj() {
	}
	
	public override void init() {
	}
	
	public override void exec() {

		// Only the right result is cleared each frame. The left string is written only while the
		// button is active and a left panel exists, so otherwise checkLeftReturn keeps returning
		// the last left touch.
		m_returnRightStr = null;
		
		// ボタンのチェック
		if (isActive() == true) {
			
			// 左側
			if(m_leftObj != null) {
				m_returnLeftStr = m_leftObj.checkTouchIcon();
			}
		}
		
		// 右側は動かす
		if(m_rightObj != null) {
			m_returnRightStr = m_rightObj.checkTouchIcon();
		}
		
		// Runs after both touch checks and before the panels' exec, so the panels run with this
		// frame's matrix.
		calcMatrix();
		
		// 左側
		if (m_leftObj != null) {
			m_leftObj.exec();
		}
		
		// 右側
		if (m_rightObj != null) {
			m_rightObj.exec();
		}
	}
	
	public override void draw() {
		
		if (m_leftObj != null) {
			m_leftObj.draw();
		}
		if (m_rightObj != null) {
			m_rightObj.draw();
		}
	}
	
	public override void exit() {
	
		registOut();
	}
	
	
	/// <summary>
	/// Registers this button under the screen-name string. It exits and discards any existing right
	/// panel before building a new one for the current m_targetType.
	/// </summary>
	public void setup() {
		
		// 右側
		{
			// 登録
			regist("強化画面");
			
			if (m_rightObj != null) {
				m_rightObj.exit();
				m_rightObj = null;
			}
			
			m_rightObj = new PowerUpRightObj();
			m_rightObj.setup(m_targetType);
		}
	}
	
	/// <summary>
	/// Sets the target before calling setup, because setup reads m_targetType; the left panel is
	/// then replaced in the same exit-and-recreate way.
	/// </summary>
	public void setupP(ulong boxID) {

		m_targetType = 0;
		m_boxID = boxID;
	
		// 右側
		setup();
			
		// 左側
		{
			if (m_leftObj != null) {
				m_leftObj.exit();
				m_leftObj = null;
			}
		
			m_leftObj = new PowerUpLeftObj();
			m_leftObj.setupP(m_boxID);
		}
	}
	
	public void setupR(ulong boxID) {
		
		m_targetType = 1;
		m_boxID = boxID;
		
		// 右側
		setup();
		
		// 左側
		{
			if (m_leftObj != null) {
				m_leftObj.exit();
				m_leftObj = null;
			}
			
			m_leftObj = new PowerUpLeftObj();
			m_leftObj.setupR(m_boxID);
		}
	}
	
	
	public void fadeIn() {
		
		// 左
		if (m_leftObj != null) {
			m_leftObj.fadeIn();
		}
		
		// 右
		if (m_rightObj != null) {
			m_rightObj.fadeIn();
		}
	}
	
	public void fadeOut() {
		
		// 左
		if (m_leftObj != null) {
			m_leftObj.fadeOut();
		}
		
		// 右
		if (m_rightObj != null) {
			m_rightObj.fadeOut();
		}
	}
	
	public bool isFadeActive() {
		
		// Returns false only when both panels are missing. Otherwise it returns true while the
		// left fade, then the right fade, is still moving.
		if (m_leftObj == null && m_rightObj == null) {
			return false;
		}
		
		if (m_leftObj.isFadeMoveActive() == true) {
			return true;
		}
		
		if (m_rightObj.isFadeMoveActive() == true) {
			return true;
		}
		
		return false;
	}
	
	public string checkLeftReturn() {

		return m_returnLeftStr;
	}
	
	public IconSingleObj getLeftIconObj() {
		return m_leftObj.getIconObj();
	}
	
	public string checkRightReturn() {

		return m_returnRightStr;
	}
	
	public IconSingleObj getRightIconObj(int idx) {
		return m_rightObj.getIconObj(idx);
	}
	
	//マテリアルが変化したのでアップデートさせる
	public void updataMaterial() {
		if (m_rightObj != null) {
			m_rightObj.setupMaterialIcon();
		}
	}
	
	
	//量を変化させる デッキの
	public void updataWater(BoxDataPorter porter ,int nowMatExp) {
		// Adds the experience needed to reach the current level to the experience already earned
		// inside it. The total and the ID go to getIDMaxLvNeedExp, and the result is handed to the
		// right panel with the material experience.
		int exp = DatabaseManager.getIDLvNeedExp(porter.m_id, porter.m_lv, 0) + porter.m_exp;
		int maxex = DatabaseManager.getIDMaxLvNeedExp(porter.m_id , exp);
		
		m_rightObj.updataWater(maxex, nowMatExp);
	}
	
	/// <summary>
	/// Does the same calculation as the porter overload, but for a rider.
	/// </summary>
	public void updataWater(BoxDataRider rider ,int nowMatExp) {
		int exp = DatabaseManager.getIDLvNeedExp(rider.m_id, rider.m_lv, 0) + rider.m_exp;
		int maxex = DatabaseManager.getIDMaxLvNeedExp(rider.m_id , exp);
		
		m_rightObj.updataWater(maxex, nowMatExp);
	}
	
	//基礎に戻す
	public void resetWater() {
		m_rightObj.resetWater();
	}
	
	//使う量を使う
	public int getUseWater() {
		return m_rightObj.getUseWater();
	}
	
	public void updataExpAdd(int exp) {
		m_leftObj.updataExpAdd(exp);
	}
	
	public bool checkTouchAbility() {
		return m_leftObj.checkTouchAbility();
	}
	
	public string getTouchAbilityStr() {
		return m_leftObj.getTouchAbilityStr();
	}
	
}
