/*
 * Shows the guide text for UserAbilityManager's current mode inside a fixed frame. setup builds
 * the frame and the text object on the first call only, and later calls just swap the text.
 */
using UnityEngine;

//----------------------------------------------------------
//	ユーザーアビリティ画面の操作案内 (今のモードの説明)
//----------------------------------------------------------
public class UAbilityGuide : BaseObj
{
	// UserAbilityManager.MODE の順
	static readonly string[] GUIDE = {
		"アビリティを長押ししてボードにセットしましょう。",
		"セットしたいマスまでドラッグしてください。",
		"移動したいマスまでドラッグしてください。\nボードの外に出すと外れます。",
		"開放したいマスを選んでください。",
	};

	protected SS5AnimeObj m_baseObj;
	protected FontObj m_textObj;

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		m_baseObj.exec();
		m_textObj.exec();
	}

	public override void draw()
	{
		m_baseObj.draw();
		m_textObj.draw();
	}

	// モードを変えたら呼ぶ
	public void setup()
	{
		if (m_baseObj == null)
		{
			m_baseObj = new SS5AnimeObj();
			m_baseObj.load(PATH_ANIM.MENU_USERABILITY);
			m_baseObj.changeSeq(8);
			m_baseObj.setParentObj(this);

			m_textObj = new FontObj();
			m_textObj.setSize(20);
			m_textObj.setPlacement(FontObj.PLACE.CENTER);
			m_textObj.setParentObj(this);
		}
		// The mode's integer value indexes GUIDE directly, so a mode past its four entries throws.
		m_textObj.text(GUIDE[(int)UserAbilityManager.m_mode]);
	}
}
