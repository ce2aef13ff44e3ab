//----------------------------------------------------------
//	ショップの下のボタン (特定商取引法・資金決済法の表記)
//----------------------------------------------------------
public class BottomShopButtonObj : BaseObj
{
	/// <summary>
	/// Holds exactly two buttons; exec, draw and exit walk every slot, so setup must run first to
	/// fill both.
	/// </summary>
	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];

	public override void exec()
	{
		// The matrix is computed before the buttons run, since each button is parented to this
		// object.
		calcMatrix();
		foreach (MenuButtonObj obj in m_buttonObj) { obj.exec(); }
	}

	public override void draw()
	{
		foreach (MenuButtonObj obj in m_buttonObj) { obj.draw(); }
	}

	public override void exit()
	{
		foreach (MenuButtonObj obj in m_buttonObj) { obj.exit(); }
	}

	public void setup()
	{
		string[] key = { "SH特定商取引法", "SH資金決済法" };
		for (int i = 0; i < 2; i++)
		{
			MenuButtonObj obj = new MenuButtonObj();
			obj.load("Graphics/UI/anim/shop1.bytes");
			// The buttons sit 320 apart around the centre: x is -160 for index 0 and 160 for index
			// 1.
			obj.setTransXYZ(-160f + i * 320f, 0f, 0f);
			obj.changeSeq2(9, i);
			// Index 0 gets a 176 by 64 touch rectangle and index 1 gets 240 by 36.
			obj.setSize(i == 0 ? 176f : 240f, i == 0 ? 64f : 36f);
			obj.setTouchAreaRestrictTopBar();
			obj.regist(key[i]);
			obj.setParentObj(this);
			m_buttonObj[i] = obj;
		}
	}
}
