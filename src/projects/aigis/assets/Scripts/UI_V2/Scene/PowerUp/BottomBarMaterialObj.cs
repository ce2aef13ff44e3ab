/*
 * Builds and runs the power-up screen's bottom bar. setup creates one background animation, two
 * buttons, four label plates and four text labels, all parented to this object, and fills the
 * labels with the gold cost, the experience gained, the leftover experience and a current-to-next
 * level readout. Each frame, exec reads the total material count from ListSceneManager and
 * recomputes those figures only when the count differs from the cached one; it then advances every
 * child. draw renders the same children in the same order. setup has to run before exec, because
 * exec writes to the label objects without null checks.
 */
using UnityEngine;
/// <summary>
/// 育成下UI
/// </summary>
public class BottomBarMaterialObj : BaseObj
{
	/// <summary>
	/// Last material count seen by exec. It starts at 0, so a total of 0 on the first frame causes
	/// no refresh and the values written by setup stay on screen.
	/// </summary>
	protected int m_materialCount = 0;
	/// <summary>
	/// Gold cost and experience gained, both taken from ListSceneManager each time the material
	/// count changes.
	/// </summary>
	protected int m_needMoney = 0;
	protected int m_expGain = 0;
	/// <summary>
	/// Level before the power-up and the level it would reach after adding m_expGain. The first
	/// comes from the target's own level and the second from the LvExpCalc result.
	/// </summary>
	protected int m_lvNow = 0;
	protected int m_lvNext = 0;
	/// <summary>
	/// Copied from LvExpCalc.m_expRemainOver and shown in the label that setup tints red.
	/// </summary>
	protected int m_exRem = 0;

	protected SS5AnimeObj m_animeBaseObj;
	protected MenuButtonObj m_decideObj;
	protected MenuButtonObj m_resetObj;

	protected SS5AnimeObj m_needMoneyObj;
	protected SS5AnimeObj m_expGainObj;
	protected SS5AnimeObj m_expRemainObj;
	protected SS5AnimeObj m_lvObj;

	protected FontObj m_needGoldFontObj;
	protected FontObj m_expGainFontObj;
	protected FontObj m_expRemainFontObj;
	protected FontObj m_lvFontObj;



	public BottomBarMaterialObj() : base()
	{

	}
	// 初期化
	public override void init()
	{

	}

	// 実行
	public override void exec()
	{
		// This per-frame read, compared with the cached count below, is the only trigger for
		// recalculating the cost and level preview.
		int materialCount = ListSceneManager.getPowerUpMaterialTotalCount();

		//materialの数が変わったらフォントをセットし直す
		if (m_materialCount != materialCount)
		{
			m_materialCount = materialCount;
			m_needMoney = ListSceneManager.getCalcPowerUpNeedMoney();
			m_expGain = ListSceneManager.getCalcPowerUpMaterialExp();

			// A non-null porter takes priority. Otherwise the rider is dereferenced with no null
			// check, so the target must hold one of the two.
			if (ListSceneManager.m_powerUpTarget.m_porter != null)//ポーターのとき
			{
				BoxDataPorter porter = ListSceneManager.m_powerUpTarget.m_porter;

				// Passes the target's id, current level and current experience together with the
				// gained amount. The returned level and overflow are what the labels show.
				LvExpCalc lvExp = DatabaseManager.getCalcLvP(porter.m_id, porter.m_lv, porter.m_exp, m_expGain);

				m_lvNow = porter.m_lv;
				m_lvNext = lvExp.m_lv;
				m_exRem = lvExp.m_expRemainOver;
			}
			else//ライダーのとき
			{
				BoxDataRider rider = ListSceneManager.m_powerUpTarget.m_rider;

				LvExpCalc lvexp2 = DatabaseManager.getCalcLvR(rider.m_id, rider.m_lv, rider.m_exp, m_expGain);

				m_lvNow = rider.m_lv;
				m_lvNext = lvexp2.m_lv;
				m_exRem = lvexp2.m_expRemainOver;
			}

			m_needGoldFontObj.text(m_needMoney.ToString() + "G");
			m_expGainFontObj.text(m_expGain.ToString());

			m_expRemainFontObj.text(m_exRem.ToString());

			// The level text is built in two parts: the white current level with an arrow, then
			// the next level appended with textAdd. For example, 10 → 12 shows 12 in cyan because
			// it exceeds 10, while 10 → 10 keeps it white.
			m_lvFontObj.text(m_lvNow.ToString() + " → ", new Color(1.0F, 1.0F, 1.0F, 1.0F));
			if (m_lvNext > m_lvNow)
			{
				m_lvFontObj.textAdd(m_lvNext.ToString(), new Color(0.0f, 0.9f, 1.0f, 1.0f));
			}
			else
			{
				m_lvFontObj.textAdd(m_lvNext.ToString(), new Color(1.0F, 1.0F, 1.0F, 1.0F));
			}

		}

		// This object's matrix is recalculated ahead of every child's exec. The children are
		// parented to this object in setup.
		calcMatrix();

		// Every child is null-checked here and in draw, though setup creates all of them.
		if (m_animeBaseObj != null)
		{
			m_animeBaseObj.exec();
		}

		if (m_decideObj != null)
		{
			m_decideObj.exec();
		}

		if (m_resetObj != null)
		{
			m_resetObj.exec();
		}

		if (m_needMoneyObj != null)
		{
			m_needMoneyObj.exec();
		}

		if (m_expGainObj != null)
		{
			m_expGainObj.exec();
		}

		if (m_expRemainObj != null)
		{
			m_expRemainObj.exec();
		}

		if (m_lvObj != null)
		{
			m_lvObj.exec();
		}

		if (m_needGoldFontObj != null)
		{
			m_needGoldFontObj.exec();
		}

		if (m_expGainFontObj != null)
		{
			m_expGainFontObj.exec();
		}

		if (m_expRemainFontObj != null)
		{
			m_expRemainFontObj.exec();
		}

		if (m_lvFontObj != null)
		{
			m_lvFontObj.exec();
		}
	}

