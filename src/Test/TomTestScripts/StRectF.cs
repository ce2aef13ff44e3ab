using UnityEngine;

// 四角範囲クラス(float型)

public class StRectF
{
	#region member variables
	public float m_left;		// 左
	public float m_top;		// 上
	public float m_right;		// 右
	public float m_bottom;	// 下
	#endregion
	
	/*--------------------------------
	Method   ：StRectF
	Content  ：コンストラクタ
	Date     ：2010/10/13
	Arguments: 無し
	Returns  ：無し
	--------------------------------*/
	public StRectF()
	{
		m_left = 0f;
		m_top = 0f;
		m_right = 0f;
		m_bottom = 0f;
	}
	
	/*--------------------------------
	Method   ：StRectF
	Content  ：コンストラクタ
	Date     ：2011/10/13
	Arguments: (l, t, r, b)
	Returns  ：無し
	--------------------------------*/
	public StRectF( float l, float t, float r, float b )
	{
		m_left = l;
		m_top = t;
		m_right = r;
		m_bottom = b;
	}
	
	/*--------------------------------
	Method   ：set
	Content  ：セットする
	Date     ：2011/10/13
	Arguments: (left, top, right, bottom)
	Returns  ：無し
	--------------------------------*/
	public void set(float left, float top, float right, float bottom)
	{
		m_left = left;
		m_top = top;
		m_right = right;
		m_bottom = bottom;
	}
	
	/*--------------------------------
	Method   ：invalid
	Content  ：範囲が無効か
	Date     ：2011/10/13
	Arguments: 無し
	Returns  ：無効ならtrue
	--------------------------------*/
	public bool invalid()
	{
		if ( m_left != 0 ||
		     m_right != 0 ||
		     m_top != 0 ||
		     m_bottom != 0 ) {
			return false;
		}
		return true;
	}
}
