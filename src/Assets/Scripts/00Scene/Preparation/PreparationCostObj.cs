/*
 * Shows the player's stamina as a "now / max" readout over a base plate. setup builds the plate,
 * the two numbers and the slash from the shared animation files, and seeds the tracked values from
 * UserInfo. Each exec then moves each tracked value one step toward the live stamina and maximum
 * and writes the new numbers into the displays. A change of several points therefore counts up or
 * down over several frames instead of jumping.
 */
using UnityEngine;

public class PreparationCostObj : BaseObj {
	
	/// <summary>
	/// The -1 start values are overwritten at the end of setup with the live stamina and maximum.
	/// </summary>
	protected int m_staminaNow = -1;
	protected int m_staminaMax = -1;
	
	protected int m_staminaShowNow;
	protected int m_staminaShowMax;
	
	protected SS5AnimeObj m_baseObj;
	
	protected NumObj m_numCostNowObj;
	protected NumObj m_numCostMaxObj;
	protected SS5AnimeObj m_numCostSlashObj = null;
	
	public PreparationCostObj () {
		
	}
	
	public override void init() {
	}
	
	public override void exec() {
		
		calcMatrix();
		
		int sta = UserInfo.getStamina();
		int staM = UserInfo.STAMINA_MAX;
		// Steps each value by at most one per frame. For example, if 10 is shown and the live
		// stamina is 7, the readout shows 9, 8 and then 7 over three frames, and after that this
		// block is skipped.
		if(m_staminaNow != sta || m_staminaMax != staM) {
			if(m_staminaNow > sta) {
				m_staminaNow--;
			} else if(m_staminaNow < sta) {
				m_staminaNow++;
			}
			
			if(m_staminaMax > staM) {
				m_staminaMax--;
			} else if(m_staminaMax < staM) {
				m_staminaMax++;
			}
			
			if (m_numCostNowObj != null) {
				m_numCostNowObj.setNum(m_staminaNow , true);
				// The current value is right-aligned at x=24 and the maximum is left-aligned at
				// x=52, so both sit against the slash placed at x=38.
				m_numCostNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			}
			
			if (m_numCostMaxObj != null) {
				m_numCostMaxObj.setNum(m_staminaMax , true);
				m_numCostMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
			}
		}
		
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
			
		if (m_numCostNowObj != null) {
			m_numCostNowObj.exec();
		}
		
		if (m_numCostMaxObj != null) {
			m_numCostMaxObj.exec();
		}
		
		if (m_numCostSlashObj != null) {
			m_numCostSlashObj.exec();
		}
	}
	
	public override void draw() {
		
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		
		if (m_numCostNowObj != null) {
			m_numCostNowObj.draw();
		}
		
		if (m_numCostMaxObj != null) {
			m_numCostMaxObj.draw();
		}
		
		if (m_numCostSlashObj != null) {
			m_numCostSlashObj.draw();
		}
	}
	
	
	public override void exit() {
	}
	
	public void setup() {
		
		{
			m_baseObj = new SS5AnimeObj();
			
			m_baseObj.load("Graphics/UI/anim/organization.bytes");
			m_baseObj.changeSeq2(14, 0);
			
			m_baseObj.setParentObj(this);
		}
		
		{
			m_numCostNowObj = new NumObj(3,14);
			
			m_numCostNowObj.load("Graphics/UI/anim/common.bytes");
			
			m_numCostNowObj.setNumTransXYZ(24,0,0);
			m_numCostNowObj.setNumSeq(7);
			m_numCostNowObj.setNum(UserInfo.getStamina() ,true);
			m_numCostNowObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			m_numCostNowObj.setParentObj(this);
		}
		
		{
			m_numCostMaxObj = new NumObj(3,14);
			
			m_numCostMaxObj.load("Graphics/UI/anim/common.bytes");
			
			m_numCostMaxObj.setNumTransXYZ(52,0,0);
			
			m_numCostMaxObj.setNumSeq(7);
			m_numCostMaxObj.setNum(UserInfo.STAMINA_MAX ,true);
			m_numCostMaxObj.setPlacement(NumObj.PLACEMENT.LEFT);
			m_numCostMaxObj.setParentObj(this);
		}
		
		
		// スラッシュ
		{
			m_numCostSlashObj = new SS5AnimeObj();
			
			m_numCostSlashObj.load("Graphics/UI/anim/common.bytes");
			
			m_numCostSlashObj.setTransXYZ(38,0,0);
			m_numCostSlashObj.changeSeq2(7,11);
			m_numCostSlashObj.setParentObj(this);
		}
		
		// Seeded after the displays are built, so the first exec finds no difference and does not
		// animate.
		m_staminaNow = UserInfo.getStamina();
		m_staminaMax = UserInfo.STAMINA_MAX;
	}
}
