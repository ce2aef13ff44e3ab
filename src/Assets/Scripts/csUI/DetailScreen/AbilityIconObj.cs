/*
 * A flashing ability icon: the ability image plus a level overlay whose alpha ramps between 0 and
 * 1 by 0.02 a frame, giving a 100-frame cycle. setup must run before exec or draw.
 */
using UnityEngine;

public class AbilityIconObj : BaseObj {

	protected	int				m_phase = 0;

	protected	float			m_lvAlpha = 0.0f;

	protected	SkillData		m_ability;						// ここで保持するが、まだなにもしない

	protected	TexObj			m_iconObj;
	protected	TexObj			m_lvObj;






	public				AbilityIconObj(){
	}
	
	public override void	init(){
	}
	
	public override void	exec(){

		switch(m_phase){
		case 0:
			m_lvAlpha += 0.02f;
			if(m_lvAlpha >= 1.0f){
				m_lvAlpha = 1.0f;
				m_phase++;
			}
			break;
		case 1:
			m_lvAlpha -= 0.02f;
			if(m_lvAlpha <= 0.0f){
				m_lvAlpha = 0.0f;
				m_phase = 0;
			}
			break;
			
		}
		m_lvObj.setColor(1, 1, 1, m_lvAlpha);

		calcMatrix();
		m_iconObj.exec();
		m_lvObj.exec();
	}
	
	public override void	draw(){
		m_iconObj.draw();
		m_lvObj.draw();
	}
	
	public override void	exit(){
	}
	
	public void					setup(int aid,int rarity){
		int miniID = aid;
		miniID /= 10;
		// Rounds the ID down to a multiple of 10 and adds 1, so 237 gives 231.
		miniID = miniID * 10 + 1;
		m_iconObj = new TexObj();
		m_iconObj.load(PATH_TEX.ICON_ABILITY(miniID));
		m_iconObj.setCentering(true);
		m_iconObj.setParentObj(this);
		
		m_lvObj = new TexObj();
		// The overlay is loaded through the same path function, using rarity as the ID.
		m_lvObj.load(PATH_TEX.ICON_ABILITY(rarity));
		m_lvObj.setCentering(true);
		m_lvObj.setParentObj(this);

	}
}
