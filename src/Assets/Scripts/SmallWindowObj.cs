/*
 * Builds and drives the configuration window. setup loads every part from one animation file, lays
 * out four labelled rows, and registers toggle buttons whose keys are "name,value" strings, plus a
 * rename button. change(key, mode) finds buttons by those keys and switches each one's
 * sub-sequence between off and on. The parameterless change() feeds it the four values stored in
 * the local config save data. exec, draw and exit just pass through to the base window class.
 */
using UnityEngine;

//----------------------------------------------------------
// コンフィグの設定用ウィンドウ

public class ConfigObj : OtherWindowBaseObj
{
	/// <summary>
	/// Row keys in on-screen order. setup and change both index into this array, so index 3 must
	/// stay the three-way item, and the literal strings tested in change must match these entries.
	/// </summary>
	public	string[]		m_key = new string[]{
		"BGM",
		"SE",
		"名前表示",
		"シャドー化",
	};
	
	//------------------------------------------
	
	public ConfigObj(){}
	public	override		void	init(){}
	public	override		void	exec()
	{
		base.exec();
	}
	public	override		void	draw()
	{
		base.draw();
	}
	public	override		void	exit()
	{
		base.exit();
	}
	
	//--------------------------------------------------
	//ウィンドウ用オブジェクトを作る
	
	public	override	void		setup()
	{
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/configuration.bytes");
		m_windowObj.changeSeq(0, false);
		m_windowObj.setTransXYZ(0,0,0);
		m_windowObj.setParentObj(this);
		m_ss5AnimList.Add(m_windowObj);


		SS5AnimeObj	animWk = null;

		//各ゲージ名をペアにして左に配置
		for(int i = 0; i < 4; i++){
			animWk = new SS5AnimeObj();
			animWk.load("Graphics/UI/anim/configuration.bytes");
			// Label rows step down 96 units at a time: i = 0..3 gives y = 96, 0, -96, -192, and
			// each row shows label sub-sequence i of sequence 1.
			animWk.setTransXYZ(-320,96 - i * 96,0);
			animWk.changeSeq2(1, i, false);
			animWk.setParentObj(this);
			m_ss5AnimList.Add(animWk);
		}

		// -----------------------------------
		//ボタンセット！

		MenuButtonObj	butnWk = null;


		//-----------------
		//下の名前ボタン

		butnWk = new MenuButtonObj();
		butnWk.load("Graphics/UI/anim/configuration.bytes");
		butnWk.setTransXYZ(0,192,0);
		butnWk.changeSeq(7);
		butnWk.setParentObj(this);
		butnWk.setSize(272,80);
		butnWk.regist("名前変更");
		m_buttonList.Add(butnWk);

		// Buttons registered as "key,1" use sequence 2 at x = -36. change later addresses them as
		// sequence 3 - 1 = 2, so the sequence number and the value suffix have to stay paired.
		for(int i = 0; i < 3; i++){
			butnWk = new MenuButtonObj();
			butnWk.load("Graphics/UI/anim/configuration.bytes");
			butnWk.setTransXYZ(-36,96 - i * 96,0);
			butnWk.changeSeq(2);
			butnWk.setParentObj(this);
			butnWk.setSize(150, 80);
			butnWk.regist( m_key[i] + ",1" );
			butnWk.setTouchScaleMode(0);
			m_buttonList.Add(butnWk);
		}

		
		// The "key,0" column at x = 212 uses sequence 3, which matches 3 - 0 in change.
		for(int i = 0; i < 3; i++){
			butnWk = new MenuButtonObj();
			butnWk.load("Graphics/UI/anim/configuration.bytes");
			butnWk.setTransXYZ(212,96 - i * 96,0);
			butnWk.changeSeq(3);
			butnWk.setParentObj(this);
			butnWk.setSize(150, 80);
			butnWk.regist( m_key[i] + ",0" );
			butnWk.setTouchScaleMode(0);
			m_buttonList.Add(butnWk);
		}

		//三択項目
		for(int i = 0; i < 3; i++){
				
			butnWk = new MenuButtonObj();
			butnWk.load("Graphics/UI/anim/configuration.bytes");
			// The three options sit 212 apart around x = 88. i = 0, 1, 2 gives x = -124, 88, 300
			// with sequences 6, 5, 4, which change reaches again as 6 - j.
			butnWk.setTransXYZ(88 + (i-1) * 212,-192,0);
			butnWk.changeSeq(6 - i);
			butnWk.setParentObj(this);
			butnWk.setSize(150, 80);
			butnWk.regist( m_key[3] + "," + i.ToString());
			butnWk.setTouchScaleMode(0);
			m_buttonList.Add(butnWk);


			// Applies the saved config after each option is added; the last pass sees every
			// button, so the final state reflects all four saved values.
			change();
		}
	}
	
	//-----------------------------------

	//コンフィグオブジェを変更する
	public	void	change(string key, int mode)
	{

		// Any other key, such as the rename button's "名前変更", is ignored.
		if( 
		   key	!= "BGM"			&& 
		   key	!= "SE"				&& 
		   key	!= "名前表示"		&& 
		   key	!= "シャドー化"
		   ){  	return;  }

		//シャドー化で無ければ
		if(key != m_key[3]){

				for(int i = 0; i < m_buttonList.Count; i++){
					for(int j = 0; j < 2; j++){
						
						// Only the button whose suffix equals mode gets sub-sequence 1; the other
						// gets 0. Example: change("SE", 0) sets "SE,0" to 1 in sequence 3 and
						// "SE,1" to 0 in sequence 2.
						if(m_buttonList[i].checkKey(key + "," + j.ToString()) == true){
							
							if(j != mode){
								
								//off
								m_buttonList[i].changeSeq2(3 - j, 0);
								
							}else{
								
								//on
								m_buttonList[i].changeSeq2(3 - j, 1);
							}
						}
					}
				}

		}else{
			//シャドー化処理
			for(int i = 0; i < m_buttonList.Count; i++){
				// Three values here: mode 2 lights the button in sequence 4 and turns the other
				// two off. A mode outside 0..2 (or outside 0..1 in the branch above) leaves every
				// matching button off.
				for(int j = 0; j < 3; j++){
					
					if(m_buttonList[i].checkKey(key + "," + j.ToString()) == true){
						
						if(j != mode){
							
							//off
							m_buttonList[i].changeSeq2(6 - j, 0);
							
						}else{
							
							//on
							m_buttonList[i].changeSeq2(6 - j, 1);
						}
					}
				}
			}
		}
	}

	//セーブデータから読み込んで反映
	public	void	change()
	{
		// Config_bgm, Config_se, Config_gName and Config_gShadow are passed straight through as
		// mode, so their stored values are read in the ranges used by change.
		BRSaveDataB	sdata = LocalSaveData.SAVE_DATA_CONFIG;

		change("BGM", sdata.Config_bgm);
		change("SE",  sdata.Config_se);

		change("名前表示",  sdata.Config_gName);
		change("シャドー化",  sdata.Config_gShadow);
		
	}


}

//----------------------------------------------------------
//----------------------------------------------------------