	// 描画
	public override void draw()
	{
		// Draws in the same order that exec runs them: the base animation, the two buttons, the
		// four label plates, then the four texts.
		if (m_animeBaseObj != null)
		{
			m_animeBaseObj.draw();
		}

		if (m_decideObj != null)
		{
			m_decideObj.draw();
		}

		if (m_resetObj != null)
		{
			m_resetObj.draw();
		}

		if (m_needMoneyObj != null)
		{
			m_needMoneyObj.draw();
		}

		if (m_expGainObj != null)
		{
			m_expGainObj.draw();
		}

		if (m_expRemainObj != null)
		{
			m_expRemainObj.draw();
		}

		if (m_lvObj != null)
		{
			m_lvObj.draw();
		}

		if (m_needGoldFontObj != null)
		{
			m_needGoldFontObj.draw();
		}

		if (m_expGainFontObj != null)
		{
			m_expGainFontObj.draw();
		}

		if (m_expRemainFontObj != null)
		{
			m_expRemainFontObj.draw();
		}

		if (m_lvFontObj != null)
		{
			m_lvFontObj.draw();
		}
	}

	// リソース解放
	public override void exit()
	{
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup()
	{
		// Anchors the bar 40 units up from the bottom edge. Every child offset below is relative
		// to this object through setParentObj.
		setTransBottomXYZ(0, 40, 0);

		m_animeBaseObj = new SS5AnimeObj();
		m_animeBaseObj.load("Graphics/UI/anim/common.bytes");
		m_animeBaseObj.changeSeq(5, false);
		m_animeBaseObj.setParentObj(this);

		// Decide button, 192×80, placed to the right and registered under the key 決定.
		m_decideObj = new MenuButtonObj();
		m_decideObj.load("Graphics/UI/anim/listsystem.bytes");
		m_decideObj.changeSeq(4);
		m_decideObj.setTransXYZ(400, 2, 0.0F);
		m_decideObj.setParentObj(this);
		m_decideObj.setSize(192, 80);
		m_decideObj.regist("決定");

		// Reset button, 104×64, placed on the far left and registered under the key リセット.
		m_resetObj = new MenuButtonObj();
		m_resetObj.load("Graphics/UI/anim/listsystem.bytes");
		m_resetObj.setTransXYZ(-432, 6, 0.0F);
		m_resetObj.changeSeq(6);//リセットボタン
		m_resetObj.setSize(104, 64);
		m_resetObj.regist("リセット");
		m_resetObj.setParentObj(this);


		// All four label plates come from sequence 18 of listsystem.bytes. They differ only in the
		// second index (3, 2, 0 and 1) and in their offsets.
		m_needMoneyObj = new SS5AnimeObj();
		m_needMoneyObj.load("Graphics/UI/anim/listsystem.bytes");
		m_needMoneyObj.setTransXYZ(-232, 24, 0.0F);
		m_needMoneyObj.changeSeq2(18, 3, false);
		m_needMoneyObj.setParentObj(this);

		m_expGainObj = new SS5AnimeObj();
		m_expGainObj.load("Graphics/UI/anim/listsystem.bytes");
		m_expGainObj.setTransXYZ(-232, -18, 0.0F);
		m_expGainObj.changeSeq2(18, 2, false);
		m_expGainObj.setParentObj(this);

		m_expRemainObj = new SS5AnimeObj();
		m_expRemainObj.load("Graphics/UI/anim/listsystem.bytes");
		m_expRemainObj.setTransXYZ(62, -18, 0.0F);
		m_expRemainObj.changeSeq2(18, 0, false);
		m_expRemainObj.setParentObj(this);

		m_lvObj = new SS5AnimeObj();
		m_lvObj.load("Graphics/UI/anim/listsystem.bytes");
		m_lvObj.setTransXYZ(48, 24, 0.0F);
		m_lvObj.changeSeq2(18, 1, false);
		m_lvObj.setParentObj(this);

		//フォント設定
		m_needGoldFontObj = new FontObj();
		// All texts are 24-point and left-aligned, and they start at placeholder values until the
		// calculation below overwrites them.
		m_needGoldFontObj.setSize(24);
		m_needGoldFontObj.setTransXYZ(-160, 27, 0.0F);
		m_needGoldFontObj.setColor(1.0F, 1.0F, 1.0F, 1.0f);
		m_needGoldFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_needGoldFontObj.setParentObj(this);
		
		m_needGoldFontObj.text("0");

		m_expGainFontObj = new FontObj();
		m_expGainFontObj.setSize(24);
		m_expGainFontObj.setTransXYZ(-160, -16, 0.0F);
		m_expGainFontObj.setColor(1.0F, 1.0F, 1.0F, 1.0f);
		m_expGainFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_expGainFontObj.setParentObj(this);
		m_expGainFontObj.text("0");

		m_expRemainFontObj = new FontObj();
		m_expRemainFontObj.setSize(24);
		m_expRemainFontObj.setTransXYZ(144, -16, 0.0F);
		// The leftover-experience text is the only one coloured red (1, 0, 0, 1).
		m_expRemainFontObj.setColor(1.0F, 0.0F, 0.0F, 1.0f);
		m_expRemainFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_expRemainFontObj.setParentObj(this);
		m_expRemainFontObj.text("0");

		m_lvFontObj = new FontObj();
		m_lvFontObj.setSize(24);
		m_lvFontObj.setTransXYZ(144, 26, 0.0F);
		m_lvFontObj.setColor(1.0F, 1.0F, 1.0F, 1.0f);
		m_lvFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_lvFontObj.setParentObj(this);
		m_lvFontObj.text("00 → 00");

		//-----------------------------------
		m_needMoney = ListSceneManager.getCalcPowerUpNeedMoney();
		// Repeats the calculation in exec so that correct values appear on the first frame.
		// m_materialCount is not updated here, so the first exec calculates again if the count is
		// non-zero.
		m_expGain = ListSceneManager.getCalcPowerUpMaterialExp();

		if (ListSceneManager.m_powerUpTarget.m_porter!=null)//ポーターのとき
		{
			BoxDataPorter porter=ListSceneManager.m_powerUpTarget.m_porter;

			LvExpCalc lvExp = DatabaseManager.getCalcLvP(porter.m_id, porter.m_lv, porter.m_exp, m_expGain);

			m_lvNow = porter.m_lv;
			m_lvNext = lvExp.m_lv;
			m_exRem = lvExp.m_expRemainOver;
		}
		else//ライダーのとき
		{
			BoxDataRider rider = ListSceneManager.m_powerUpTarget.m_rider;

			LvExpCalc lvexp2 = DatabaseManager.getCalcLvR(rider.m_id, rider.m_lv, rider.m_exp, m_expGain);

			m_lvNow = rider.m_lv;
			m_lvNext = lvexp2.m_lv;
			m_exRem = lvexp2.m_expRemainOver;
		}

		m_needGoldFontObj.text(m_needMoney.ToString() + "G");
		m_expGainFontObj.text(m_expGain.ToString());

		m_expRemainFontObj.text(m_exRem.ToString());

		m_lvFontObj.text(m_lvNow.ToString()+" → ", new Color(1.0F, 1.0F, 1.0F, 1.0F));
		if (m_lvNext > m_lvNow)
		{
			m_lvFontObj.textAdd(m_lvNext.ToString(), new Color(0.0f, 0.9f, 1.0f, 1.0f));
		}
		else
		{
			m_lvFontObj.textAdd(m_lvNext.ToString(), new Color(1.0F, 1.0F, 1.0F, 1.0F));
		}
	}
}
