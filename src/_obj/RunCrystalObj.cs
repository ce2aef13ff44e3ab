/*
 * A collectible crystal that registers for collision only once it has come near the screen. Each
 * exec first kills it if the tracked target has passed it by more than 1136 units on X. It then
 * checks whether its camera-relative position lies within the display plus a margin; if not, the
 * matrix update, registration and drawing are skipped for that frame. On its first visible frame
 * it is added to MapData's crystal list, and exit removes it again. m_registFlag prevents a double
 * add or a double remove. get counts the crystal, kills it and plays a sound.
 */
using UnityEngine;

public class RunCrystalObj : SS5AnimeObj {
	protected	bool		m_drawFlag = false;
	/// <summary>
	/// True while this object is in MapData's crystal list, so repeated regist or registOut calls
	/// do nothing extra.
	/// </summary>
	protected	bool		m_registFlag = false;
	protected	StRectF		m_rectHit;	//	ヒット判定

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunCrystalObj() :base(){
	}
	//----------------------------------------------------------
	//	初期化
	//----------------------------------------------------------
	public override void	init()
	{
	}
	//----------------------------------------------------------
	//	EXEC
	//----------------------------------------------------------
	public override void	exec()
	{
		// プレイヤーが通り過ぎたら消滅
		checkPlayerBack();

		// 表示チェック
		m_drawFlag = checkDraw();
		// When off screen, the matrix and registration steps are skipped. A crystal that is
		// already registered stays registered.
		if (m_drawFlag == false) {
			return;
		}

		calcMatrix ();
		
		regist ();
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		if (m_drawFlag == false) {
			return;
		}
		
		base.draw ();
	}
	//----------------------------------------------------------
	//	破棄
	//----------------------------------------------------------
	public override void	exit()
	{
		registOut ();
	}
	//----------------------------------------------------------
	//	衝突判定登録
	//----------------------------------------------------------
	public void	regist()
	{
		if (m_registFlag == false) {
			m_registFlag = true;
			MapData.crystalAdd (this);
		}
	}
	//----------------------------------------------------------
	//	衝突判定取り消し
	//----------------------------------------------------------
	public void	registOut()
	{
		if (m_registFlag == true) {
			m_registFlag = false;
			MapData.crystalRemove (this);
		}
	}
	//----------------------------------------------------------
	//	セットアップ
	//----------------------------------------------------------
	public void				setup(SS5AnimePlayer player)
	{
		m_ssaPlayer = player;

		// The hit box is a fixed 80x80 square around the position at setup time, with top at y+40
		// and bottom at y-40. Later moves do not update it.
		m_rectHit = new StRectF (m_trans.x - 40.0f, m_trans.y + 40.0f,
		                         m_trans.x + 40.0f, m_trans.y - 40.0f);
	}

	//----------------------------------------------------------
	//	衝突判定領域を取得
	//----------------------------------------------------------
	public StRectF		getRect()
	{
		return m_rectHit;
	}

	//----------------------------------------------------------
	//	表示するかチェック
	//----------------------------------------------------------
	public bool 			checkDraw()
	{
		// Camera-relative offset, compared with the display edges plus a margin of 512
		// horizontally and 256 vertically.
		float launchPosX = m_trans.x - CameraManager.m_traseCamera.transform.position.x;
		float launchPosY = m_trans.y -CameraManager.m_traseCamera.transform.position.y;
		if(launchPosX < (DisplayPos.LEFT - 512.0f)){
			return false;
		}
		if((DisplayPos.RIGHT + 512.0f) < launchPosX){
			return false;
		}
		if(launchPosY < (DisplayPos.BOTTOM - 256.0f)){
			return false;
		}
		if((DisplayPos.TOP + 256.0f) < launchPosY){
			return false;
		}
		return true;
	}

	//----------------------------------------------------------
	//	取得時に呼び出される
	//----------------------------------------------------------
	public void				get(PorterBaseObj obj = null)
	{
		// Each call adds one to the global crystal count. The pobj argument is not read.
		GameGlobal.m_crystalCount++;
		kill ();
		StSound.playSe (21);
	}

	//----------------------------------------------------------
	// プレイヤーが通り過ぎたら消滅
	//----------------------------------------------------------
	public void				checkPlayerBack()
	{
		if(MapData.m_targetObj.getTrans().x - 1136.0f > m_trans.x){
			kill();
		}
	}
}
