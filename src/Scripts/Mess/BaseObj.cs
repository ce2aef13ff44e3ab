/*
 * Holds a display object's position, rotation in degrees, scale and color, and turns them into a
 * world matrix and a final color whenever calcMatrix runs. A child multiplies its matrix and color
 * by the values its parent last computed. A parent must therefore run calcMatrix before its
 * children in the same frame, or the children use the previous frame's values. Root objects that
 * follow the camera get the trace camera's x and y added, so they stay fixed on screen while the
 * view scrolls.
 */
using UnityEngine;

//----------------------------------------------------------
//	表示オブジェクトの基底 (位置・回転・拡縮・色・親子・行列)
//----------------------------------------------------------
public class BaseObj : BaseTask
{
	/// <summary>
	/// Two triangles, (0,1,2) and (1,3,2), over four vertices added in the order top-left,
	/// top-right, bottom-left, bottom-right, which is how tiles and letters add them.
	/// </summary>
	public static int[] m_indexTemp = { 0, 1, 2, 1, 3, 2 };	// 四角形一枚分のインデックス

	public Vector3 m_trans = new Vector3(0f, 0f, 0f);
	public Vector3 m_rotate = new Vector3(0f, 0f, 0f);		// 度
	public Vector3 m_scale = new Vector3(1f, 1f, 1f);
	public Color m_color = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Rewritten by calcColor; children read it as their parent color, so it must be current before
	/// they compute theirs.
	/// </summary>
	public Color m_calcColor = new Color(1f, 1f, 1f, 1f);	// 親の色を掛けた色
	public Matrix4x4 m_mat = Matrix4x4.identity;
	public BaseObj m_parentObj = null;
	/// <summary>
	/// Only has an effect on root objects; see calcMatrix.
	/// </summary>
	public bool m_cameraTrase = true;						// カメラについていくか (画面に固定、false ならワールドに置く)

	public BaseObj()
	{
	}

	//----------------------------------------------------------
	//	親子・カメラ
	//----------------------------------------------------------
	public virtual void setParentObj(BaseObj obj) { m_parentObj = obj; }
	public virtual void setCameraTrase(bool flag) { m_cameraTrase = flag; }

	//----------------------------------------------------------
	//	位置 (Top/Bottom は画面の上端・下端から)
	//----------------------------------------------------------
	public void setTransXYZ(float x, float y, float z) { m_trans = new Vector3(x, y, z); }
	public void setTransXYZ(Vector3 pos) { m_trans = pos; }
	public void setTransX(float x) { m_trans.x = x; }
	public void setTransY(float y) { m_trans.y = y; }
	public void setTransZ(float z) { m_trans.z = z; }
	/// <summary>
	/// y is added to DisplayPos.TOP or DisplayPos.BOTTOM, so the value passed is an offset from
	/// that screen edge rather than an absolute position.
	/// </summary>
	public void setTransTopXYZ(float x, float y, float z) { setTransXYZ(x, DisplayPos.TOP + y, z); }
	public void setTransBottomXYZ(float x, float y, float z) { setTransXYZ(x, DisplayPos.BOTTOM + y, z); }
	public void setTransTopY(float y) { m_trans.y = DisplayPos.TOP + y; }
	public void setTransBottomY(float y) { m_trans.y = DisplayPos.BOTTOM + y; }
	public Vector3 getTrans() { return m_trans; }

	public void setRotateZ(float z) { m_rotate.z = z; }
	public Vector3 getRotate() { return m_rotate; }

	public void setScaleXYZ(float x, float y, float z) { m_scale = new Vector3(x, y, z); }
	public void setScaleX(float x) { m_scale.x = x; }
	public void setScaleY(float y) { m_scale.y = y; }
	public Vector3 getScale() { return m_scale; }

	public virtual void setColor(float r, float g, float b, float a) { m_color = new Color(r, g, b, a); }
	public void setColor(Color col) { setColor(col.r, col.g, col.b, col.a); }
	public Color getColor() { return m_color; }

	//----------------------------------------------------------
	//	計算
	//----------------------------------------------------------
	public void calcColor()
	{
		// Unity multiplies colors per component. For example, own (1,1,1,0.5) under a parent
		// result of (1,0,0,1) gives (1,0,0,0.5).
		m_calcColor = (m_parentObj != null) ? m_color * m_parentObj.m_calcColor : m_color;
	}

	public void calcMatrix()
	{
		calcColor();
		// 描画はトレースカメラから見るので、カメラについていくもの (画面に固定) はカメラの位置を足しておく
		Vector3 trans = m_trans;
		// Children get the camera offset through the parent matrix, so only roots add it; adding
		// it to a child as well would count it twice. z is left as is.
		if (m_parentObj == null && m_cameraTrase && CameraManager.m_traseCamera != null)
		{
			trans.x += CameraManager.m_traseCamera.transform.position.x;
			trans.y += CameraManager.m_traseCamera.transform.position.y;
		}
		// TRS scales first, then rotates by the Euler angles in degrees, then translates.
		m_mat = Matrix4x4.TRS(trans, Quaternion.Euler(m_rotate), m_scale);
		if (m_parentObj != null)
		{
			// Parent times child puts the child in the parent's space. A parent at x 100 and a
			// child at x 10, with no rotation or scale, give world x 110.
			m_mat = m_parentObj.m_mat * m_mat;
		}
	}

	public Matrix4x4 getMatrix() { return m_mat; }
}
