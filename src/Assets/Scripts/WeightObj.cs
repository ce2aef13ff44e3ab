/*
 * Shows a count as a row of five marks from a common animation file. setWeight(num) rebuilds the
 * list, and exec and draw pass through to each mark after the matrix update.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightObj:BaseObj
{
	
	//--------------------------------------

	protected	List<SsaObj>		m_markObjList = new List<SsaObj>();

	//--------------------------------------

	public WeightObj()
	{

		setup();
	}
	
	public	override		void			init()
	{
	}
	public	override		void			exec()
	{

		
		calcMatrix();

		for(int i = 0; i < m_markObjList.Count; i++){
			m_markObjList[i].exec();	}
	}

	public	override		void			draw()
	{
		for(int i = 0; i < m_markObjList.Count; i++){
			m_markObjList[i].draw();
		}
	}
	public	override		void			exit()
	{
	}


	//--------------------------------------
	//ウィンドウ用オブジェクトを作る
	
	public	void				setup()
	{
	}

	public	void	setWeight(int num){

		m_markObjList.Clear();
		m_markObjList = new List<SsaObj>();
		
		for(int i = 0; i < num; i++){

			SsaObj	markWk = new SsaObj();
			markWk.load("Graphics/Ss3Res/common.bytes");
			// Marks are 25 apart starting at x = -50, so five span -50 to 50. The first num use
			// sequence 17 and the rest sequence 18. Example: num 3 gives marks 0–2 on 17 and 3–4
			// on 18; num above 5 gives all 17 and runs past 50.
			markWk.setTransXYZ(-50 + i * 25, 0, 0);
			markWk.changeSeq(17, false);
			markWk.setParentObj(this);
			m_markObjList.Add(markWk);
		}

		for(int i = num; i < 5;i++){

			SsaObj	markWk = new SsaObj();
			markWk.load("Graphics/Ss3Res/common.bytes");
			markWk.setTransXYZ(-50 + i * 25, 0, 0);
			markWk.changeSeq(18, false);
			markWk.setParentObj(this);
			m_markObjList.Add(markWk);
		}
	}

}
