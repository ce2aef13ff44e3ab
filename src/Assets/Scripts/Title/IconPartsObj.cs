/*
 * An overlay sprite loaded from the common menu animation. When given a shared IconRefColor, it
 * multiplies that alpha into its own colour at draw time.
 */
using UnityEngine;

//----------------------------------------------------------
//	アイコンに重ねる部品 (NEW・選択・使用中・ロック)
//	common.bytes のシーケンス 2 (NEW:2 選択:3 使用中:4) と 3 (ロック)
//----------------------------------------------------------
public class IconPartsObj : SS5AnimeObj
{
	protected IconRefColor m_refColor = null;	// 共有色 (アルファを掛ける)

	public IconPartsObj()
	{
		load(PATH_ANIM.MENU_COMMON);
	}

	public override void draw()
	{
		Color col = m_calcColor;
		// Only alpha is shared; RGB stays this part's own.
		if (m_refColor != null) { col.a *= m_refColor.a; }
		m_ssaPlayer.draw(m_mat, col);
	}

	public void changeSeq(int seq, int seq2)
	{
		changeSeq2(seq, seq2);
	}

	public void setColorReference(IconRefColor col)
	{
		m_refColor = col;
	}
}
