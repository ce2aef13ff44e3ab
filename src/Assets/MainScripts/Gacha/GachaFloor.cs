/*
 * Scrolls a floor made of texture tiles leftward forever. GachaFloorObj builds twelve tiles and
 * passes its speed to each one every exec, and each tile moves left and jumps 4096 to the right
 * once it passes x -2048. For example, a tile at -2050 lands at 2046.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaFloorSingleObj : TexObj{
	protected float			m_speed;

	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		
		m_trans.x -= m_speed;

		if(m_trans.x < -2048){
			m_trans.x += 4096;
		}

		base.exec();
	}
	
	// 描画
	override public void draw(){
		base.draw();
	}
	
	// 解放
	override public void exit(){
		
	}
	
	public void setSpeed(float spd){
		m_speed = spd;
	}
	
}

public class GachaFloorObj : TexObj{
	protected List<GachaFloorSingleObj> m_floorObjList;
	/// <summary>
	/// Scroll amount per frame. It is copied into every tile on each exec, so a change takes effect
	/// on the next frame.
	/// </summary>
	protected float m_speed = 18;
	public GachaFloorObj(){
		
	}
	
	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		if(m_floorObjList != null){
			for(int i=0;i<m_floorObjList.Count;i++){
				m_floorObjList[i].setSpeed(m_speed);
				m_floorObjList[i].exec();
			}
		}
	}
	
	// 描画
	override public void draw(){
		if(m_floorObjList != null){
			for(int i=0;i<m_floorObjList.Count;i++){
				m_floorObjList[i].draw();
			}
		}
	}
	
	// 解放
	override public void exit(){
		
	}
	
	public void setup(){
		m_floorObjList = new List<GachaFloorSingleObj>();
		
		string str = "Graphics/effect_gacha/tex/gacha_chip01.png";
		// Kind 4 uses the chip01 texture and every other kind uses chip02.
		if(GachaSceneManager.m_gachaKind == 4){
			str = "Graphics/effect_gacha/tex/gacha_chip01.png";
		}else{
			str = "Graphics/effect_gacha/tex/gacha_chip02.png";
		}

		GachaFloorSingleObj temp = null;
		for(int i=0;i<12;i++){
			temp = new GachaFloorSingleObj();
			temp.load(str);
			// Tiles start 384 apart, from -1024 to 3200, and all use the same sub-rectangle of the
			// texture.
			temp.setTransXYZ(-1024 + i*384, -160, 0);
			temp.setSize(512,192);
			temp.setTextureUV(0.5f,0.8125f,1.0f,1.0f);
			m_floorObjList.Add(temp);
		}
		
	}
	
	public void setSpeed(float spd){
		m_speed = spd;
	}
}
