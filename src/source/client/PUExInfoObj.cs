/*
 * Shows one badge that cycles through a list of part bonuses, each drawn as a frame of animation
 * group 4 with an optional number. setup must run first, because startup and every add method
 * write to the sprite and font that setup creates. Each add method appends to both lists together,
 * so m_categoryList and m_numList stay the same length and m_index points into both. While the
 * list is empty, exec does nothing, and drawPU and drawFont draw nothing.
 */
using UnityEngine;

public class PUExInfoObj : BaseObj
{
	protected int m_phase;
	protected int m_timer;
	protected int m_index;

	protected SS5AnimeObj m_baseObj;
	protected FontObj m_numFontObj;
	/// <summary>
	/// The category code is also the frame index in sequence group 4: 0 from addCharacteristic, 1
	/// speed plus, 2 ability, 3 skill level, 4 KP plus, 5 item slot.
	/// </summary>
	protected System.Collections.Generic.List<int> m_categoryList = new System.Collections.Generic.List<int>();	//カテゴリ
	protected System.Collections.Generic.List<int> m_numList = new System.Collections.Generic.List<int>();	//ステータス数値

	public PUExInfoObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		if (m_categoryList.Count == 0) {
			return;
		}

		// Phase 0 holds for 61 frames, phase 1 lowers alpha by 0.1 per frame, phase 2 switches
		// entry, and phase 3 raises alpha back to 1 and returns to phase 0.
		switch (m_phase) {
			case 0:
				m_timer++;
				if (m_timer > 60) {
					m_timer = 0;
					m_phase++;
				}
				break;
			case 1:
				m_color.a -= 0.1f;
				if (m_color.a <= 0.0f) {
					m_color.a = 0.0f;
					m_phase++;
				}
				break;
			case 2:
				// Wraps to the first entry after the last. With a single entry it stays at 0 but
				// still fades out and in.
				m_index = (m_index + 1) % m_categoryList.Count;
				m_baseObj.changeSeq2(4, m_categoryList[m_index], false);
				// A value of 0 marks a bonus added without a number, so the text is cleared
				// instead of showing "0".
				if (m_numList[m_index] == 0) {
					m_numFontObj.text(string.Empty);
				} else {
					m_numFontObj.text(m_numList[m_index].ToString());
				}
				m_phase++;
				break;
			case 3:
				m_color.a += 0.1f;
				if (m_color.a > 1.0f) {
					m_color.a = 1.0f;
					m_phase = 0;
				}
				break;
		}

		calcMatrix();
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		if (m_numFontObj != null) {
			m_numFontObj.exec();
		}
	}

	public override void draw()
	{
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		if (m_numFontObj != null) {
			m_numFontObj.draw();
		}
	}

	public override void exit()
	{
	}

	//パーツスーパーエボリューションステータス図画
	public void drawPU()
	{
		if (m_categoryList.Count == 0) {
			return;
		}

		if (m_baseObj != null) {
			m_baseObj.draw();
		}
	}

	//パーツスーパーエボリューションステータス文字
	public void drawFont()
	{
		if (m_categoryList.Count == 0) {
			return;
		}

		if (m_numFontObj != null) {
			m_numFontObj.draw();
		}
	}

	public void setup()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo2.bytes");
		m_baseObj.changeSeq2(4, 0, false);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj(this);

		m_numFontObj = new FontObj();
		m_numFontObj.setTransXYZ(24.0f, 1.0f, 0.0f);
		m_numFontObj.setSize(20);
		m_numFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_numFontObj.text(string.Empty);
		m_numFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_numFontObj.setParentObj(this);
	}

	public void startup()
	{
		if (m_categoryList.Count == 0) {
			return;
		}

		m_index = 0;
		m_baseObj.changeSeq2(4, m_categoryList[m_index], false);

		if (m_numList[m_index] == 0) {
			m_numFontObj.text(string.Empty);
		} else {
			m_numFontObj.text(m_numList[m_index].ToString());
		}
	}

	public void addCharacteristic(int num)
	{
		m_categoryList.Add(0);
		m_numList.Add(num);
		// Each add shows the entry just added; startup resets the display to the first entry.
		m_baseObj.changeSeq2(4, 0, false);
		m_numFontObj.text(num.ToString());
	}

	public void addAbility(int num)
	{
		m_categoryList.Add(2);
		m_numList.Add(num);
		m_baseObj.changeSeq2(4, 2, false);
		m_numFontObj.text(num.ToString());
	}

	public void addSkillLv(int num)
	{
		m_categoryList.Add(3);
		m_numList.Add(num);
		m_baseObj.changeSeq2(4, 3, false);
		m_numFontObj.text(num.ToString());
	}

	public void addKPPlus()
	{
		m_categoryList.Add(4);
		m_numList.Add(0);
		m_baseObj.changeSeq2(4, 4, false);
		m_numFontObj.text(string.Empty);
	}

	public void addSpeedPlus()
	{
		m_categoryList.Add(1);
		m_numList.Add(0);
		m_baseObj.changeSeq2(4, 1, false);
		m_numFontObj.text(string.Empty);
	}

	public void addItemSlot()
	{
		m_categoryList.Add(5);
		m_numList.Add(0);
		m_baseObj.changeSeq2(4, 5, false);
		m_numFontObj.text(string.Empty);
	}
}
