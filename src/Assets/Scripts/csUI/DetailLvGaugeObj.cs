/*
 * DetailDelayAnimeObj is an animation that stays frozen and hidden for a set number of frames and
 * can play a sound effect as the wait ends. DetailLvGaugeObj shows an experience gauge whose fill
 * is the unit's current experience divided by the amount needed for its next level, read from a
 * porter or rider box.
 */
using UnityEngine;

public class DetailDelayAnimeObj : SS5AnimeObj {

	protected int				m_delayFrame;
	protected int				m_seID;

	public				DetailDelayAnimeObj(){

	}

	public override void init(){

	}

	public override void exec(){
		if(m_delayFrame > 0){
			m_delayFrame--;
			// setDelay(3, 5) skips three frames and plays effect 5 on the third; the default of -1
			// plays nothing.
			if(m_delayFrame == 0 && m_seID > 0){
				StSound.playSe(m_seID);
			}
			return;
		}
		
		base.exec();
	}



	public override void draw(){
		if(m_delayFrame > 0){
			return;
		}

		base.draw();
	}

	public override void exit(){

	}


	
	public void					setDelay(int frame, int seID = -1){
		m_delayFrame = frame;
		m_seID = seID;
	}
}



public class DetailLvGaugeObj : BaseObj{
	
	protected	int					m_exp;
	protected	int					m_exp_next;
	
	protected	BoxDataPorter		m_porter = null;
	protected	BoxDataRider		m_rider = null;
	
	protected	SS5AnimeObj			m_baseObj;
	protected	SS5GaugeObj			m_gaugeObj;

	
	public						DetailLvGaugeObj(){
	}
	
	public override void		init(){
	}
	
	public override void		exec(){
		calcMatrix();
		if(m_baseObj != null)	m_baseObj.exec();
		
		if(m_gaugeObj != null)	m_gaugeObj.exec();
	}
	
	public override void		draw(){
		
		if(m_baseObj != null)	m_baseObj.draw();
		
		if(m_gaugeObj != null)	m_gaugeObj.draw();
		
	}
	
	public override void		exit(){
	}
	
	public void					setup(){
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo.bytes");
		m_baseObj.changeSeq2(6, 0, false);
		m_baseObj.setParentObj(this);
		
		m_gaugeObj = new SS5GaugeObj();
		m_gaugeObj.load("Graphics/UI/anim/str_evo.bytes");
		m_gaugeObj.changeSeq2(6, 1, false);
		m_gaugeObj.setTransXYZ(0, 0, 0);
		m_gaugeObj.setParentObj(this);
		m_gaugeObj.setGauge(0.5f);
	}
	
	public void					setup(BoxDataPorter porter){
		m_porter = porter;
		
		m_exp = m_porter.m_exp;
		m_exp_next = DatabaseManager.getNextLvExp(m_porter.m_lv, m_porter.m_mdata.m_rarity, 0);
		// The parts are built before the ratio is applied, which replaces the default half fill.
		setup ();
		
		// Example: 150 of 600 experience fills a quarter of the gauge.
		float percent = (float)m_exp / (float)m_exp_next;
		m_gaugeObj.setGauge(percent);
	}
	public void					setup(BoxDataRider rider){
		m_rider = rider;
		
		m_exp = m_rider.m_exp;
		m_exp_next = DatabaseManager.getNextLvExp(m_rider.m_lv, m_rider.m_mdata.m_rarity, 0);
		setup ();
		
		float percent = (float)m_exp / (float)m_exp_next;
		m_gaugeObj.setGauge(percent);
	}
}
