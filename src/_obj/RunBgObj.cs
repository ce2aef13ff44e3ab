/*
 * Scrolls a background quad with the tracking camera to give parallax. Horizontal camera movement
 * shifts the texture UVs, so the image slides inside a fixed quad. Vertical movement moves the
 * quad itself by a fraction of the camera change and clamps it to a band. draw builds the four
 * corners from the width, height and centering flag, transforms them, and queues them on either
 * the perspective or the orthographic draw manager. setStart records the current camera height;
 * without it, the first vertical change is measured from zero.
 */
using UnityEngine;

public class RunBgObj : TexObj {
	public enum TYPE{
		NEAR,
		FAR,
		MAX
	};

	public TYPE m_type = TYPE.FAR;
	/// <summary>
	/// Camera X seen on the previous change. The difference from it drives the UV shift.
	/// </summary>
	public float m_keepCameraX = 0.0f;
	public float m_cameraSubX = 0.0f;
	public float m_speedX = 0.0001f;
	public float m_mapHeight = 0.0f;

	public float m_keepCameraY = 0.0f;
	public float m_cameraSubY = 0.0f;
	public float m_speedY = 0.02f;
	public float m_startOfsH = 0.0f;

	public float m_scrollOfsX;
	public float m_scrollOfsY;

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	public RunBgObj() {
	}
	//----------------------------------------------------------
	//	初期化
	//----------------------------------------------------------
	public override void init()
	{
	}
	//----------------------------------------------------------
	//	EXEC
	//----------------------------------------------------------
	public override void	exec()
	{
		if (m_keepCameraX != CameraManager.m_traseCamera.transform.position.x) {
			m_cameraSubX = CameraManager.m_traseCamera.transform.position.x - m_keepCameraX;
			m_keepCameraX = CameraManager.m_traseCamera.transform.position.x;
			// The camera change is divided by 2048 and then multiplied by m_speedX to get UV
			// units. Example: a 2048-unit move at the default 0.0001 shifts both UVs by 0.0001.
			m_cameraSubX = m_cameraSubX / 2048.0f;
			m_cameraSubX = m_cameraSubX * m_speedX;
			m_u0 += m_cameraSubX;
			m_u1 += m_cameraSubX;
		}
		// Both UVs drop by one together, so the span width stays the same and the values stay
		// small. Only overflow past 1 is wrapped.
		if (m_u0 > 1.0f) {
			m_u0 -= 1.0f;
			m_u1 -= 1.0f;
		}
		
		if (m_keepCameraY != CameraManager.m_traseCamera.transform.position.y) {
			m_cameraSubY = CameraManager.m_traseCamera.transform.position.y - m_keepCameraY;
			m_keepCameraY = CameraManager.m_traseCamera.transform.position.y;
			// Vertical movement changes the position, not the UVs, and goes the opposite way to
			// the camera. Example: the camera rises 100 at the default 0.02, so the quad moves
			// down 2.
			m_cameraSubY = m_cameraSubY * m_speedY;
			m_trans.y -= m_cameraSubY;
			// Both bounds hold the same value, so Y is clamped to plus or minus (420 minus half
			// the display height).
			float moveMinY = (420-(GameMain.DISPLAY_H/2.0f));
			float moveMaxY = (420-(GameMain.DISPLAY_H/2.0f));
			if(m_trans.y > moveMinY){
				m_trans.y = moveMinY;
			}else if(m_trans.y < -moveMaxY){
				m_trans.y = -moveMaxY;
			}
		}
		base.exec ();
	}
	//----------------------------------------------------------
	//	DRAW
	//----------------------------------------------------------
	public override void	draw()
	{
		Vector3[] pos = new Vector3[4];
		Matrix4x4 mat = StMath.matrixIdentity();
		string texPath = m_texInfo.m_texPath;
		if(m_centeringFlag == true){
			float modWidth = m_width / 2;
			float modHeight = m_height / 2;
			pos[0] = new Vector3(-modWidth,modHeight,0.0f);
			pos[1] = new Vector3(modWidth,modHeight,0.0f);
			pos[2] = new Vector3(-modWidth,-modHeight,0.0f);
			pos[3] = new Vector3(modWidth,-modHeight,0.0f);
		}else{
			pos[0] = new Vector3(0.0f,0.0f,0.0f);
			pos[1] = new Vector3(m_width,0.0f,0.0f);
			pos[2] = new Vector3(0.0f,-m_height,0.0f);
			pos[3] = new Vector3(m_width,-m_height,0.0f);
		}
		
		// In perspective mode, a -1 Y scale is applied to the corners before m_mat, which flips
		// them vertically.
		if(m_perspective == true){
			Matrix4x4 matWork2 = Matrix4x4.Scale(new Vector3(1,-1,1));
			mat =  m_mat * matWork2;
		}else{
			mat *= m_mat;
		}
		
		pos[0] = mat.MultiplyPoint(pos[0]);
		pos[1] = mat.MultiplyPoint(pos[1]);
		pos[2] = mat.MultiplyPoint(pos[2]);
		pos[3] = mat.MultiplyPoint(pos[3]);
		
		Vector2[] uv = new Vector2[4];
		// Vertices 0 and 1 form the top edge and take v1. The bottom pair takes v0.
		uv[0] = new Vector2(m_u0,m_v1);
		uv[1] = new Vector2(m_u1,m_v1);
		uv[2] = new Vector2(m_u0,m_v0);
		uv[3] = new Vector2(m_u1,m_v0);
		
		
		if(m_perspective == true){
			StRenderer.m_drawManager.addVertex(pos[0],uv[0],m_color);
			StRenderer.m_drawManager.addVertex(pos[1],uv[1],m_color);
			StRenderer.m_drawManager.addVertex(pos[2],uv[2],m_color);
			StRenderer.m_drawManager.addVertex(pos[3],uv[3],m_color);
			StRenderer.m_drawManager.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(texPath),4,m_indexTemp);
		}else{
			StRenderer.m_drawManagerOrtho.addVertex(pos[0],uv[0],m_color);
			StRenderer.m_drawManagerOrtho.addVertex(pos[1],uv[1],m_color);
			StRenderer.m_drawManagerOrtho.addVertex(pos[2],uv[2],m_color);
			StRenderer.m_drawManagerOrtho.addVertex(pos[3],uv[3],m_color);
			StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(texPath),4,m_indexTemp);
		}
	}
	//----------------------------------------------------------
	//	破棄
	//----------------------------------------------------------
	public override void	exit()
	{
	}
	//----------------------------------------------------------
	//	スクロールスピードのセット
	//----------------------------------------------------------
	public void setScrollSpeed(float x,float y)
	{
		m_speedX = x;
		m_speedY = y;
	}
	//----------------------------------------------------------
	//	次の開始時にY値を記憶させる
	//----------------------------------------------------------
	public void setStart()
	{
		m_keepCameraY = CameraManager.m_traseCamera.transform.position.y;
	}
	//----------------------------------------------------------
	//	デバッグ用
	//----------------------------------------------------------
	public void setDBOfs(float h,float sx,float sy)
	{
		// Debug adjustment: adds to the height and to both speeds, then applies the same clamp as
		// exec.
		m_trans.y += h;
		m_speedX += sx;
		m_speedY += sy;

		float moveMinY = (420-(GameMain.DISPLAY_H/2.0f));
		float moveMaxY = (420-(GameMain.DISPLAY_H/2.0f));
		if(m_trans.y > moveMinY){
			m_trans.y = moveMinY;
		}else if(m_trans.y < -moveMaxY){
			m_trans.y = -moveMaxY;
		}
	}
}
