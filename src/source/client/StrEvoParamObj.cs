/*
 * Builds the status panel for one porter (m_type 0) or one rider (m_type 1). setupCommonP or
 * setupCommonR creates labels parented to a background animation. setupP or setupR fills them from
 * master data by id, and setup(BoxDataPorter) or setup(BoxDataRider) adds the owned unit's level,
 * KP, item slots, next-level experience and lock state. Each setup call builds new child objects,
 * so calling it again refreshes the panel. setup does not build the experience gauge, so
 * setupExpGauge or setExpGauge must run afterwards. updataExpAdd previews an experience gain by
 * rebuilding the panel from a modified copy and then restoring the stored unit.
 */
using UnityEngine;
using System;

public class StrEvoParamObj : BaseObj
{
	/// <summary>
	/// 0 for the porter layout and 1 for the rider layout. Set by setupCommonP and setupCommonR,
	/// and read by setupExpGauge.
	/// </summary>
	protected int m_type;
	/// <summary>
	/// Unit shown by the panel; updataExpAdd uses m_porter when it is non-null and m_rider
	/// otherwise.
	/// </summary>
	protected BoxDataPorter m_porter;
	protected BoxDataRider m_rider;
	protected SS5AnimeObj m_baseObj = null;
	protected SS5AnimeObj m_expNextObj = null;
	protected DetailLvGaugeObj m_expGaugeObj;
	protected DetailAbilityObj m_abilityObj = null;
	protected DetailCharaTypeObj m_charaTypeObj = null;
	protected SS5AnimeObj m_charaLockObj = null;
	protected TexObj m_charaFilterObj = null;
	/// <summary>
	/// Row of capacity or weight icons built by setupP or setupR: filled icons first, then empty
	/// ones.
	/// </summary>
	protected System.Collections.Generic.List<SS5AnimeObj> m_capacityObj;
	protected FontObj m_nameFontObj;
	protected FontObj m_lvFontObj;
	protected FontObj m_kpFontObj;
	protected FontObj m_speedFontObj;
	protected FontObj m_speedPlusFontObj;
	protected FontObj m_itemSlotFontObj;
	protected FontObj m_landFontObj;
	protected FontObj m_seaFontObj;
	protected FontObj m_skyFontObj;
	protected FontObj m_nextLvFontObj;
	protected FontObj m_nextLvNumFontObj;
	protected FontObj m_charaExFontObj;
	protected FontObj m_skillNameFontObj;
	protected FontObj m_skillLvCFontObj;
	protected FontObj m_skillLvPFontObj;
	protected FontObj m_skillDistFontObj;
	protected FontObj m_skillExFontObj;

