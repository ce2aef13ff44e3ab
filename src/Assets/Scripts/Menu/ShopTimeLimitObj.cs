//----------------------------------------------------------
//	販売などの残り時間表示 (下地・「残り」・日/時間/分)
//----------------------------------------------------------
public class ShopTimeLimitObj : BaseObj
{
	protected long m_endTime;			// 終了時刻 (UNIX 秒)
	protected SS5AnimeObj m_baseObj;
	protected FontObj m_fontObj;
	protected FontObj m_numObj;
	protected string m_numStr;			// 表示中の残り

	public override void exec()
	{
		calcMatrix();
		long t = getTimeLimit();
		// Picks the largest whole unit: 90000 s gives 1日, 7200 s gives 2時間, and anything under an
		// hour shows minutes, so the last 59 seconds read 0分.
		string str = (t >= 86400) ? (t / 86400) + "日" : (t >= 3600) ? (t / 3600) + "時間" : (t / 60) + "分";
		// New text goes to the font only when the shown string differs from the last one.
		if (str != m_numStr) { m_numStr = str; m_numObj.text(str); }
		m_baseObj.exec();
		m_fontObj.exec();
		m_numObj.exec();
	}

	public override void draw()
	{
		// Base, then label, then number, so the text lands on top of the base.
		drawBase();
		drawFont();
		drawNum();
	}

	public void drawBase() { m_baseObj.draw(); }
	public void drawFont() { m_fontObj.draw(); }
	public void drawNum() { m_numObj.draw(); }

	/// <summary>
	/// The end time is in UNIX seconds; setup must run before exec or draw, which use all three
	/// child objects.
	/// </summary>
	public void setup(int endTime)
	{
		m_endTime = endTime;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load(PATH_ANIM.MENU_SHOP1);
		m_baseObj.changeSeq(10, false);
		m_baseObj.setParentObj(this);

		// The label sits at x -72 left-aligned and the number at 72 right-aligned, both 10 up, so
		// they read from the two ends of the base.
		m_fontObj = createFont(-72.0f, FontObj.PLACE.LEFT);
		m_fontObj.text("残り");
		m_numObj = createFont(72.0f, FontObj.PLACE.RIGHT);
	}

	FontObj createFont(float x, FontObj.PLACE place)
	{
		FontObj obj = new FontObj();
		obj.setTransXYZ(x, 10.0f, 0.0f);
		obj.setPlacement(place);
		obj.setSize(20);
		obj.setShadow(FontObj.SHADOW.EDGE);
		obj.setParentObj(this);
		return obj;
	}

	// 残り秒数 (過ぎたら 0)
	public int getTimeLimit()
	{
		// Clamped at 0 so a passed end time shows 0分 instead of a negative count; the long
		// difference is narrowed to int.
		return (int)System.Math.Max(0, m_endTime - UserInfo.getUnixUtcTimeNow());
	}
}
