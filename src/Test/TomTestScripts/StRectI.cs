using UnityEngine;

// 四角範囲クラス(int型)

public class StRectI
{
	#region member variables
	public int m_left;		// 左
	public int m_top;		// 上
	public int m_right;		// 右
	public int m_bottom;	// 下
	#endregion
	
	/*--------------------------------
	Method   ：StRectI
	Content  ：コンストラクタ
	Date     ：2010/10/13
	Arguments: 無し
	Returns  ：無し
	--------------------------------*/
	public StRectI()
	{
		m_left = 0;
		m_top = 0;
		m_right = 0;
		m_bottom = 0;
	}
	
	/*--------------------------------
	Method   ：StRectI
	Content  ：コンストラクタ
	Date     ：2010/10/13
	Arguments: (l, t, r, b)
	Returns  ：無し
	--------------------------------*/
	public StRectI( int l, int t, int r, int b )
	{
		m_left = l;
		m_top = t;
		m_right = r;
		m_bottom = b;
	}
	
	/*--------------------------------
	Method   ：set
	Content  ：セットする
	Date     ：2010/10/13
	Arguments: (left, top, right, bottom)
	Returns  ：無し
	--------------------------------*/
	public void set(int left, int top, int right, int bottom)
	{
		m_left = left;
		m_top = top;
		m_right = right;
		m_bottom = bottom;
	}
	
	/*--------------------------------
	Method   ：invalid
	Content  ：範囲が無効か
	Date     ：2010/09/28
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
