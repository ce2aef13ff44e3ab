/*
 * Creates or removes the single trace camera. Passing true replaces any existing camera with a new
 * one and passing false just destroys it; other code reads the static field directly.
 */
using UnityEngine;

//----------------------------------------------------------
//	カメラ管理 (ランゲーム中だけトレースカメラがあり、表示物はその位置を引いて描く)
//----------------------------------------------------------
public class CameraManager
{
	public static Camera m_traseCamera = null;

	public static void cameraVariable(bool flag)
	{
		if (m_traseCamera != null) { Object.Destroy(m_traseCamera.gameObject); }
		m_traseCamera = flag ? new GameObject("TraseCamera").AddComponent<Camera>() : null;
	}
}
