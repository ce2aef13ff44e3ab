//----------------------------------------------------------
//	サイドメニューボタンの下地 (シーン側に置き、シーンのウィンドウの下に描かれる)
//	ボタン本体は MenuSideController.create が CommonScene 側に出す
//----------------------------------------------------------
public class MenuSideDummyObj : BaseObj
{
	/// <summary>
	/// Stays null until setup; exec and draw skip it, so the object does nothing before setup.
	/// </summary>
	protected SS5AnimeObj m_baseObj = null;

	public override void exec()
	{
		calcMatrix();
		if (m_baseObj != null) { m_baseObj.exec(); }
	}

	public override void draw()
	{
		if (m_baseObj != null) { m_baseObj.draw(); }
	}

	public void setup()
	{
		// Positioned through setTransTopXYZ at 512, -48 before the base is created and parented.
		setTransTopXYZ(512.0f, -48.0f, 0.0f);
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load(PATH_ANIM.MENU_SIDE);
		m_baseObj.changeSeq(0, false);
		m_baseObj.setParentObj(this);
	}
}
