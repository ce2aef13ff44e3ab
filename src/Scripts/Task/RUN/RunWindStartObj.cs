/*
 * A one-shot wind-start animation loaded from the map's gimmick file. setup plays sequence 8 for
 * id 0 or 9 otherwise at y 176, and exec kills the object when the animation ends.
 */
using UnityEngine;

/* ランゲーム専用風起こしオブジェクト */
public class RunWindStartObj : SS5AnimeObj
{
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		if (checkAnimEnd()){
			kill();
		}

		base.exec();
	}
	/* 描画 */
	public override void draw()
	{
		base.draw();
	}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setup(int id)
	{
		load(MapData.m_gimmickPath);
		setTick(GameGlobal.m_tickAnimeRunGame);
		
		if(id == 0){
			changeSeq(8, false);
		}
		else{
			changeSeq(9, false);
		}
		m_trans.y = 176;
	}
}
