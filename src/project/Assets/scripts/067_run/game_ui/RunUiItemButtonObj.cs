/*
 * Runs an item button whose icon depends on whether the runner holds an item. Each active exec
 * rebuilds the touch position from the button's matrix. It creates an icon from the runner's item
 * ID when checkItem is true and drops the icon when it is false. A press is registered only while
 * an icon exists. setup must be called with the runner before exec, because exec reads m_runnerObj
 * without a null check.
 */
using UnityEngine;

public class RunUiItemButtonObj : ButtonBaseObj
{
	//ベース
	protected SS5AnimeObj m_baseObj = null;
	protected SS5AnimeObj m_iconObj = null;
	protected int m_keepID = -1;
	protected PorterBaseObj m_runnerObj = null;
	//--------------------------------------------------------------
	//コンストラクタ
	//--------------------------------------------------------------
	public RunUiItemButtonObj ()
	{
		m_seID = -1;
	}

	//--------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------
	public override void init ()
	{
	}

	//--------------------------------------------------------------
	//制御
	//--------------------------------------------------------------
	public override void exec ()
	{
		int fingerID;
		
		if (!isActive()) {
			return;
		}
		
		//今フレームの押下状態を初期化
		m_pressFlag = false;
		calcMatrix ();
		// The matrix translation gives the button's position. Subtracting the tracing camera's
		// position makes it camera-relative: a button at x=500 with the camera at x=200 is tested
		// at x=300.
		Vector2 pos = new Vector2 (getMatrix ().m03, getMatrix ().m13);
		if (CameraManager.m_traseCamera != null) {
			pos.x -= CameraManager.m_traseCamera.transform.position.x;
			pos.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		//アイテム取得状態によるアイコン切り換え
		if (m_runnerObj.checkItem ()) {
			// The icon is built once and keeps the item ID read at creation until checkItem turns
			// false.
			if (m_iconObj	== null) {
				m_iconObj = new SS5AnimeObj ();
				m_iconObj.load ("Graphics/UI_Run/anim/RunItemIcon.bytes");
				m_iconObj.changeSeq2 (0, m_runnerObj.getItemID(), false);
				m_iconObj.setTransY(0);
				m_iconObj.setParentObj (this);
			}
		} else {
			m_keepID	= -1;
			// Dropping the icon also turns off the press check below.
			m_iconObj = null;
		}


		//アイコン有りの場合のみボタン処理有り
		if (m_iconObj != null) {
			for (fingerID = 0; fingerID < StTouch.FINGER_MAX; fingerID ++) {
				// Any of the fingers can trigger the press; several fingers at once still give one
				// press.
				if (StTouch.touchRectTrigger (fingerID, pos.x, pos.y  , m_width  , m_height)) {
					//押下状態を現フレーム状態として保持
					m_pressFlag = true;
				}
			}
		}

		if (m_baseObj   != null) {m_baseObj.exec();}
		if (m_iconObj   != null) {m_iconObj.exec();}
	}


	//--------------------------------------------------------------
	//描画
	//--------------------------------------------------------------
	public override void draw ()
	{
		if (m_baseObj != null) {m_baseObj.draw();}
		if (m_iconObj != null) {m_iconObj.draw();}
	}


	//===================================================================
	// 後片づけ
	//===================================================================
	public override	void exit ()
	{
		base.exit ();
	}
	//--------------------------------------------------------------
	//セットアップ
	//--------------------------------------------------------------
	public void setup (PorterBaseObj runnerObj)
	{
		m_runnerObj = runnerObj;
		//サイズ指定
		setSize (128f, 128f);
		
		
		m_baseObj = new SS5AnimeObj ();
		m_baseObj.load ("Graphics/UI_Run/anim/RunUIanim.bytes");
		m_baseObj.changeSeq (8, false);
		m_baseObj.setParentObj (this);

	}
}
