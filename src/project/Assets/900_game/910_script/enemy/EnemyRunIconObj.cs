/*
 * Shows enemy icons, one for each registered enemy that is more than 152 units past the left edge
 * of the screen. setup must run first to build five icons. exec recounts the off-screen enemies
 * each frame and updates that many icons, and draw shows the same count in reverse order.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyRunIconObj : BaseObj
{
	/**
	 *	出ている数
	 */
	protected int m_enemyOutcount;

	/**
	 *	カウントアイコンリスト
	 */
	protected List<SS5AnimeObj> m_iconList;

	/**
	 *	コンストラクタ
	 */
	public EnemyRunIconObj()
	{
	}

	/**
	 * 初期化
	 */
	public override void init()
	{
	}

	/**
	 * 実行
	 */
	public override void exec()
	{
		calcMatrix();
		
		// 出ている数を取得
		m_enemyOutcount = 0;
		List<EnemyBaseObj> eList = MapData.m_enemyList;
		for (int i = 0; i < eList.Count; i++)
		{
			if (eList[i].checkDisplayOustLeft())
			{
				m_enemyOutcount++;
			}
		}
		
		// 逆順で実行
		for (int i = m_enemyOutcount - 1; i >= 0 ; i--)
		{
			m_iconList[i].exec();
		}
	}
	
	/**
	 * 描画
	 */
	public override void draw()
	{
		// 逆順で描画
		for (int i = m_enemyOutcount - 1; i >= 0 ; i--)
		{
			m_iconList[i].draw();
		}
	}
	
	/**
	 * 破棄
	 */
	public override void exit()
	{
	}

	/**
	 * セットアップ
	 */
	public void setup()
	{
		m_iconList = new List<SS5AnimeObj>();

		SS5AnimeObj obj = null;
		for (int i = 0; i < 5; i++)
		{
			obj = new SS5AnimeObj();
			obj.load(PATH_ANIM.ICON_ENEMY(MapData.m_enemyID));
			// Icons alternate between x -520 and -476 and step down 48 each; for example, i = 2
			// sits at (-520, 32).
			obj.setTransXYZ(-520 + i % 2 * 44, 128 - 48 * i, 0);
			obj.changeSeq(0, false);
			obj.setTick(GameGlobal.m_tickAnimeRunGame);
			obj.setParentObj(this);
			m_iconList.Add(obj);
		}
	}
}
