/*
 * Builds ranking-screen UI elements as small trees of sprite animations, number strips and text
 * objects. Every element's setup creates its children from the same animation file and hooks each
 * one to a parent with setParentObj. exec calls calcMatrix on the element first, then exec on each
 * child that is not null, and draw draws the same children in the same order. Fields start null
 * and null children are skipped, so nothing appears until setup has run. RankingRewardObj wraps a
 * RankingRewardSectionObj and adds a row of reward icons with count labels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rank badge for one reward tier, either a single rank or a range made of a top number and an
/// optional bottom number. The number and label children are parented to m_baseRankObj rather than
/// to this object, so they follow that badge's offset.
/// </summary>
public class RankingRewardSectionObj : BaseObj
{
	protected SS5AnimeObj		m_baseObj		= null;
	protected SS5AnimeObj		m_baseRankObj	= null;
	protected SS5AnimeObj		m_rankNumObj	= null;
	protected SS5AnimeObj		m_rankMojiObj	= null;
	protected NumObj			m_rankSimpleNumObj		= null;
	protected SS5AnimeObj		m_rankSimpleMojiObj		= null;
	protected NumObj			m_rankSimpleBottomNumObj		= null;
	protected SS5AnimeObj		m_rankSimpleBottomMojiObj		= null;
	protected SS5AnimeObj		m_rankSimplePartsObj	= null;
	protected List<FontObj>		m_fontObjList			= null;

	// 初期化
	public override void init()
	{
	}
	// 実行
	public override void exec()
	{
		// The element's own matrix is computed before any child runs, because the children reach
		// it through the parent links made in setup.
		calcMatrix();
		if (m_baseObj != null) m_baseObj.exec();
		if (m_baseRankObj != null) m_baseRankObj.exec();
		if (m_rankNumObj != null) m_rankNumObj.exec();
		if (m_rankMojiObj != null) m_rankMojiObj.exec();
		if (m_rankSimpleNumObj != null) m_rankSimpleNumObj.exec();
		if (m_rankSimpleMojiObj != null) m_rankSimpleMojiObj.exec();
		if (m_rankSimpleBottomNumObj != null) m_rankSimpleBottomNumObj.exec();
		if (m_rankSimpleBottomMojiObj != null) m_rankSimpleBottomMojiObj.exec();
		if (m_rankSimplePartsObj != null) m_rankSimplePartsObj.exec();
		if (m_fontObjList != null)
		{
			for (int i = 0; i < m_fontObjList.Count; ++i)
			{
				m_fontObjList[i].exec();
			}
		}
	}
	// 描画
	public override void draw()
	{
		if (m_baseObj != null) m_baseObj.draw();
		if (m_baseRankObj != null) m_baseRankObj.draw();
		if (m_rankNumObj != null) m_rankNumObj.draw();
		if (m_rankMojiObj != null) m_rankMojiObj.draw();
		if (m_rankSimpleNumObj != null) m_rankSimpleNumObj.draw();
		if (m_rankSimpleMojiObj != null) m_rankSimpleMojiObj.draw();
		if (m_rankSimpleBottomNumObj != null) m_rankSimpleBottomNumObj.draw();
		if (m_rankSimpleBottomMojiObj != null) m_rankSimpleBottomMojiObj.draw();
		if (m_rankSimplePartsObj != null) m_rankSimplePartsObj.draw();
		if (m_fontObjList != null)
		{
			for (int i = 0; i < m_fontObjList.Count; ++i)
			{
				m_fontObjList[i].draw();
			}
		}
	}
	// 開放
	public override void exit()
	{
	}
	// セットアップ
	public void setup(int rank1, int rank2 = -1)
	{
		// Ranks 1, 2 and 3 give id 0 to 2 and pick sequences 31 to 33, so each of the top three
		// gets its own backdrop. Rank 4 and every larger rank share sequence 34.
		int id = rank1 - 1;
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		if (id < 3)
		{
			m_baseObj.changeSeq(31 + id, false);
		}
		else
		{
			m_baseObj.changeSeq(34, false);
		}
		m_baseObj.setUVSqueezeFlag(true, 1.0f);
		m_baseObj.setParentObj(this);
		// A missing rank2 (-1) or a rank2 equal to rank1 gives a single-rank badge (sub-frame 0).
		// Any other pair gives the range layout (sub-frame 1).
		if (rank2 == -1 || rank1 == rank2)
		{
			m_baseRankObj = new SS5AnimeObj();
			m_baseRankObj.load("Graphics/UI/anim/ranking.bytes");
			m_baseRankObj.setTransXYZ(-158.0f - 224.0f, 0.0f, 0.0f);
			m_baseRankObj.changeSeq2(30, 0, false);
			m_baseRankObj.setParentObj(this);
			// Counts decimal digits by dividing by 10 until the quotient is 0: 123 becomes 12,
			// then 1, so length is 3. Zero, single digits and small negatives all give 1.
			int length = 1;
			int rank = rank1;
			while (true)
			{
				if ((rank / 10) == 0) break;
				rank = rank / 10;
				length += 1;
			}
			m_rankSimpleNumObj = new NumObj(length, 16.0f);
			m_rankSimpleNumObj.load("Graphics/UI/anim/ranking.bytes");
			// The start position grows 8 units per digit: for length 3 it is -18 + 24 = 6, and the
			// label at 109 sits 18 further right, at 24.
			m_rankSimpleNumObj.setNumTransXYZ((-32.0f + 14.0f) + ((float)length * 8.0f), 0.0f, 0.0f);
			m_rankSimpleNumObj.setNumSeq(37);
			m_rankSimpleNumObj.setNum(rank1, true);
			m_rankSimpleNumObj.setPlacement(NumObj.PLACEMENT.RIGHT);
			m_rankSimpleNumObj.setParentObj(m_baseRankObj);
			m_rankSimpleMojiObj = new SS5AnimeObj();
			m_rankSimpleMojiObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankSimpleMojiObj.changeSeq2(37, 10, false);
			m_rankSimpleMojiObj.setTransXYZ(((-32.0f + 14.0f) + ((float)length * 8.0f)) + 18.0f, 0.0f, 0.0f);
			m_rankSimpleMojiObj.setParentObj(m_baseRankObj);
		}
		else
		{
			m_baseRankObj = new SS5AnimeObj();
			m_baseRankObj.load("Graphics/UI/anim/ranking.bytes");
			m_baseRankObj.setTransXYZ(-158.0f - 224.0f, 0.0f, 0.0f);
			m_baseRankObj.changeSeq2(30, 1, false);
			m_baseRankObj.setParentObj(this);
			int length = 1;
			int rank = rank1;
			while (true)
			{
				if ((rank / 10) == 0) break;
				rank = rank / 10;
				length += 1;
			}
			m_rankSimpleNumObj = new NumObj(length, 16.0f);
			m_rankSimpleNumObj.load("Graphics/UI/anim/ranking.bytes");
			// The top number of a range is fixed at (-46, 20) and placed from the left. Its label
			// moves 16 units per digit: with 2 digits, -88 + 32 + 2 + 42 = -12.
			m_rankSimpleNumObj.setNumTransXYZ(-88.0f + 42.0f, 20.0f, 0.0f);
			m_rankSimpleNumObj.setNumSeq(37);
			m_rankSimpleNumObj.setNum(rank1, true);
			m_rankSimpleNumObj.setPlacement(NumObj.PLACEMENT.LEFT);
			m_rankSimpleNumObj.setParentObj(m_baseRankObj);
			m_rankSimpleMojiObj = new SS5AnimeObj();
			m_rankSimpleMojiObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankSimpleMojiObj.changeSeq2(37, 10, false);
			m_rankSimpleMojiObj.setTransXYZ(-88.0f + 16.0f * length + 2.0f + 42.0f, 20.0f, 0.0f);
			m_rankSimpleMojiObj.setParentObj(m_baseRankObj);
			// A bottom number is made only for a positive rank2. A rank2 such as 0 still takes the
			// range branch, but it shows just the top number and the parts sprite.
			if (rank2 > 0)
			{
				int length2 = 1;
				int rank_b = rank2;
				while (true)
				{
					if ((rank_b / 10) == 0) break;
					rank_b = rank_b / 10;
					length2 += 1;
				}
				m_rankSimpleBottomNumObj = new NumObj(length2, 16.0f);
				m_rankSimpleBottomNumObj.load("Graphics/UI/anim/ranking.bytes");
				// The bottom number is drawn at (28, -20) and its label at (46, -20), so it sits
				// 40 units below the top number.
				m_rankSimpleBottomNumObj.setNumTransXYZ(14 * 2.0f, -20.0f, 0.0f);
				m_rankSimpleBottomNumObj.setNumSeq(37);
				m_rankSimpleBottomNumObj.setNum(rank2, true);
				m_rankSimpleBottomNumObj.setPlacement(NumObj.PLACEMENT.RIGHT);
				m_rankSimpleBottomNumObj.setParentObj(m_baseRankObj);
				m_rankSimpleBottomMojiObj = new SS5AnimeObj();
				m_rankSimpleBottomMojiObj.load("Graphics/UI/anim/ranking.bytes");
				m_rankSimpleBottomMojiObj.changeSeq2(37, 10, false);
				m_rankSimpleBottomMojiObj.setTransXYZ(14 * 2.0f + 18.0f, -20.0f, 0.0f);
				m_rankSimpleBottomMojiObj.setParentObj(m_baseRankObj);
			}
			// The parts sprite (sequence 37, frame 11) is created for every range, whether or not
			// a bottom number exists.
			m_rankSimplePartsObj = new SS5AnimeObj();
			m_rankSimplePartsObj.load("Graphics/UI/anim/ranking.bytes");
			m_rankSimplePartsObj.changeSeq2(37, 11, false);
			m_rankSimplePartsObj.setTransXYZ(0.0f, 0.0f, 0.0f);
			m_rankSimplePartsObj.setParentObj(m_baseRankObj);
		}
	}
}
/// <summary>
/// Reward row made of a rank badge plus one icon, one count backdrop and one count text per reward
/// item.
/// </summary>
public class RankingRewardObj : BaseObj
{
	protected RankingRewardSectionObj	m_sectionObj	= null;
	protected List<SS5AnimeObj>			m_numBaseObjList	= null;
	protected List<IconSingleObj>		m_iconObjList		= null;
	protected List<FontObj>				m_numFontObjList	= null;

	// 初期化
	public override void init()
	{
	}
	// 実行
	public override void exec()
	{
		calcMatrix();
		if (m_sectionObj != null) m_sectionObj.exec();
		if (m_numBaseObjList != null)
		{
			for (int i = 0; i < m_numBaseObjList.Count; ++i)
			{
				m_numBaseObjList[i].exec();
			}
		}
		if (m_iconObjList != null)
		{
			for (int i = 0; i < m_iconObjList.Count; ++i)
			{
				m_iconObjList[i].exec();
			}
		}
		if (m_numFontObjList != null)
		{
			for (int i = 0; i < m_numFontObjList.Count; ++i)
			{
				m_numFontObjList[i].exec();
			}
		}
	}
	// 描画
	public override void draw()
	{
		if (m_sectionObj != null) m_sectionObj.draw();
		if (m_numBaseObjList != null)
		{
			for (int i = 0; i < m_numBaseObjList.Count; ++i)
			{
				m_numBaseObjList[i].draw();
			}
		}
		if (m_iconObjList != null)
		{
			for (int i = 0; i < m_iconObjList.Count; ++i)
			{
				m_iconObjList[i].draw();
			}
		}
		if (m_numFontObjList != null)
		{
			for (int i = 0; i < m_numFontObjList.Count; ++i)
			{
				m_numFontObjList[i].draw();
			}
		}
	}
	// 開放
	public override void exit()
	{
	}

	/// <summary>
	/// drawRanking, drawIcon and drawFont split draw into three separate passes, so a caller can
	/// interleave other drawing between the badge, the icons and the texts.
	/// </summary>
	public void drawRanking()
	{
		if (m_sectionObj != null) m_sectionObj.draw();
		if (m_numBaseObjList != null)
		{
			for (int i = 0; i < m_numBaseObjList.Count; ++i)
			{
				m_numBaseObjList[i].draw();
			}
		}
	}

	public void drawIcon()
	{
		if (m_iconObjList != null)
		{
			for (int i = 0; i < m_iconObjList.Count; ++i)
			{
				// Uses the icon's drawIcon rather than the draw that draw() calls.
				m_iconObjList[i].drawIcon();
			}
		}
	}

	public void drawFont()
	{
		if (m_numFontObjList != null)
		{
			for (int i = 0; i < m_numFontObjList.Count; ++i)
			{
				m_numFontObjList[i].draw();
			}
		}
	}

	// セットアップ
	public void setupDaily(RankingRewardData reward)
	{
		// The lists and the section object are replaced on each call, so calling setupDaily again
		// rebuilds the row from scratch.
		m_iconObjList = new List<IconSingleObj>();
		m_numBaseObjList = new List<SS5AnimeObj>();
		m_numFontObjList = new List<FontObj>();
		m_sectionObj = new RankingRewardSectionObj();
		m_sectionObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_sectionObj.setup(reward.m_rank, reward.m_rank_b);
		m_sectionObj.setParentObj(this);
		IconSingleObj icon = null;
		SS5AnimeObj numBase = null;
		FontObj font = null;
		// reward.m_num is read with the same index as m_id, so it needs at least as many entries.
		// Items are spaced 128 units apart from x = -264: item 0 is at -264 and item 2 is at -8.
		for (int i = 0; i < reward.m_id.Count; ++i)
		{
			icon = new IconSingleObj();
			icon.setTransXYZ((-22.0f * 12.0f) + ((float)i * 128.0f), 14.0f, 0.0f);
			icon.setupSimple(reward.m_id[i]);
			icon.setParentObj(this);
			m_iconObjList.Add(icon);
			numBase = new SS5AnimeObj();
			numBase.load("Graphics/UI/anim/ranking.bytes");
			numBase.setTransXYZ((-22.0f * 12.0f) + ((float)i * 128.0f), -57.0f, 0.0f);
			numBase.changeSeq(18, false);
			numBase.setParentObj(this);
			m_numBaseObjList.Add(numBase);
			font = new FontObj();
			font.setTransXYZ((-22.0f * 12.0f) + ((float)i * 128.0f), -56.0f, 0.0f);
			font.setSize(18);
			font.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			// The count is shown with an "x" prefix, e.g. 5 becomes "x5".
			font.text("x" + reward.m_num[i].ToString());
			font.setPlacement(FontObj.PLACE.CENTER);
			font.setParentObj(this);
			m_numFontObjList.Add(font);
		}
	}

	/// <summary>
	/// Returns the ID of the first icon in list order that reports a long touch, or -1 when none
	/// does. setupDaily must run first, since only it creates the list.
	/// </summary>
	public int getTouchIconID()
	{
		for (int i = 0; i < m_iconObjList.Count; ++i)
		{
			if (m_iconObjList[i].checkLongTouch())
			{
				return m_iconObjList[i].getID();
			}
		}
		return -1;
	}
}
/// <summary>
/// Footnote panel with a backdrop and a two-line text. It hides itself when scrolled out of view.
/// </summary>
public class RankingExObj : BaseObj
{
	protected bool			m_drawFlag		= false;
	protected SS5AnimeObj	m_baseObj		= null;
	protected FontObj		m_fontObj		= null;

	// 初期化
	public override void init()
	{
	}
	// 実行
	public override void exec()
	{
		calcMatrix();
		m_drawFlag = true;
		// m13 is the vertical translation of the computed matrix. The panel is drawn only while
		// that value stays within 88 units below DisplayPos.BOTTOM and 88 units above
		// DisplayPos.TOP. The children still run exec when the panel is hidden.
		if (m_mat.m13 < DisplayPos.BOTTOM - 2.0f * 44.0f)
		{
			m_drawFlag = false;
		}
		if (m_mat.m13 > DisplayPos.TOP + 2.0f * 44.0f)
		{
			m_drawFlag = false;
		}
		if (m_baseObj != null) m_baseObj.exec();
		if (m_fontObj != null) m_fontObj.exec();
	}
	// 描画
	public override void draw()
	{
		if (!m_drawFlag) return;
		if (m_baseObj != null) m_baseObj.draw();
		if (m_fontObj != null) m_fontObj.draw();
	}
	// 開放
	public override void exit()
	{
	}

	// セットアップ
	public void setup(int type = 0)
	{
		// 計算期間外の場合、通常
		if (!DatabaseManager.checkPeriodRankingAggregating() || RankingSceneManager.m_category == RankingSceneManager.CATEGORY.DAILY)
		{
			// Sub-frame 0 with the tie-break note is used outside the aggregation period, or in
			// the daily category. Otherwise the else branch uses sub-frame 1 with a
			// provisional-rank notice.
			m_baseObj = new SS5AnimeObj();
			m_baseObj.load("Graphics/UI/anim/ranking.bytes");
			m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
			m_baseObj.changeSeq2(36, 0, false);
			m_baseObj.setParentObj(this);
			string strMain = string.Empty;
			// type 0 gives the note for equal times and type 1 the note for equal first-place
			// counts. Any other type leaves the text empty.
			if (type == 0)
			{
				strMain = "同タイムの場合、先にそのタイムを出したユーザーが上位となります。\nランキングの反映には時間が掛かる場合があります。予めご了承ください。";
			}
			else if (type == 1)
			{
				strMain = "1位の獲得回数が同数の場合、先にその回数を記録したユーザーが上位となります。\nランキングの反映には時間が掛かる場合があります。予めご了承ください。";
			}
			m_fontObj = new FontObj();
			m_fontObj.setTransXYZ(-416.0f, -7.0f, 0.0f);
			m_fontObj.setSize(20);
			m_fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_fontObj.text(strMain);
			m_fontObj.setPlacement(FontObj.PLACE.LEFT);
			m_fontObj.setParentObj(this);

		}
		// 計算期間の場合、順位が違うかもしれない前置きを出す
		else
		{
			m_baseObj = new SS5AnimeObj();
			m_baseObj.load("Graphics/UI/anim/ranking.bytes");
			m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
			m_baseObj.changeSeq2(36, 1, false);
			m_baseObj.setParentObj(this);
			string strMain = string.Empty;
			strMain = "表示されている「現在の順位」はランキング期間終了前の暫定の順位となります。\nランキング集計完了後の順位とは異なる場合がございます。";
			m_fontObj = new FontObj();
			m_fontObj.setTransXYZ(-416.0f, -7.0f, 0.0f);
			m_fontObj.setSize(20);
			m_fontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_fontObj.text(strMain);
			m_fontObj.setPlacement(FontObj.PLACE.LEFT);
			m_fontObj.setParentObj(this);
		}
	}
}
/// <summary>
/// Backdrop with two text fields whose alpha pulses down and up.
/// </summary>
public class RankingRewardLimitObj : BaseObj
{
	// 0:消去傾向 1:出現傾向
	protected int			m_phaseAlphaFade		= 0;
	protected SS5AnimeObj	m_baseObj		= null;
	protected FontObj		m_fontTimeObj	= null;
	protected FontObj		m_fontMinObj	= null;

	// 初期化
	public override void init()
	{
	}
	// 実行
	public override void exec()
	{
		// Alpha moves 0.01 per exec and is clamped at each end before the phase flips. Starting
		// from 1.0, it takes about 100 calls to reach 0 and about 100 more to return, repeating
		// indefinitely. A phase other than 0 or 1 leaves alpha unchanged.
		switch (m_phaseAlphaFade)
		{
		// 消滅傾向
		case 0:
			m_color.a -= 0.01f;
			if (m_color.a <= 0.0f)
			{
				m_color.a = 0.0f;
				m_phaseAlphaFade += 1;
			}
			break;
		// 出現傾向
		case 1:
			m_color.a += 0.01f;
			if (m_color.a >= 1.0f)
			{
				m_color.a = 1.0f;
				m_phaseAlphaFade = 0;
			}
			break;
		}
		calcMatrix();
		if (m_baseObj != null) m_baseObj.exec();
		if (m_fontTimeObj != null) m_fontTimeObj.exec();
		if (m_fontMinObj != null) m_fontMinObj.exec();
	}
	// 描画
	public override void draw()
	{
		if (m_baseObj != null) m_baseObj.draw();
		if (m_fontTimeObj != null) m_fontTimeObj.draw();
		if (m_fontMinObj != null) m_fontMinObj.draw();
	}
	// 開放
	public override void exit()
	{
	}

	// セットアップ
	public void setup(int type = 0)
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/ranking.bytes");
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.changeSeq2(16, 0, false);
		m_baseObj.setParentObj(this);
		m_fontTimeObj = new FontObj();
		// The two texts sit at x = 24 and x = 88, both centred, at size 24.
		m_fontTimeObj.setTransXYZ(2.0f * 12.0f, 0.0f, 0.0f);
		m_fontTimeObj.setPlacement(FontObj.PLACE.CENTER);
		m_fontTimeObj.setParentObj(this);
		m_fontTimeObj.setSize(24);
		m_fontTimeObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// setup always writes the fixed strings "23" and "59", whatever type is passed.
		m_fontTimeObj.text("23");
		m_fontMinObj = new FontObj();
		m_fontMinObj.setTransXYZ(88.0f, 0.0f, 0.0f);
		m_fontMinObj.setPlacement(FontObj.PLACE.CENTER);
		m_fontMinObj.setParentObj(this);
		m_fontMinObj.setSize(24);
		m_fontMinObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_fontMinObj.text("59");
	}
}