	public StrEvoParamObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		calcMatrix();
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		if (m_expNextObj != null) {
			m_expNextObj.exec();
		}
		if (m_expGaugeObj != null) {
			m_expGaugeObj.exec();
		}
		if (m_abilityObj != null) {
			m_abilityObj.exec();
		}
		if (m_charaTypeObj != null) {
			m_charaTypeObj.exec();
		}
		if (m_capacityObj != null) {
			for (int i = 0; i < m_capacityObj.Count; i++) {
				m_capacityObj[i].exec();
			}
		}
		if (m_charaFilterObj != null) {
			m_charaFilterObj.exec();
		}
		if (m_charaLockObj != null) {
			m_charaLockObj.exec();
		}
		if (m_nameFontObj != null) {
			m_nameFontObj.exec();
		}
		if (m_lvFontObj != null) {
			m_lvFontObj.exec();
		}
		if (m_kpFontObj != null) {
			m_kpFontObj.exec();
		}
		if (m_speedFontObj != null) {
			m_speedFontObj.exec();
		}
		if (m_speedPlusFontObj != null) {
			m_speedPlusFontObj.exec();
		}
		if (m_itemSlotFontObj != null) {
			m_itemSlotFontObj.exec();
		}
		if (m_landFontObj != null) {
			m_landFontObj.exec();
		}
		if (m_seaFontObj != null) {
			m_seaFontObj.exec();
		}
		if (m_skyFontObj != null) {
			m_skyFontObj.exec();
		}
		if (m_nextLvFontObj != null) {
			m_nextLvFontObj.exec();
		}
		if (m_nextLvNumFontObj != null) {
			m_nextLvNumFontObj.exec();
		}
		if (m_charaExFontObj != null) {
			m_charaExFontObj.exec();
		}
		if (m_skillNameFontObj != null) {
			m_skillNameFontObj.exec();
		}
		if (m_skillLvCFontObj != null) {
			m_skillLvCFontObj.exec();
		}
		if (m_skillLvPFontObj != null) {
			m_skillLvPFontObj.exec();
		}
		if (m_skillDistFontObj != null) {
			m_skillDistFontObj.exec();
		}
		if (m_skillExFontObj != null) {
			m_skillExFontObj.exec();
		}
	}

	public override void draw()
	{
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
		if (m_expNextObj != null) {
			m_expNextObj.draw();
		}
		if (m_expGaugeObj != null) {
			m_expGaugeObj.draw();
		}
		// Only the icon layer of the ability object is drawn here.
		if (m_abilityObj != null) {
			m_abilityObj.drawIcon();
		}
		if (m_charaTypeObj != null) {
			m_charaTypeObj.draw();
		}
		if (m_capacityObj != null) {
			for (int i = 0; i < m_capacityObj.Count; i++) {
				m_capacityObj[i].draw();
			}
		}
		if (m_nameFontObj != null) {
			m_nameFontObj.draw();
		}
		if (m_lvFontObj != null) {
			m_lvFontObj.draw();
		}
		if (m_kpFontObj != null) {
			m_kpFontObj.draw();
		}
		if (m_speedFontObj != null) {
			m_speedFontObj.draw();
		}
		if (m_speedPlusFontObj != null) {
			m_speedPlusFontObj.draw();
		}
		if (m_itemSlotFontObj != null) {
			m_itemSlotFontObj.draw();
		}
		if (m_landFontObj != null) {
			m_landFontObj.draw();
		}
		if (m_seaFontObj != null) {
			m_seaFontObj.draw();
		}
		if (m_skyFontObj != null) {
			m_skyFontObj.draw();
		}
		if (m_nextLvFontObj != null) {
			m_nextLvFontObj.draw();
		}
		if (m_nextLvNumFontObj != null) {
			m_nextLvNumFontObj.draw();
		}
		if (m_charaExFontObj != null) {
			m_charaExFontObj.draw();
		}
		if (m_skillNameFontObj != null) {
			m_skillNameFontObj.draw();
		}
		if (m_skillLvCFontObj != null) {
			m_skillLvCFontObj.draw();
		}
		if (m_skillLvPFontObj != null) {
			m_skillLvPFontObj.draw();
		}
		if (m_skillDistFontObj != null) {
			m_skillDistFontObj.draw();
		}
		if (m_skillExFontObj != null) {
			m_skillExFontObj.draw();
		}
		// Drawn after every label, so the dimming rectangle and the lock icon sit over the panel
		// contents.
		if (m_charaFilterObj != null) {
			m_charaFilterObj.draw();
		}
		if (m_charaLockObj != null) {
			m_charaLockObj.draw();
		}
	}

	public override void exit()
	{
	}

	public void setupExpGauge()
	{
		// Cleared first so that a unit at max level ends up with no gauge. The unit comes from
		// m_porter or m_rider by m_type, so setup must already have stored it and built m_baseObj.
		m_expGaugeObj = null;
		if (m_type == 0) {
			if (m_porter.m_lv >= DatabaseManager.getMaxLvIdP(m_porter.m_id)) {
				return;
			}
		} else if (m_type == 1) {
			if (m_rider.m_lv >= DatabaseManager.getMaxLvIdR(m_rider.m_id)) {
				return;
			}
		}
		m_expGaugeObj = new DetailLvGaugeObj();
		m_expGaugeObj.setParentObj(m_baseObj);
		// The porter gauge sits at y 62 and the rider gauge at y 82, beside the next-level rows
		// that setup places at y 64 and 82. Any other m_type leaves no gauge.
		if (m_type == 0) {
			m_expGaugeObj.setTransXYZ(48.0f, 62.0f, 0.0f);
			m_expGaugeObj.setup(m_porter);
		} else if (m_type == 1) {
			m_expGaugeObj.setTransXYZ(48.0f, 82.0f, 0.0f);
			m_expGaugeObj.setup(m_rider);
		} else {
			m_expGaugeObj = null;
		}
	}

	/// <summary>
	/// Same as setupExpGauge for the porter layout, but it takes the unit directly, so updataExpAdd
	/// can build the gauge from its modified copy.
	/// </summary>
	public void setExpGauge(BoxDataPorter porter)
	{
		m_expGaugeObj = null;
		if (porter.m_lv >= DatabaseManager.getMaxLvIdP(porter.m_id)) {
			return;
		}
		m_expGaugeObj = new DetailLvGaugeObj();
		m_expGaugeObj.setParentObj(m_baseObj);
		m_expGaugeObj.setTransXYZ(48.0f, 62.0f, 0.0f);
		m_expGaugeObj.setup(porter);
	}

	/// <summary>
	/// Rider counterpart, using the rider level cap and the y 82 row.
	/// </summary>
	public void setExpGauge(BoxDataRider rider)
	{
		m_expGaugeObj = null;
		if (rider.m_lv >= DatabaseManager.getMaxLvIdR(rider.m_id)) {
			return;
		}
		m_expGaugeObj = new DetailLvGaugeObj();
		m_expGaugeObj.setParentObj(m_baseObj);
		m_expGaugeObj.setTransXYZ(48.0f, 82.0f, 0.0f);
		m_expGaugeObj.setup(rider);
	}

	public void setupCommonP()
	{
		// Every label below is parented to m_baseObj (sequence 0 for porters), so each position is
		// an offset from the background.
		m_type = 0;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo.bytes");
		m_baseObj.changeSeq(0, false);
		m_baseObj.setParentObj(this);

		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0.0f, 214.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.setStrWidthLimit(416.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_baseObj);

		m_lvFontObj = new FontObj();
		m_lvFontObj.setTransXYZ(-144.0f, 60.0f, 0.0f);
		m_lvFontObj.setSize(24);
		m_lvFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_lvFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_lvFontObj.setParentObj(m_baseObj);

		m_kpFontObj = new FontObj();
		m_kpFontObj.setTransXYZ(-144.0f, -14.0f, 0.0f);
		m_kpFontObj.setSize(24);
		m_kpFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_kpFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_kpFontObj.setParentObj(m_baseObj);

		m_speedFontObj = new FontObj();
		m_speedFontObj.setTransXYZ(-144.0f, 24.0f, 0.0f);
		m_speedFontObj.setSize(24);
		m_speedFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_speedFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_speedFontObj.setParentObj(m_baseObj);

		m_speedPlusFontObj = new FontObj();
		m_speedPlusFontObj.setTransXYZ(-16.0f, 24.0f, 0.0f);
		m_speedPlusFontObj.setSize(24);
		m_speedPlusFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_speedPlusFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_speedPlusFontObj.setParentObj(m_baseObj);

		m_itemSlotFontObj = new FontObj();
		m_itemSlotFontObj.setTransXYZ(200.0f, -50.0f, 0.0f);
		m_itemSlotFontObj.setSize(24);
		m_itemSlotFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_itemSlotFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_itemSlotFontObj.setParentObj(m_baseObj);

		// Land, sea and sky marks are centred on one row at x -102, -40 and 22.
		m_landFontObj = new FontObj();
		m_landFontObj.setTransXYZ(-102.0f, -82.0f, 0.0f);
		m_landFontObj.setParentObj(m_baseObj);
		m_landFontObj.setSize(20);
		m_landFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_landFontObj.setPlacement(FontObj.PLACE.CENTER);

		m_seaFontObj = new FontObj();
		m_seaFontObj.setTransXYZ(-40.0f, -82.0f, 0.0f);
		m_seaFontObj.setParentObj(m_baseObj);
		m_seaFontObj.setSize(20);
		m_seaFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_seaFontObj.setPlacement(FontObj.PLACE.CENTER);

		m_skyFontObj = new FontObj();
		m_skyFontObj.setTransXYZ(22.0f, -82.0f, 0.0f);
		m_skyFontObj.setParentObj(m_baseObj);
		m_skyFontObj.setSize(20);
		m_skyFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skyFontObj.setPlacement(FontObj.PLACE.CENTER);

		m_charaExFontObj = new FontObj();
		m_charaExFontObj.setTransXYZ(-224.0f, -160.0f, 0.0f);
		m_charaExFontObj.setParentObj(m_baseObj);
		m_charaExFontObj.setSize(20);
		m_charaExFontObj.setSpaceOffsetY(6.0f);
		m_charaExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_charaExFontObj.setPlacement(FontObj.PLACE.LEFT);

		m_charaTypeObj = new DetailCharaTypeObj();
		m_charaTypeObj.setTransXYZ(-144.0f, -50.0f, 0.0f);
		m_charaTypeObj.setParentObj(m_baseObj);
	}

	public void setupCommonR()
	{
		m_type = 1;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/str_evo.bytes");
		// The rider layout uses sequence 1. It has no speed, land, sea or sky labels and adds
		// skill name, skill level, distance and description labels instead.
		m_baseObj.changeSeq(1, false);
		m_baseObj.setParentObj(this);

		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0.0f, 232.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.setStrWidthLimit(416.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_baseObj);

		m_lvFontObj = new FontObj();
		m_lvFontObj.setTransXYZ(-144.0f, 84.0f, 0.0f);
		m_lvFontObj.setSize(24);
		m_lvFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_lvFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_lvFontObj.setParentObj(m_baseObj);

		m_kpFontObj = new FontObj();
		m_kpFontObj.setTransXYZ(-144.0f, 54.0f, 0.0f);
		m_kpFontObj.setSize(24);
		m_kpFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_kpFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_kpFontObj.setParentObj(m_baseObj);

		m_itemSlotFontObj = new FontObj();
		m_itemSlotFontObj.setTransXYZ(200.0f, 20.0f, 0.0f);
		m_itemSlotFontObj.setSize(24);
		m_itemSlotFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_itemSlotFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_itemSlotFontObj.setParentObj(m_baseObj);

		m_skillNameFontObj = new FontObj();
		m_skillNameFontObj.setTransXYZ(-144.0f, -12.0f, 0.0f);
		m_skillNameFontObj.setParentObj(m_baseObj);
		m_skillNameFontObj.setSize(22);
		m_skillNameFontObj.setColor(0.2f, 0.7f, 1.0f, 1.0f);
		m_skillNameFontObj.setPlacement(FontObj.PLACE.LEFT);

		m_skillLvPFontObj = new FontObj();
		m_skillLvPFontObj.setTransXYZ(-156.0f, -48.0f, 0.0f);
		m_skillLvPFontObj.setParentObj(m_baseObj);
		m_skillLvPFontObj.setSize(20);
		m_skillLvPFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skillLvPFontObj.text("99");
		m_skillLvPFontObj.setPlacement(FontObj.PLACE.LEFT);

		m_skillDistFontObj = new FontObj();
		m_skillDistFontObj.setTransXYZ(44.0f, -48.0f, 0.0f);
		m_skillDistFontObj.setParentObj(m_baseObj);
		m_skillDistFontObj.setSize(20);
		m_skillDistFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skillDistFontObj.text("100m");
		m_skillDistFontObj.setPlacement(FontObj.PLACE.LEFT);

		m_skillExFontObj = new FontObj();
		m_skillExFontObj.setTransXYZ(-232.0f, -82.0f, 0.0f);
		m_skillExFontObj.setParentObj(m_baseObj);
		m_skillExFontObj.setSize(20);
		m_skillExFontObj.setSpaceOffsetY(6.0f);
		m_skillExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skillExFontObj.text("あいうえおかきくけこさしすせそたちつてとあああ\nなにぬねのはひふへほまみむめもやゆよ");
		m_skillExFontObj.setPlacement(FontObj.PLACE.LEFT);

		m_charaTypeObj = new DetailCharaTypeObj();
		m_charaTypeObj.setTransXYZ(-144.0f, 18.0f, 0.0f);
		m_charaTypeObj.setParentObj(m_baseObj);
	}

	public void setupP(int id)
	{
		// Both records are read before setupCommonP replaces the previous layout objects.
		PorterData pData = DatabaseManager.getPorter(id);
		SkillData sData = DatabaseManager.getSkillData(pData.m_characteristic);

		setupCommonP();
		m_nameFontObj.text(pData.m_name);
		// Each terrain value is cast to int and indexes these four marks. A value outside 0..3
		// throws IndexOutOfRangeException.
		string[] effic = new string[]{"×", "△", "○", "◎"};
		m_landFontObj.text(effic[(int)pData.m_land]);
		m_seaFontObj.text(effic[(int)pData.m_sea]);
		m_skyFontObj.text(effic[(int)pData.m_sky]);

		//とくせい
		string cStr = sData.m_inst.Replace("\\r\\n", "\n");
		// The stored text holds line breaks as literal backslash sequences. The
		// backslash-r-backslash-n pair is replaced first; replacing the single form first would
		// leave a literal backslash-r before each newline.
		cStr = cStr.Replace("\\n", "\n");
		m_charaExFontObj.text(cStr);

		//許容量
		SS5AnimeObj obj = null;
		m_capacityObj = new System.Collections.Generic.List<SS5AnimeObj>();
		// For m_maxaMount 0 to 5 this builds five icons, 21 apart from x 144: frame 0 for filled
		// and frame 3 for empty. With m_maxaMount 3, filled icons sit at 144, 165 and 186, and
		// empty ones at 207 and 228.
		for (int i = 0; i < pData.m_maxaMount; i++) {
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/str_evo.bytes");
			obj.changeSeq2(7, 0, false);
			obj.setTransXYZ(144.0f + (i * 21), -14.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}
		for (int i = pData.m_maxaMount; i < 5; i++) {
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/str_evo.bytes");
			obj.changeSeq2(7, 3, false);
			obj.setTransXYZ(144.0f + (i * 21), -14.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}

		//タイプ
		m_charaTypeObj.setup(pData.m_type[0], pData.m_type[1]);
	}

	public void setupR(int id)
	{
		RiderData rData = DatabaseManager.getRider(id);
		SkillData sData = DatabaseManager.getSkillData(rData.m_skill);

		setupCommonR();
		m_nameFontObj.text(rData.m_name);
		m_skillNameFontObj.text(sData.m_name);
		// Shows skill level 1 over the maximum; setup(BoxDataRider) replaces it with the owned
		// skill level.
		m_skillLvPFontObj.text("1/" + sData.m_maxLv.ToString());
		m_skillDistFontObj.text(sData.m_reqDist.ToString() + "m");

		//エキストラスキル
		string cStr = sData.m_inst.Replace("\\r\\n", "\n");
		cStr = cStr.Replace("\\n", "\n");
		m_skillExFontObj.text(cStr);

		//重量
		SS5AnimeObj obj = null;
		m_capacityObj = new System.Collections.Generic.List<SS5AnimeObj>();
		// Same icon row as the porter capacity, but with frame 1 for filled weight icons and
		// placed at y 50.
		for (int i = 0; i < rData.m_weight; i++) {
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/str_evo.bytes");
			obj.changeSeq2(7, 1, false);
			obj.setTransXYZ(144.0f + (i * 21), 50.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}
		for (int i = rData.m_weight; i < 5; i++) {
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/str_evo.bytes");
			obj.changeSeq2(7, 3, false);
			obj.setTransXYZ(144.0f + (i * 21), 50.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}

		//タイプ
		m_charaTypeObj.setup(rData.m_favor, 0);
	}

	public void setup(BoxDataPorter porter)
	{
		// Stored before setupP so that setupExpGauge and updataExpAdd later see this unit.
		m_porter = porter;
		setupP(porter.m_id);

		//speed
		float spVal = (float)DatabaseManager.getSpeedPorter(porter.m_id, porter.m_lv, porter.m_plusSpeed) / 100.0f;

		//KP
		string kpVal = DatabaseManager.getKpPorter(porter.m_id, porter.m_lv, porter.m_plusKP).ToString();

		// The speed value is divided by 100 and printed with two decimals, so 1234 shows as 12.34.
		string spStr = spVal.ToString("0.00");
		m_lvFontObj.text(DatabaseManager.getLvString(porter.m_id, porter.m_lv));
		m_kpFontObj.text(kpVal);
		m_speedFontObj.text(spStr);
		// A KP bonus is appended to the KP text in yellow as "(+n)". A speed bonus goes to its own
		// label at x -16 instead. Neither appears when the bonus is 0.
		if (porter.m_plusKP != 0) {
			m_kpFontObj.textAdd("(+" + porter.m_plusKP.ToString() + ")", new Color(0.9f, 0.9f, 0.0f, 1.0f));
		}
		if (porter.m_plusSpeed != 0) {
			m_speedPlusFontObj.text("(+" + porter.m_plusSpeed.ToString() + ")", new Color(0.9f, 0.9f, 0.0f, 1.0f));
		}
		m_itemSlotFontObj.text(porter.m_itemSlot.ToString());

		//次レベルまでの経験値
		m_expNextObj = null;
		// Both are cleared first so that a unit at max level gets no next-level row after a
		// rebuild.
		m_nextLvNumFontObj = null;
		if (m_porter.m_lv < DatabaseManager.getMaxLvIdP(m_porter.m_id)) {
			m_expNextObj = new SS5AnimeObj();
			m_expNextObj.load("Graphics/UI/anim/str_evo.bytes");
			m_expNextObj.changeSeq(8, false);
			m_expNextObj.setTransXYZ(124.0f, 64.0f, 0.0f);
			m_expNextObj.setParentObj(m_baseObj);
			// Level, rarity and current experience are passed in; the result is shown as the
			// number beside the next-level marker.
			int exp = DatabaseManager.getNextLvExp(m_porter.m_lv, m_porter.m_mdata.m_rarity, m_porter.m_exp);
			m_nextLvNumFontObj = new FontObj();
			m_nextLvNumFontObj.setTransXYZ(148.0f, 64.0f, 0.0f);
			m_nextLvNumFontObj.setSize(20);
			m_nextLvNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_nextLvNumFontObj.text(exp.ToString());
			m_nextLvNumFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_nextLvNumFontObj.setParentObj(m_baseObj);
		}

		//編成フィルタ
		int ability = m_porter.getAbilityState();
		// Any ability state other than 2 dims the bottom strip with a half-transparent black 472
		// by 64 rectangle, made by scaling a 1 by 1 white texture centred at y -180.
		m_charaFilterObj = null;
		if (ability != 2) {
			m_charaFilterObj = new TexObj();
			m_charaFilterObj.load("Graphics/Image/white01.png");
			m_charaFilterObj.setSize(1, 1);
			m_charaFilterObj.setTransXYZ(0, -180, 0.0f);
			m_charaFilterObj.setScaleXYZ(472, 64, 0.0f);
			m_charaFilterObj.setCentering(true);
			m_charaFilterObj.setColor(0.0f, 0.0f, 0.0f, 0.5f);
			m_charaFilterObj.setParentObj(m_baseObj);
		}

		m_charaLockObj = null;
		// Only states 0 and 3 add the lock icon, both with sequence 29 of detail.bytes at the same
		// spot. State 1 gets the dimming without a lock.
		if (ability == 0) {
			//レベル足りず編成不可
			m_charaLockObj = new SS5AnimeObj();
			m_charaLockObj.load("Graphics/UI/anim/detail.bytes");
			m_charaLockObj.changeSeq(29, false);
			m_charaLockObj.setTransXYZ(232.0f, -152.0f, 0.0f);
			m_charaLockObj.setParentObj(m_baseObj);
		} else if (ability == 3) {
			//属性なし編成不可
			m_charaLockObj = new SS5AnimeObj();
			m_charaLockObj.load("Graphics/UI/anim/detail.bytes");
			m_charaLockObj.changeSeq(29, false);
			m_charaLockObj.setTransXYZ(232.0f, -152.0f, 0.0f);
			m_charaLockObj.setParentObj(m_baseObj);
		}
	}

	public void setup(BoxDataRider rider)
	{
		// Stored before setupR for the same reason as m_porter in the porter overload.
		m_rider = rider;
		setupR(rider.m_id);

		// Read again here because setupR keeps its records in locals.
		RiderData rData = DatabaseManager.getRider(rider.m_id);
		SkillData sData = DatabaseManager.getSkillData(rData.m_skill);

		//KP
		string kpVal = DatabaseManager.getKpRider(rider.m_id, rider.m_lv, rider.m_plusKP).ToString();

		m_lvFontObj.text(DatabaseManager.getLvString(rider.m_id, rider.m_lv));
		m_kpFontObj.text(kpVal);
		// Riders have no speed label; nulling it keeps a speed label from an earlier porter setup
		// from being run or drawn.
		m_speedFontObj = null;
		if (rider.m_plusKP != 0) {
			m_kpFontObj.textAdd("(+" + rider.m_plusKP.ToString() + ")", new Color(0.9f, 0.9f, 0.0f, 1.0f));
		}
		m_itemSlotFontObj.text(rider.m_itemSlot.ToString());
		m_skillLvPFontObj.text(rider.m_skillLv.ToString() + "/" + sData.m_maxLv.ToString());
		// Required distance drops by 10 for each skill level above 1. For example, m_reqDist 100
		// at skill level 3 shows 80m.
		m_skillDistFontObj.text((sData.m_reqDist - ((rider.m_skillLv - 1) * 10)).ToString() + "m");

		//次レベルまでの経験値
		m_expNextObj = null;
		m_nextLvNumFontObj = null;
		if (m_rider.m_lv < DatabaseManager.getMaxLvIdR(m_rider.m_id)) {
			m_expNextObj = new SS5AnimeObj();
			m_expNextObj.load("Graphics/UI/anim/str_evo.bytes");
			m_expNextObj.changeSeq(8, false);
			m_expNextObj.setTransXYZ(124.0f, 82.0f, 0.0f);
			m_expNextObj.setParentObj(m_baseObj);
			int exp = DatabaseManager.getNextLvExp(m_rider.m_lv, m_rider.m_mdata.m_rarity, m_rider.m_exp);
			m_nextLvNumFontObj = new FontObj();
			m_nextLvNumFontObj.setTransXYZ(148.0f, 82.0f, 0.0f);
			m_nextLvNumFontObj.setSize(20);
			m_nextLvNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_nextLvNumFontObj.text(exp.ToString());
			m_nextLvNumFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_nextLvNumFontObj.setParentObj(m_baseObj);
		}

		//能力
		m_abilityObj = new DetailAbilityObj();
		m_abilityObj.setTransXYZ(-200.0f, -198.0f, 0.0f);
		m_abilityObj.setup(m_rider);
		m_abilityObj.setParentObj(m_baseObj);
	}

	public void updataExpAdd(int exp)
	{
		if (m_porter != null) {
			BoxDataPorter bef = m_porter;
			// Works on a copy so the stored unit keeps its real level and experience. setup(aft)
			// stores the copy in m_porter, and the restore below undoes that.
			BoxDataPorter aft = m_porter.getCopy();

			// Applies exp to the current level and experience and returns the resulting level and
			// remaining experience, which the copy takes on.
			LvExpCalc calc = DatabaseManager.getCalcLvP(m_porter.m_id, m_porter.m_lv, m_porter.m_exp, exp);
			aft.m_lv = calc.m_lv;
			aft.m_exp = calc.m_expRemain;

			// Rebuilding from the copy shows post-gain KP, next-level experience and lock state.
			// setExpGauge is needed because setup leaves the old gauge in place.
			setup(aft);
			setExpGauge(aft);

			//レベル
			m_lvFontObj.text(bef.m_lv.ToString());
			if (bef.m_lv != aft.m_lv) {
				m_lvFontObj.textAdd(" → ", new Color(1.0f, 1.0f, 1.0f, 1.0f));
				m_lvFontObj.textAdd(DatabaseManager.getLvString(aft.m_id, aft.m_lv), new Color(1.0f, 1.0f, 0.0f, 1.0f));
			} else {
				m_lvFontObj.text(DatabaseManager.getLvString(bef.m_id, bef.m_lv));
			}

			// Restoring the original makes repeated previews with different amounts each start
			// from the real unit instead of stacking.
			m_porter = bef;
		} else if (m_rider != null) {
			BoxDataRider bef = m_rider;
			BoxDataRider aft = m_rider.getCopy();

			// Mirrors the porter branch, using the rider level calculation and the rider
			// overloads.
			LvExpCalc calc = DatabaseManager.getCalcLvR(m_rider.m_id, m_rider.m_lv, m_rider.m_exp, exp);
			aft.m_lv = calc.m_lv;
			aft.m_exp = calc.m_expRemain;

			setup(aft);
			setExpGauge(aft);

			//レベル
			m_lvFontObj.text(bef.m_lv.ToString());
			if (bef.m_lv != aft.m_lv) {
				m_lvFontObj.textAdd(" → ", new Color(1.0f, 1.0f, 1.0f, 1.0f));
				m_lvFontObj.textAdd(DatabaseManager.getLvString(aft.m_id, aft.m_lv), new Color(1.0f, 1.0f, 0.0f, 1.0f));
			} else {
				m_lvFontObj.text(DatabaseManager.getLvString(bef.m_id, bef.m_lv));
			}

			m_rider = bef;
		}
	}

	//能力タッチ
	public bool checkTouchAbility()
	{
		// Only rider setup creates an ability object, so a porter panel always reports no touch.
		if (m_abilityObj == null) {
			return false;
		}
		return m_abilityObj.checkTouchAbility();
	}

	public string getTouchAbilityStr()
	{
		// Returns an empty string when no ability object exists.
		if (m_abilityObj == null) {
			return string.Empty;
		}
		return m_abilityObj.getTouchAbilityStr();
	}
}
