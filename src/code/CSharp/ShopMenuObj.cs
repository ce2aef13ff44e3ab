//----------------------------------------------------------
//	ショップメニュー (各ショップへのボタン、押下は ShopMenuScene が見る)
//----------------------------------------------------------
public class ShopMenuObj : BaseObj
{
	/// <summary>
	/// The key order fixes each button's sequence number and grid slot.
	/// </summary>
	static readonly string[] BUTTON_KEY = { "SHスフィア購入", "SH各種拡張", "SHコスト回復", "SHクリスタルショップ", "SHアイテムショップ" };

	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[BUTTON_KEY.Length];

	public override void exec()
	{
		calcMatrix();
		// setup must have run first, or the array holds nulls.
		foreach (MenuButtonObj obj in m_buttonObj) { obj.exec(); }
	}

	public override void draw()
	{
		foreach (MenuButtonObj obj in m_buttonObj) { obj.draw(); }
	}

	// 2 列に並べる (shop2.bytes シーケンス 0、seq2 はボタン番号)
	public void setup()
	{
		for (int i = 0; i < m_buttonObj.Length; i++)
		{
			m_buttonObj[i] = new MenuButtonObj();
			m_buttonObj[i].load(PATH_ANIM.MENU_SHOP2);
			// (i % 2) * 2 - 1 gives -1 or 1, making two columns at x -256 and 256. Rows step down
			// 128 from 216 below the top edge, so button 4 sits at x -256, y top -472.
			m_buttonObj[i].setTransTopXYZ(256.0f * ((i % 2) * 2 - 1), -216.0f - (i / 2) * 128.0f, 0.0f);
			m_buttonObj[i].changeSeq2(0, i);
			m_buttonObj[i].setSize(448.0f, 96.0f);
			m_buttonObj[i].regist(BUTTON_KEY[i]);
			// Positions are relative to this object; exec calls calcMatrix before the buttons, so
			// they use this frame's parent matrix.
			m_buttonObj[i].setParentObj(this);
		}
	}
}
