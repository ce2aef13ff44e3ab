/*
 * Weather particle base: exec only rebuilds the matrix, and draw renders a player shared via
 * setWeatherAnimPlayer using this object's matrix and colour.
 */
using UnityEngine;

/* ランゲーム専用天気アニメオブジェクト */
public class RunWeatherAnimObj : SS5AnimeObj
{
	/* 初期化 */
	public override void init(){}
	/* 更新 */
	public override void exec()
	{
		calcMatrix();
	}
	/* 描画 */
	public override void draw()
	{
		m_ssaPlayer.draw(m_mat, m_color);
	}
	/* 開放 */
	public override void exit(){}
	/* セットアップ */
	public void setWeatherAnimPlayer(SS5AnimePlayer animPlayer)
	{
		m_ssaPlayer = animPlayer;
	}
}
