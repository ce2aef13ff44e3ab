//--------------------------------------------------------
// テクスチャアトラス内の配置 (ピクセル、左上原点)
//--------------------------------------------------------
public class AtlasInfo
{
	/// <summary>
	/// Left edge in atlas pixels; images are top-aligned.
	/// </summary>
	public int m_x;
	public int m_y;
	public int m_width;
	public int m_height;
}
