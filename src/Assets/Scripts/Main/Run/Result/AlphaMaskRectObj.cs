//----------------------------------------------------------
//	矩形の外を隠すマスク (矩形の四方に透明な板を手前に描いて深度を書き、後から奥に描く物を隠す)
//----------------------------------------------------------
public class AlphaMaskRectObj : BaseObj
{
	const float FAR = 2048f;		// 画面の外まで
	protected TexObj[] m_maskObj = new TexObj[4];

	// 見せる矩形 (左・上・右・下)
	public void setRect(float l, float t, float r, float b)
	{
		// Four bands surround the rectangle: top, bottom, left and right. Each is given as left,
		// top, right, bottom, with Y growing upward.
		float[,] rect = { { -FAR, FAR, FAR, t }, { -FAR, b, FAR, -FAR }, { -FAR, t, l, b }, { r, t, FAR, b } };
		for (int i = 0; i < 4; i++)
		{
			TexObj obj = new TexObj();
			obj.load(PATH_TEX.MASK);
			obj.setTransXYZ(rect[i, 0], rect[i, 1], 0f);
			// Width is right minus left, and height is top minus bottom.
			obj.setSize(rect[i, 2] - rect[i, 0], rect[i, 1] - rect[i, 3]);
			obj.setColor(1f, 1f, 1f, 0f);
			obj.setParentObj(this);
			m_maskObj[i] = obj;
		}
	}

	public override void exec()
	{
		calcMatrix();
		// setRect must run first, since the array holds nulls until then.
		foreach (TexObj obj in m_maskObj) { obj.exec(); }
	}

	public override void draw()
	{
		foreach (TexObj obj in m_maskObj) { obj.draw(); }
	}
}
