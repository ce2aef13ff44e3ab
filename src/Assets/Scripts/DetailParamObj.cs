/*
 * Builds and runs a detail panel for one porter, rider, item or special item, assembled from SS5
 * animations, textures, text objects and menu buttons. For porters and riders, a setup overload
 * calls setupP or setupR, which call setupCommonP or setupCommonR to lay out the shared parts and
 * then fill them from master database records. The overload then adds level, KP, next-level and
 * ability parts from the box data it keeps. The item overloads build a separate layout of their
 * own. exec advances each part that exists and drops finished effects, and draw renders them in a
 * fixed order. updataPW rebuilds from the kept box data, compares it with the snapshot from its
 * previous call to queue delayed notification effects, and then rebuilds the experience gauge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DetailParamObj : BaseObj {
	/// <summary>
	/// Set only by setupCommonP and setupCommonR; the item setups leave it as it was, and
	/// setupExpGauge branches on it to decide whether to read m_porter or m_rider.
	/// </summary>
	protected int m_type;			// 0:PORTER 1:RIDER

	// データ
	protected BoxDataPorter m_porter = null;		// 表示用ポーターデータ
	/// <summary>
	/// Stored by the matching setup overload and reread by updataPW, which tests m_porter first, so
	/// when both are set only the porter is refreshed.
	/// </summary>
	protected BoxDataRider m_rider = null;			// 表示用ライダーデータ
	/// <summary>
	/// Snapshots taken with getCopy at the end of each updataPW call; null until the first call,
	/// which copies the current data first so that nothing is reported as changed.
	/// </summary>
	protected BoxDataPorter m_porterOld = null;		// 比較用ポーターデータ
	protected BoxDataRider m_riderOld = null;		// 比較用ライダーデータ

	// アニメ
	protected SS5AnimeObj m_baseObj = null;			// 下地
	protected SS5AnimeObj m_itemNameBaseObj = null;	// アイテム名下地
	protected SS5AnimeObj m_itemInstBaseObj = null;	// アイテム説明下地
	protected SS5AnimeObj m_itemSlotObj = null;		// アイテムスロット
	protected SS5AnimeObj m_expNextObj = null;		// 次のレベルの必要経験値
	protected SS5AnimeObj m_itemTypeObj = null;		// アイテムタイプ
	protected SS5AnimeObj m_itemEfObj = null;		// アイテム装備可能
	protected SS5AnimeObj m_itemUseCountObj = null;	// アイテム使用回数

	// ボタン
	protected MenuButtonObj m_lvupButtonObj = null;		// レベルアップボタン

	// ゲージ
	protected DetailLvGaugeObj m_expGaugeObj = null;					// 経験値ゲージ

	// 能力
	protected DetailAbilityObj m_abilityObj = null;					// ライダー能力
	protected DetailCharaTypeObj m_charaTypeObj = null;				// キャラタイプ

	// ボタン
	protected MenuButtonObj m_lvUpButtonObj = null;					// レベルアップボタン
	protected MenuButtonObj m_hintButtonObj = null;					// ヒントボタン

	// キャラフィルター
	protected SS5AnimeObj m_charaLockObj = null;		// キャラロック
	/// <summary>
	/// Filter and lock are built only for porters whose ability state calls for them; both are
	/// cleared and rebuilt on every porter setup.
	/// </summary>
	protected TexObj m_charaFilterObj = null;			// キャラフィルター

	// アイテムアイコン
	protected TexObj m_itemIconObj = null;							// アイテムアイコン

	// エフェクト
	protected List<DetailDelayAnimeObj> m_effectObjList = new List<DetailDelayAnimeObj>();

	// ライダー専用アニメ
	protected List<SS5AnimeObj> m_capacityObj = null;				// 受持可能量アニメ

	// テキスト
	protected FontObj m_idFontObj = null;							// ID
	protected FontObj m_nameFontObj = null;							// 名前
	protected FontObj m_lvFontObj = null;							// レベル
	protected FontObj m_kpFontObj = null;							// KP
	protected FontObj m_speedFontObj = null;						// 移動速度
	protected FontObj m_speedPlusFontObj = null;					// 移動速度＋
	protected FontObj m_itemSlotFontObj = null;						// アイテムスロット
	protected FontObj m_landFontObj = null;							// 陸上適正
	protected FontObj m_seaFontObj = null;							// 海上適正
	protected FontObj m_skyFontObj = null;							// 空中適正
	protected FontObj m_nextLvFontObj = null;						// ネクストLv
	protected FontObj m_nextLvNumFontObj = null;					// ネクストLv必要経験値
	protected FontObj m_charaExFontObj = null;						// キャラ特性説明
	protected FontObj m_skillNameFontObj = null;					// スキル名
	protected FontObj m_skillLvCFontObj = null;						// スキルLv現在位置
	protected FontObj m_skillLvPFontObj = null;						// スキルLv現在値/最大値
	protected FontObj m_skillDistFontObj = null;					// スキル発動に必要な搬送量
	protected FontObj m_skillExFontObj = null;						// スキル説明
	protected FontObj m_itemUseCountFontObj = null;					// アイテム使用回数
	protected FontObj m_itemExFontObj = null;						// アイテム説明

	public DetailParamObj() {
	}
	public override void init() {
	}
	/// <summary>
	/// Advances each part that exists; parts that the current layout did not build stay null and
	/// are skipped, which lets one method serve porter, rider and item panels alike.
	/// </summary>
	public override void exec() {
		// Updates this object's own matrix before any child parented to it or to m_baseObj is
		// advanced.
		calcMatrix();
		if (m_baseObj != null){
			m_baseObj.exec();
		}
		if (m_itemNameBaseObj != null){
			m_itemNameBaseObj.exec();
		}
		if (m_itemInstBaseObj != null){
			m_itemInstBaseObj.exec();
		}
		if (m_itemSlotObj != null){
			m_itemSlotObj.exec();
		}
		if (m_expNextObj != null){
			m_expNextObj.exec();
		}
		if (m_itemTypeObj != null){
			m_itemTypeObj.exec();
		}
		if (m_itemEfObj != null){
			m_itemEfObj.exec();
		}
		if (m_itemUseCountObj != null){
			m_itemUseCountObj.exec();
		}
		if (m_expGaugeObj != null){
			m_expGaugeObj.exec();
		}
		if (m_abilityObj != null){
			m_abilityObj.exec();
		}
		if (m_charaTypeObj != null){
			m_charaTypeObj.exec();
		}
		// One entry per capacity pip built in setupP or setupR, five when the amount does not
		// exceed five.
		if (m_capacityObj != null){
			for(int i=0; i<m_capacityObj.Count; i++){
				m_capacityObj[i].exec();
			}
		}
		if (m_hintButtonObj != null){
			m_hintButtonObj.exec();
		}
		if (m_lvUpButtonObj != null){
			m_lvUpButtonObj.exec();
		}
		if (m_itemIconObj != null){
			m_itemIconObj.exec();
		}
		// フィルター類
		if (m_charaFilterObj != null){
			m_charaFilterObj.exec();
		}
		if (m_charaLockObj != null){
			m_charaLockObj.exec();
		}
		// テキスト
		if (m_idFontObj != null){
			m_idFontObj.exec();
		}
		if (m_nameFontObj != null){
			m_nameFontObj.exec();
		}
		if (m_lvFontObj != null){
			m_lvFontObj.exec();
		}
		if (m_kpFontObj != null){
			m_kpFontObj.exec();
		}
		if (m_speedFontObj != null){
			m_speedFontObj.exec();
		}
		if (m_speedPlusFontObj != null){
			m_speedPlusFontObj.exec();
		}
		if (m_itemSlotFontObj != null){
			m_itemSlotFontObj.exec();
		}
		if (m_landFontObj != null){
			m_landFontObj.exec();
		}
		if (m_seaFontObj != null){
			m_seaFontObj.exec();
		}
		if (m_skyFontObj != null){
			m_skyFontObj.exec();
		}
		if (m_nextLvFontObj != null){
			m_nextLvFontObj.exec();
		}
		if (m_nextLvNumFontObj != null){
			m_nextLvNumFontObj.exec();
		}
		if (m_charaExFontObj != null){
			m_charaExFontObj.exec();
		}
		if (m_skillNameFontObj != null){
			m_skillNameFontObj.exec();
		}
		if (m_skillLvCFontObj != null){
			m_skillLvCFontObj.exec();
		}
		if (m_skillLvPFontObj != null){
			m_skillLvPFontObj.exec();
		}
		if (m_skillDistFontObj != null){
			m_skillDistFontObj.exec();
		}
		if (m_skillExFontObj != null){
			m_skillExFontObj.exec();
		}
		if (m_itemUseCountFontObj != null){
			m_itemUseCountFontObj.exec();
		}
		if (m_itemExFontObj != null){
			m_itemExFontObj.exec();
		}
		// エフェクト
		for(int i=0; i<m_effectObjList.Count; i++){
			// Finished effects are removed before they run. Decrementing i makes the next pass
			// recheck the element that RemoveAt shifted into this slot, so none is skipped.
			// Example: with three effects and the first finished, i goes 0 to -1 and back to 0,
			// and the former second effect is checked next.
			if (m_effectObjList[i].checkAnimEnd()){
				m_effectObjList.RemoveAt(i);
				i--;
				continue;
			}
			m_effectObjList[i].exec();
		}
	}
	/// <summary>
	/// Draws in a fixed order that differs from exec: the ability part uses drawIcon, the filter
	/// and lock come after all the text, then the hint and level-up buttons, and the effects come
	/// last.
	/// </summary>
	public override void draw() {
		if (m_baseObj != null){
			m_baseObj.draw();
		}
		if (m_itemNameBaseObj != null){
			m_itemNameBaseObj.draw();
		}
		if (m_itemInstBaseObj != null){
			m_itemInstBaseObj.draw();
		}
		if (m_itemSlotObj != null){
			m_itemSlotObj.draw();
		}
		if (m_expNextObj != null){
			m_expNextObj.draw();
		}
		if (m_itemTypeObj != null){
			m_itemTypeObj.draw();
		}
		if (m_itemTypeObj != null){
			m_itemTypeObj.draw();
		}
		if (m_itemEfObj != null){
			m_itemEfObj.draw();
		}
		if (m_itemUseCountObj != null){
			m_itemUseCountObj.draw();
		}
		if (m_expGaugeObj != null){
			m_expGaugeObj.draw();
		}
		if (m_abilityObj != null){
			m_abilityObj.drawIcon();
		}
		if (m_charaTypeObj != null){
			m_charaTypeObj.draw();
		}
		if (m_capacityObj != null){
			for(int i=0; i<m_capacityObj.Count; i++){
				m_capacityObj[i].draw();
			}
		}
		if (m_itemIconObj != null){
			m_itemIconObj.draw();
		}
		// テキスト
		if (m_idFontObj != null){
			m_idFontObj.draw();
		}
		if (m_nameFontObj != null){
			m_nameFontObj.draw();
		}
		if (m_lvFontObj != null){
			m_lvFontObj.draw();
		}
		if (m_kpFontObj != null){
			m_kpFontObj.draw();
		}
		if (m_speedFontObj != null){
			m_speedFontObj.draw();
		}
		if (m_speedPlusFontObj != null){
			m_speedPlusFontObj.draw();
		}
		if (m_itemSlotFontObj != null){
			m_itemSlotFontObj.draw();
		}
		if (m_landFontObj != null){
			m_landFontObj.draw();
		}
		if (m_seaFontObj != null){
			m_seaFontObj.draw();
		}
		if (m_skyFontObj != null){
			m_skyFontObj.draw();
		}
		if (m_nextLvFontObj != null){
			m_nextLvFontObj.draw();
		}
		if (m_nextLvNumFontObj != null){
			m_nextLvNumFontObj.draw();
		}
		if (m_charaExFontObj != null){
			m_charaExFontObj.draw();
		}
		if (m_skillNameFontObj != null){
			m_skillNameFontObj.draw();
		}
		if (m_skillLvCFontObj != null){
			m_skillLvCFontObj.draw();
		}
		if (m_skillLvPFontObj != null){
			m_skillLvPFontObj.draw();
		}
		if (m_skillDistFontObj != null){
			m_skillDistFontObj.draw();
		}
		if (m_skillExFontObj != null){
			m_skillExFontObj.draw();
		}
		if (m_itemUseCountFontObj != null){
			m_itemUseCountFontObj.draw();
		}
		if (m_itemExFontObj != null){
			m_itemExFontObj.draw();
		}
		// フィルター類
		if (m_charaFilterObj != null){
			m_charaFilterObj.draw();
		}
		if (m_charaLockObj != null){
			m_charaLockObj.draw();
		}
		if (m_hintButtonObj != null){
			m_hintButtonObj.draw();
		}
		if (m_lvUpButtonObj != null){
			m_lvUpButtonObj.draw();
		}
		// エフェクト
		for(int i=0; i<m_effectObjList.Count; i++){
			m_effectObjList[i].draw();
		}
	}
	public override void exit() {
	}

	/// <summary>
	/// Precondition: m_type must match the stored data, so call this after setup(BoxDataPorter) or
	/// setup(BoxDataRider), because the max-level check dereferences m_porter or m_rider. The gauge
	/// is cleared first, so a panel with level-up disabled, or a character already at its max
	/// level, ends up with no gauge at all.
	/// </summary>
	public void setupExpGauge(){
		m_expGaugeObj = null;

		if (DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.LVUP)){
			return;
		}

		// マックスLvの場合は表示しない
		if (m_type == 0){
			// Example: a level equal to or above the result of getMaxLvIdP returns here and leaves
			// the gauge null.
			if (m_porter.m_lv >= DatabaseManager.getMaxLvIdP(m_porter.m_id)){
				return;
			}
		} else if (m_type == 1){
			if (m_rider.m_lv >= DatabaseManager.getMaxLvIdR(m_rider.m_id)){
				return;
			}
		}

		// The gauge is parented to m_baseObj, so its offsets are relative to the panel background;
		// the rider placement uses y 126 instead of 100, tracking the rider level row at 128
		// versus the porter's at 106.
		m_expGaugeObj = new DetailLvGaugeObj();
		m_expGaugeObj.setParentObj(m_baseObj);
		if (m_type == 0){
			m_expGaugeObj.setTransXYZ(36.0f, 100.0f, 0.0f);
			m_expGaugeObj.setup(m_porter);
		} else if (m_type == 1){
			m_expGaugeObj.setTransXYZ(36.0f, 126.0f, 0.0f);
			m_expGaugeObj.setup(m_rider);
		} else {
			// Any other m_type discards the gauge created just above.
			m_expGaugeObj = null;
		}
	}
	// ポーター共通データセットアップ
	public void setupCommonP(){
		// Builds the porter panel's fixed parts with no character data; setupP fills their text
		// afterwards. Setting m_type to 0 makes setupExpGauge read m_porter.
		m_type = 0;

		// 下地
		m_baseObj = new SS5AnimeObj();
		// Every SS5 part in this class loads this same animation file and picks its graphic with
		// changeSeq or changeSeq2.
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq((int)DatabaseManager.SS5DETAIL.P_COMMON);
		// The background is parented to this object, and most text parts are parented to the
		// background, so their offsets are relative to it.
		m_baseObj.setParentObj(this);

		// 名前
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0.0f, 168.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// Caps the drawn width of long names at 416.
		m_nameFontObj.setStrWidthLimit(416.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_baseObj);

		// レベル
		m_lvFontObj = new FontObj();
		m_lvFontObj.setTransXYZ(-144.0f, 106.0f, 0.0f);
		m_lvFontObj.setSize(24);
		m_lvFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_lvFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_lvFontObj.setParentObj(m_baseObj);

		// KP
		m_kpFontObj = new FontObj();
		m_kpFontObj.setTransXYZ(-144.0f, 34.0f, 0.0f);
		m_kpFontObj.setSize(24);
		m_kpFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_kpFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_kpFontObj.setParentObj(m_baseObj);

		// 移動速度
		m_speedFontObj = new FontObj();
		m_speedFontObj.setTransXYZ(-144.0f, 70.0f, 0.0f);
		m_speedFontObj.setSize(24);
		m_speedFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_speedFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_speedFontObj.setParentObj(m_baseObj);

		// 移動速度＋
		m_speedPlusFontObj = new FontObj();
		// The speed bonus shares the speed row and starts 128 units to its right, at x -16 versus
		// -144.
		m_speedPlusFontObj.setTransXYZ(-16.0f, 70.0f, 0.0f);
		m_speedPlusFontObj.setSize(24);
		m_speedPlusFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_speedPlusFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_speedPlusFontObj.setParentObj(m_baseObj);

		// アイテムスロット
		if (!DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.ITEM)){
			m_itemSlotObj = new SS5AnimeObj();
			m_itemSlotObj.load("Graphics/UI/anim/detail.bytes");
			m_itemSlotObj.changeSeq((int)DatabaseManager.SS5DETAIL.COMMON_ITEM);
			m_itemSlotObj.setTransXYZ(106.0f, -2.0f, 0.0f);
			m_itemSlotObj.setParentObj(this);

			m_itemSlotFontObj = new FontObj();
			m_itemSlotFontObj.setTransXYZ(200.0f, 0.0f, 0.0f);
			m_itemSlotFontObj.setSize(24);
			m_itemSlotFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_itemSlotFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_itemSlotFontObj.setParentObj(m_baseObj);
		}

		// 陸上
		m_landFontObj = new FontObj();
		// The three aptitude marks share y -40 and are spaced 62 units apart, at x -102, -40 and
		// 22.
		m_landFontObj.setTransXYZ(-102.0f, -40.0f, 0.0f);
		m_landFontObj.setParentObj(m_baseObj);
		m_landFontObj.setSize(20);
		m_landFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_landFontObj.setPlacement(FontObj.PLACE.CENTER);

		// 海上
		m_seaFontObj = new FontObj();
		m_seaFontObj.setTransXYZ(-40.0f, -40.0f, 0.0f);
		m_seaFontObj.setParentObj(m_baseObj);
		m_seaFontObj.setSize(20);
		m_seaFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_seaFontObj.setPlacement(FontObj.PLACE.CENTER);

		// 空中
		m_skyFontObj = new FontObj();
		m_skyFontObj.setTransXYZ(22.0f, -40.0f, 0.0f);
		m_skyFontObj.setParentObj(m_baseObj);
		m_skyFontObj.setSize(20);
		m_skyFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skyFontObj.setPlacement(FontObj.PLACE.CENTER);

		// 特性
		m_charaExFontObj = new FontObj();
		m_charaExFontObj.setTransXYZ(-224.0f, -112.0f, 0.0f);
		m_charaExFontObj.setParentObj(m_baseObj);
		m_charaExFontObj.setSize(20);
		m_charaExFontObj.setSpaceOffsetY(6.0f);
		m_charaExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_charaExFontObj.setPlacement(FontObj.PLACE.LEFT);


		// キャラタイプ
		m_charaTypeObj = new DetailCharaTypeObj();
		m_charaTypeObj.setTransXYZ(-144.0f, 0.0f, 0.0f);
		m_charaTypeObj.setParentObj(m_baseObj);
	}
	// ライダー共通データセットアップ
	public void setupCommonR(){
		// Rider counterpart of setupCommonP: there are no speed or aptitude texts, and skill name,
		// level, distance and description texts are added instead. Setting m_type to 1 makes
		// setupExpGauge read m_rider.
		this.m_type = 1;

		// 下地
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq((int)DatabaseManager.SS5DETAIL.R_COMMON);
		m_baseObj.setParentObj(this);

		// 名前
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0.0f, 190.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.setStrWidthLimit(416.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setParentObj(m_baseObj);

		// レベル
		m_lvFontObj = new FontObj();
		m_lvFontObj.setTransXYZ(-144.0f, 128.0f, 0.0f);
		m_lvFontObj.setSize(24);
		m_lvFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_lvFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_lvFontObj.setParentObj(m_baseObj);

		// KP
		m_kpFontObj = new FontObj();
		m_kpFontObj.setTransXYZ(-144.0f, 98.0f, 0.0f);
		m_kpFontObj.setSize(24);
		m_kpFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_kpFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_kpFontObj.setParentObj(m_baseObj);

		// アイテムスロット
		if (!DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.ITEM)){
			m_itemSlotObj = new SS5AnimeObj();
			m_itemSlotObj.load("Graphics/UI/anim/detail.bytes");
			m_itemSlotObj.changeSeq((int)DatabaseManager.SS5DETAIL.COMMON_ITEM);
			m_itemSlotObj.setTransXYZ(106.0f, 62.0f, 0.0f);
			m_itemSlotObj.setParentObj(m_baseObj);

			m_itemSlotFontObj = new FontObj();
			m_itemSlotFontObj.setTransXYZ(200.0f, 66.0f, 0.0f);
			m_itemSlotFontObj.setSize(24);
			m_itemSlotFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_itemSlotFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_itemSlotFontObj.setParentObj(m_baseObj);
		}

		// スキル名
		m_skillNameFontObj = new FontObj();
		m_skillNameFontObj.setTransXYZ(-144.0f, 30.0f, 0.0f);
		m_skillNameFontObj.setParentObj(m_baseObj);
		m_skillNameFontObj.setSize(22);
		// The skill name is the one text here tinted blue rather than white.
		m_skillNameFontObj.setColor(0.2f, 0.7f, 1.0f, 1.0f);
		m_skillNameFontObj.setPlacement(FontObj.PLACE.LEFT);

		// スキルLv現在値/最大値
		m_skillLvPFontObj = new FontObj();
		m_skillLvPFontObj.setTransXYZ(-156.0f, -4.0f, 0.0f);
		m_skillLvPFontObj.setParentObj(m_baseObj);
		m_skillLvPFontObj.setSize(20);
		m_skillLvPFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// This text and the distance and description texts below are overwritten by setupR, and
		// the level and distance are overwritten again by setup(BoxDataRider).
		m_skillLvPFontObj.text("99");
		m_skillLvPFontObj.setPlacement(FontObj.PLACE.LEFT);

		// スキル発動搬送量
		m_skillDistFontObj = new FontObj();
		m_skillDistFontObj.setTransXYZ(44.0f, -4.0f, 0.0f);
		m_skillDistFontObj.setParentObj(m_baseObj);
		m_skillDistFontObj.setSize(20);
		m_skillDistFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skillDistFontObj.text("100m");
		m_skillDistFontObj.setPlacement(FontObj.PLACE.LEFT);

		// スキル説明
		m_skillExFontObj = new FontObj();
		m_skillExFontObj.setTransXYZ(-232.0f, -36.0f, 0.0f);
		m_skillExFontObj.setParentObj(m_baseObj);
		m_skillExFontObj.setSize(20);
		m_skillExFontObj.setSpaceOffsetY(2.0f);
		m_skillExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_skillExFontObj.text("あいうえおかきくけこさしすせそたちつてとあああ\nなにぬねのはひふへほまみむめもやゆよ");
		m_skillExFontObj.setPlacement(FontObj.PLACE.LEFT);

		// キャラタイプ
		m_charaTypeObj = new DetailCharaTypeObj();
		m_charaTypeObj.setTransXYZ(-144.0f, 64.0f, 0.0f);
		m_charaTypeObj.setParentObj(m_baseObj);
	}
	// ポーター用データセットアップ
	public void setupP(int id){
		// Looks up the porter's master record and the skill record named by its characteristic.
		// setupCommonP then runs, so every call rebuilds the layout from scratch and replaces the
		// previous parts.
		PorterData pdata = DatabaseManager.getPorter(id);
		SkillData sd = DatabaseManager.getSkillData(pdata.m_characteristic);

		setupCommonP();

		if (m_idFontObj != null){
			m_idFontObj.text(id.ToString());
		}
		m_nameFontObj.text(pdata.m_name);

		// Aptitude values 0 to 3 index these four marks; a value outside that range throws
		// IndexOutOfRangeException.
		string[] str = {"×", "△", "○", "◎"};
		m_landFontObj.text(str[(int)pdata.m_land]);
		m_seaFontObj.text(str[(int)pdata.m_sea]);
		m_skyFontObj.text(str[(int)pdata.m_sky]);

		// 特性テキスト
		string getStr = sd.m_inst.Replace("\\r\\n", "\n");
		// The stored text holds literal backslash escapes, turned into real newlines. The pair
		// replacement on the line above must run first: doing this one first would leave a literal
		// backslash-r in front of each new line break.
		getStr = getStr.Replace("\\n", "\n");
		m_charaExFontObj.text(getStr);

		SS5AnimeObj obj = null;

		// 基礎搬送量
		m_capacityObj = new List<SS5AnimeObj>();
		// Builds the pip row: changeSeq2 variant 2 for each unit of the porter's amount, then
		// variant 3 for the remaining indexes up to 4. Each pip sits 21 units right of the
		// previous one, so an amount of 3 gives x 140, 161 and 182 in variant 2 and x 203 and 224
		// in variant 3. An amount of 5 or more skips the second loop.
		for(int i=0; i<pdata.m_maxaMount; i++){
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/detail.bytes");
			obj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_CAPACITY, 2);
			obj.setTransXYZ(140.0f + i*21, 30.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}
		for(int i=pdata.m_maxaMount; i<5; i++){
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/detail.bytes");
			obj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_CAPACITY, 3);
			obj.setTransXYZ(140.0f + i*21, 30.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}

		// ライダータイプ
		m_charaTypeObj.setup(pdata.m_type[0], pdata.m_type[1]);
	}
	// ライダー用データセットアップ
	public void setupR(int id){
		// Same flow as setupP, but with the rider record and the skill record named by its
		// m_skill. The skill texts here assume level 1, and setup(BoxDataRider) replaces them with
		// the stored rider's skill level.
		RiderData rdata = DatabaseManager.getRider(id);
		SkillData sd = DatabaseManager.getSkillData(rdata.m_skill);

		setupCommonR();

		if (m_idFontObj != null){
			m_idFontObj.text(id.ToString());
		}

		m_nameFontObj.text(rdata.m_name);

		// スキル名/スキルLv/スキル発動量
		m_skillNameFontObj.text(sd.m_name);
		// Example: a skill with m_maxLv 5 shows 1/5.
		m_skillLvPFontObj.text("1/" + sd.m_maxLv.ToString());
		m_skillDistFontObj.text(sd.m_reqDist.ToString() + "m");

		// スキル説明
		string getStr = sd.m_inst.Replace("\\r\\n", "\n");
		getStr = getStr.Replace("\\n", "\n");
		m_skillExFontObj.text(getStr);

		SS5AnimeObj obj = null;

		// 積載量
		m_capacityObj = new List<SS5AnimeObj>();
		// Same five-slot pip row as setupP at y 94, with variant 0 for each unit of m_weight and
		// variant 3 for the rest.
		for(int i=0; i<rdata.m_weight; i++){
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/detail.bytes");
			obj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_CAPACITY, 0);
			obj.setTransXYZ(140.0f + i*21, 94.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}
		for(int i=rdata.m_weight; i<5; i++){
			obj = new SS5AnimeObj();
			obj.load("Graphics/UI/anim/detail.bytes");
			obj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_CAPACITY, 3);
			obj.setTransXYZ(140.0f + i*21, 94.0f, 0.0f);
			obj.setParentObj(m_baseObj);
			m_capacityObj.Add(obj);
		}

		// ライダータイプ
		m_charaTypeObj.setup(rdata.m_favor, 0);
	}

	// ポーター用データセットアップ
	public void setup(BoxDataPorter porter){
		// Keeps the box data so updataPW can rebuild from it. setupP then rebuilds every porter
		// part from the master data before the values of this particular porter are filled in.
		m_porter = porter;	// 表示データを保存

		setupP(porter.m_id);

		// getSpeedPorter's result is divided by 100 and shown with two decimals: 125 becomes 1.25,
		// and 100 becomes 1.00.
		float movespeed = (DatabaseManager.getSpeedPorter(porter.m_id, porter.m_lv, porter.m_plusSpeed)) / 100.0f;
		string kpVal = DatabaseManager.getKpPorter(porter.m_id, porter.m_lv, porter.m_plusKP).ToString();
		string speedVal = movespeed.ToString("0.00");

		m_lvFontObj.text(DatabaseManager.getLvString(porter.m_id, porter.m_lv));
		m_kpFontObj.text(kpVal);
		m_speedFontObj.text(speedVal);
		// A KP bonus is appended to the KP text in yellow, giving for example 350(+20); a zero
		// bonus adds nothing.
		if (porter.m_plusKP != 0){
			m_kpFontObj.textAdd("(+" + porter.m_plusKP.ToString() + ")", new Color(0.9f, 0.9f, 0.0f));
		}

		if (porter.m_plusSpeed != 0){
			// The speed bonus goes to its own text object rather than being appended, and with no
			// bonus that object gets no text from this call.
			m_speedPlusFontObj.text("(+" + porter.m_plusSpeed.ToString() + ")", new Color(0.9f, 0.9f, 0.0f));
		}

		if (m_itemSlotFontObj != null){
			m_itemSlotFontObj.text(porter.m_itemSlot.ToString());
		}

		// ネクストLv
		m_expNextObj = null;
		// Both parts are cleared first, so a porter at max level, or with level-up disabled, shows
		// no next-level row. The condition matches setupExpGauge, so the row and the gauge appear
		// together.
		m_nextLvNumFontObj = null;
		if (m_porter.m_lv < DatabaseManager.getMaxLvIdP(m_porter.m_id) && !DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.LVUP)){
			m_expNextObj = new SS5AnimeObj();
			m_expNextObj.load("Graphics/UI/anim/detail.bytes");
			m_expNextObj.changeSeq((int)DatabaseManager.SS5DETAIL.COMMON_NEXT_LV);
			m_expNextObj.setTransXYZ(120.0f, 102.0f, 0.0f);
			m_expNextObj.setParentObj(this);

			// Experience still needed for the next level, computed from the current level, the
			// rarity in the master data and the current experience.
			int ne = DatabaseManager.getNextLvExp(m_porter.m_lv, m_porter.m_mdata.m_rarity, m_porter.m_exp);
			m_nextLvNumFontObj = new FontObj();
			m_nextLvNumFontObj.setTransXYZ(148.0f, 104.0f, 0.0f);
			m_nextLvNumFontObj.setSize(20);
			m_nextLvNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_nextLvNumFontObj.text(ne.ToString());
			m_nextLvNumFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_nextLvNumFontObj.setParentObj(m_baseObj);
		}

		// 特性開放ステータス
		int abilitySt = m_porter.getAbilityState();

		// 特性フィルター
		m_charaFilterObj = null;
		// The ability state decides three parts. Every state except 2 gets the half-transparent
		// black filter and the hint button, and only states 0 and 3 also get the lock. So state 1
		// shows the filter and hint without the lock, and state 2 shows none of them.
		if (abilitySt != 2){
			m_charaFilterObj = new TexObj();
			m_charaFilterObj.load("Graphics/Image/white01.png");
			m_charaFilterObj.setSize(1, 1);
			m_charaFilterObj.setTransXYZ(0.0f, -132.0f, 0.0f);
			// A 1x1 white texture, scaled to 472 by 62 and tinted black at alpha 0.5, forms the
			// filter rectangle centred at y -132.
			m_charaFilterObj.setScaleXYZ(472.0f, 62.0f, 0.0f);
			m_charaFilterObj.setCentering(true);
			m_charaFilterObj.setColor(0.0f, 0.0f, 0.0f, 0.5f);
			m_charaFilterObj.setParentObj(m_baseObj);
		}

		// 特性ロック
		m_charaLockObj = null;
		if (abilitySt == 0 || abilitySt == 3){
			m_charaLockObj = new SS5AnimeObj();
			m_charaLockObj.load("Graphics/UI/anim/detail.bytes");
			m_charaLockObj.changeSeq((int)DatabaseManager.SS5DETAIL.COMMON_CHARA_LOCK);
			m_charaLockObj.setTransXYZ(232.0f, -152.0f, 0.0f);
			m_charaLockObj.setParentObj(m_baseObj);
		}

		// 特性ヒントボタン
		m_hintButtonObj = null;
		if (abilitySt != 2){
			m_hintButtonObj = new MenuButtonObj();
			m_hintButtonObj.load("Graphics/UI/anim/detail.bytes");
			m_hintButtonObj.setTransXYZ(232.0f, -96.0f, 0.0f);
			m_hintButtonObj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_BTN, 1);								
			m_hintButtonObj.setSize(80.0f, 80.0f);
			m_hintButtonObj.regist("特性ヒント");
			m_hintButtonObj.setParentObj(m_baseObj);
		}

		// レベルアップボタン
		m_lvUpButtonObj = null;
		// Uses the BUTTON_LVUP flag, separate from the LVUP flag that governs the next-level row,
		// so the button can be hidden while the row stays.
		if (m_porter.m_lv < DatabaseManager.getMaxLvIdP(m_porter.m_id) && !DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.BUTTON_LVUP)){
			m_lvUpButtonObj = new MenuButtonObj();
			m_lvUpButtonObj.load("Graphics/UI/anim/detail.bytes");
			m_lvUpButtonObj.setTransXYZ(-32.0f, 98.0f, 0.0f);
			m_lvUpButtonObj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_BTN, 0);
			m_lvUpButtonObj.setSize(72.0f, 72.0f);
			m_lvUpButtonObj.regist("レベルアップ");
			m_lvUpButtonObj.setParentObj(m_baseObj);
		}
	}
	// ライダー用データセットアップ
	public void setup(BoxDataRider rider){
		// Keeps the box data for updataPW. setupR rebuilds the rider layout, and the same master
		// records are looked up again here for the per-rider values.
		m_rider = rider;	// 表示データを保存

		setupR(rider.m_id);

		RiderData rdata = DatabaseManager.getRider(rider.m_id);
		SkillData sd = DatabaseManager.getSkillData(rdata.m_skill);
		string kpVal = DatabaseManager.getKpRider(rider.m_id, rider.m_lv, rider.m_plusKP).ToString();

		m_lvFontObj.text(DatabaseManager.getLvString(rider.m_id, rider.m_lv));
		m_kpFontObj.text(kpVal);
		// The rider layout has no speed text; clearing it removes one left over from an earlier
		// porter setup on this same object.
		m_speedFontObj = null;
		if (rider.m_plusKP != 0){
			m_kpFontObj.textAdd("(+" + rider.m_plusKP.ToString() + ")", new Color(0.9f, 0.9f, 0.0f));
		}

		if (m_itemSlotFontObj != null){
			m_itemSlotFontObj.text(rider.m_itemSlot.ToString());
		}

		// スキルLv/スキル発動量
		m_skillLvPFontObj.text(rider.m_skillLv.ToString() + "/" + sd.m_maxLv.ToString());
		// The required distance drops by 10 for each skill level above 1: with m_reqDist 100 and
		// skill level 3 it shows 80m, and at level 1 it shows m_reqDist unchanged.
		m_skillDistFontObj.text((sd.m_reqDist-(rider.m_skillLv-1)*10).ToString() + "m");

		// ネクストLv
		m_expNextObj = null;
		m_nextLvNumFontObj = null;
		// Cleared and rebuilt under the same rule as the porter panel, at the rider rows y 126 and
		// 128.
		if (m_rider.m_lv < DatabaseManager.getMaxLvIdR(m_rider.m_id) && !DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.LVUP)){
			m_expNextObj = new SS5AnimeObj();
			m_expNextObj.load("Graphics/UI/anim/detail.bytes");
			m_expNextObj.changeSeq((int)DatabaseManager.SS5DETAIL.COMMON_NEXT_LV);
			m_expNextObj.setTransXYZ(120.0f, 126.0f, 0.0f);
			m_expNextObj.setParentObj(this);

			int ne = DatabaseManager.getNextLvExp(m_rider.m_lv, m_rider.m_mdata.m_rarity, m_rider.m_exp);
			m_nextLvNumFontObj = new FontObj();
			m_nextLvNumFontObj.setTransXYZ(148.0f, 128.0f, 0.0f);
			m_nextLvNumFontObj.setSize(20);
			m_nextLvNumFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_nextLvNumFontObj.text(ne.ToString());
			m_nextLvNumFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_nextLvNumFontObj.setParentObj(m_baseObj);
		}

		// アビリティ
		m_abilityObj = new DetailAbilityObj();
		// Rebuilt on every call from the stored rider. This is the part that checkTouchAbility and
		// getTouchAbilityStr consult.
		m_abilityObj.setTransXYZ(-200.0f, -160.0f, 0.0f);
		m_abilityObj.setup(m_rider);
		m_abilityObj.setParentObj(m_baseObj);

		// アビリティヒントボタン
		m_hintButtonObj = null;
		// The hint button appears only while checkReleaseAll reports that not every ability is
		// released.
		if (!m_abilityObj.checkReleaseAll()){
			m_hintButtonObj = new MenuButtonObj();
			m_hintButtonObj.load("Graphics/UI/anim/detail.bytes");
			m_hintButtonObj.setTransXYZ(232.0f, -128.0f, 0.0f);
			m_hintButtonObj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_BTN, 1);								
			m_hintButtonObj.setSize(80.0f, 80.0f);
			m_hintButtonObj.regist("アビリティヒント");
			m_hintButtonObj.setParentObj(m_baseObj);
		}

		// レベルアップボタン
		m_lvUpButtonObj = null;
		if (m_rider.m_lv < DatabaseManager.getMaxLvIdR(m_rider.m_id) && !DetailSceneManager.checkNoUseFlag(DetailSceneManager.NO_USE.BUTTON_LVUP)){
			m_lvUpButtonObj = new MenuButtonObj();
			m_lvUpButtonObj.load("Graphics/UI/anim/detail.bytes");
			m_lvUpButtonObj.setTransXYZ(-32.0f, 122.0f, 0.0f);
			m_lvUpButtonObj.changeSeq2((int)DatabaseManager.SS5DETAIL.COMMON_BTN, 0);
			m_lvUpButtonObj.setSize(72.0f, 72.0f);
			m_lvUpButtonObj.regist("レベルアップ");
			m_lvUpButtonObj.setParentObj(m_baseObj);
		}
	}

	// アイテム用データセットアップ
	public void setup(BoxDataItem item){
		// Returns without touching any part when the item or its master data is missing, so
		// whatever the panel showed before remains. This overload builds its own layout and does
		// not set m_type, m_porter or m_rider.
		if (item == null){
			return;
		}
		if (item.m_mdata == null){
			return;
		}

		// Integer division by 10000000 keeps the leading digits of the id: 51234567 gives 5,
		// 61234567 gives 6, and any id below 10000000 gives 0.
		int itemMainId = item.m_id / 10000000;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_COMMON);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj(this);

		// The name and description frames, the equip mark and the type mark are parented to this
		// object, while the text objects are parented to m_baseObj.
		m_itemNameBaseObj = new SS5AnimeObj();
		m_itemNameBaseObj.load("Graphics/UI/anim/detail.bytes");
		m_itemNameBaseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_NAME);
		m_itemNameBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_itemNameBaseObj.setTransXYZ(128.0f, 80.0f, 0.0f);
		m_itemNameBaseObj.setParentObj(this);

		m_itemInstBaseObj = new SS5AnimeObj();
		m_itemInstBaseObj.load("Graphics/UI/anim/detail.bytes");
		m_itemInstBaseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_INST);
		m_itemInstBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_itemInstBaseObj.setTransXYZ(128.0f, -64.0f, 0.0f);
		m_itemInstBaseObj.setParentObj(this);

		m_itemEfObj = new SS5AnimeObj();
		m_itemEfObj.load("Graphics/UI/anim/detail.bytes");
		m_itemEfObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_EF, 0);
		m_itemEfObj.setUVSqueezeFlag(true, 1.0f);
		m_itemEfObj.setTransXYZ(-96.0f, 16.0f, 0.0f);
		m_itemEfObj.setParentObj(this);

		// アイテムアイコン
		m_itemIconObj = new TexObj();
		// The icon texture path comes from the item's full id, not from the leading digits.
		m_itemIconObj.load(PATH_TEX.DETAIL_ITEM(item.m_id));
		m_itemIconObj.setTransXYZ(-280.0f, 0.0f, 0.0f);
		m_itemIconObj.setSize(216, 216);
		m_itemIconObj.setTextureUV(0.0f, 0.15625f, 0.84375f, 1.0f);
		m_itemIconObj.setCentering(true);
		m_itemIconObj.setParentObj(this);

		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(-102.0f, 82.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.text(item.m_mdata.m_name);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameFontObj.setParentObj(m_baseObj);

		// 説明
		string getStr = item.m_mdata.m_inst.Replace("\\r\\n", "\n");
		getStr = getStr.Replace("\\n", "\n");
		m_itemExFontObj = new FontObj();
		m_itemExFontObj.setTransXYZ(-100.0f, -22.0f, 0.0f);
		m_itemExFontObj.setSize(22);
		m_itemExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_itemExFontObj.setSpaceOffsetY(4.0f);
		m_itemExFontObj.text(getStr);
		m_itemExFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_itemExFontObj.setParentObj(m_baseObj);

		// タイプ（消耗，コレクション）
		m_itemTypeObj = new SS5AnimeObj();
		m_itemTypeObj.load("Graphics/UI/anim/detail.bytes");
		// A leading value of 5 selects variant 0, 6 selects variant 1, and every other value
		// selects variant 2, the variant the special-item overload always uses.
		if (itemMainId == 5){
			m_itemTypeObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_TYPE, 0);			
		} else if (itemMainId == 6){
			m_itemTypeObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_TYPE, 1);						
		} else {
			m_itemTypeObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_TYPE, 2);									
		}
		m_itemTypeObj.setUVSqueezeFlag(true, 1.0f);
		m_itemTypeObj.setTransXYZ(-56.0f, 124.0f, 0.0f);
		m_itemTypeObj.setParentObj(this);


		// 残り使用回数
		if (itemMainId == 5 || itemMainId == 6){
			// Only items with a leading value of 5 or 6 get the use-count row, which shows m_tou
			// over the master data's m_tou, for example 3/5.
			m_itemUseCountObj = new SS5AnimeObj();
			m_itemUseCountObj.load("Graphics/UI/anim/detail.bytes");
			m_itemUseCountObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_EF, 3);
			m_itemUseCountObj.setUVSqueezeFlag(true, 1.0f);
			m_itemUseCountObj.setTransXYZ(192.0f, 16.0f, 0.0f);
			m_itemUseCountObj.setParentObj(this);

			m_itemUseCountFontObj = new FontObj();
			m_itemUseCountFontObj.setTransXYZ(248.0f, 18.0f, 0.0f);
			m_itemUseCountFontObj.setSize(20);
			m_itemUseCountFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			m_itemUseCountFontObj.text(item.m_tou + "/" + item.m_mdata.m_tou);
			m_itemUseCountFontObj.setPlacement(FontObj.PLACE.LEFT);
			m_itemUseCountFontObj.setParentObj(m_baseObj);
		}

	}

	// アイテム用データセットアップ（特殊アイテム）
	public void setup(BoxDataItemSp item){
		// Same layout as the BoxDataItem overload with the same early returns, but without the
		// use-count row and with the type mark fixed to variant 2.
		if (item == null){
			return;
		}
		if (item.m_mdata == null){
			return;
		}

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/detail.bytes");
		m_baseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_COMMON);
		m_baseObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_baseObj.setParentObj(this);

		m_itemNameBaseObj = new SS5AnimeObj();
		m_itemNameBaseObj.load("Graphics/UI/anim/detail.bytes");
		m_itemNameBaseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_NAME);
		m_itemNameBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_itemNameBaseObj.setTransXYZ(128.0f, 80.0f, 0.0f);
		m_itemNameBaseObj.setParentObj(this);

		m_itemInstBaseObj = new SS5AnimeObj();
		m_itemInstBaseObj.load("Graphics/UI/anim/detail.bytes");
		m_itemInstBaseObj.changeSeq((int)DatabaseManager.SS5DETAIL.ITEM_INST);
		m_itemInstBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_itemInstBaseObj.setTransXYZ(128.0f, -64.0f, 0.0f);
		m_itemInstBaseObj.setParentObj(this);

		m_itemEfObj = new SS5AnimeObj();
		m_itemEfObj.load("Graphics/UI/anim/detail.bytes");
		m_itemEfObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_EF, 0);
		m_itemEfObj.setUVSqueezeFlag(true, 1.0f);
		m_itemEfObj.setTransXYZ(-96.0f, 16.0f, 0.0f);
		m_itemEfObj.setParentObj(this);

		// アイテムアイコン
		m_itemIconObj = new TexObj();
		m_itemIconObj.load(PATH_TEX.DETAIL_ITEM(item.m_id));
		m_itemIconObj.setTransXYZ(-280.0f, 0.0f, 0.0f);
		m_itemIconObj.setSize(216, 216);
		m_itemIconObj.setTextureUV(0.0f, 0.15625f, 0.84375f, 1.0f);
		m_itemIconObj.setCentering(true);
		m_itemIconObj.setParentObj(this);

		// タイプ（特殊）
		m_itemTypeObj = new SS5AnimeObj();
		m_itemTypeObj.load("Graphics/UI/anim/detail.bytes");
		m_itemTypeObj.changeSeq2((int)DatabaseManager.SS5DETAIL.ITEM_TYPE, 2);									
		m_itemTypeObj.setUVSqueezeFlag(true, 1.0f);
		m_itemTypeObj.setTransXYZ(-56.0f, 124.0f, 0.0f);
		m_itemTypeObj.setParentObj(this);

		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(-102.0f, 82.0f, 0.0f);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.text(item.m_mdata.m_name);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameFontObj.setParentObj(m_baseObj);

		// 説明
		string getStr = item.m_mdata.m_inst.Replace("\\r\\n", "\n");
		getStr = getStr.Replace("\\n", "\n");
		m_itemExFontObj = new FontObj();
		m_itemExFontObj.setTransXYZ(-100.0f, -22.0f, 0.0f);
		m_itemExFontObj.setSize(22);
		m_itemExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_itemExFontObj.setSpaceOffsetY(4.0f);
		m_itemExFontObj.text(getStr);
		m_itemExFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_itemExFontObj.setParentObj(m_baseObj);
	}

	// 能力にタッチしたかチェック
	public bool checkTouchAbility(){
		// Returns false when no ability part was built, and only setup(BoxDataRider) builds one.
		if (m_abilityObj == null){
			return false;
		}

		return m_abilityObj.checkTouchAbility();
	}
	// タッチされた能力の情報を取得
	public string getTouchAbilityStr(){
		// Returns null when no ability part exists; otherwise returns whatever the ability part
		// reports for the touched ability.
		if (m_abilityObj == null){
			return null;
		}

		return m_abilityObj.getTouchAbilityStr();
	}

	// データ更新により表示を変更する
	public void updataPW(){
		// DelayCount accumulates across the checks below so that each notification starts after
		// the previous one: an effect gets the count reached so far as its delay, then the count
		// grows by 10, 20, 30 or 65. The experience gauge is rebuilt at the very end, because
		// setup does not build it.
		int DelayCount = 0;

		if (m_porter != null){
			// Rebuilds every porter part from m_porter, so the texts already show the new values;
			// m_effectObjList is not cleared and keeps any running effects. On the first call the
			// snapshot is copied from the current data, so no difference is found and no effect is
			// queued.
			setup(m_porter);
			if (m_porterOld == null){
				m_porterOld = m_porter.getCopy();
			}

			// レベルアップ
			if (m_porter.m_lv != m_porterOld.m_lv){
				// レベルアップの文字を追加
				DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
				// The level effect is parented to the level text, is the only porter effect with
				// no setDelay call, and plays sound effect 12.
				obj.load("Graphics/UI/anim/notification.bytes");
				obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.FADE_LVUP);
				obj.setParentObj(m_lvFontObj);
				m_effectObjList.Add(obj);
				DelayCount += 20;
				StSound.playSe(12);
			}

			// アイテムスロットチェック
			if (m_porter.m_itemSlot != m_porterOld.m_itemSlot){
				DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
				obj.load("Graphics/UI/anim/notification.bytes");
				obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.FADE_ITEM_SLOT);
				obj.setTransX(-128.0f);
				obj.setParentObj(m_itemSlotFontObj);
				// Example trace: a level change plus a new item slot gives the level effect no
				// delay and this one delay 20, leaving DelayCount at 40 for the ability checks.
				obj.setDelay(DelayCount, 12);
				m_effectObjList.Add(obj);
				DelayCount += 20;
			}

			// 特性チェック
			int nowAbilityState = m_porter.getAbilityState();
			int oldAbilityState = m_porterOld.getAbilityState();
			// Only these transitions queue effects: 0 to 1 and 3 to 2 each add one
			// SUCCESS_CHARA_GET, 1 to 2 adds one SUCCESS_CHARA_WHITE, and 0 to 2 adds both in
			// sequence. Any other change, including a move back to 0, adds nothing.
			if (nowAbilityState != oldAbilityState){
				if (oldAbilityState == 0){
					if (nowAbilityState == 1){
						DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
						obj.load("Graphics/UI/anim/notification.bytes");
						obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_CHARA_GET);
						obj.setTransXYZ(144.0f, 0.0f, 0.0f);
						obj.setParentObj(m_charaExFontObj);
						obj.setDelay(DelayCount, 12);
						m_effectObjList.Add(obj);
						DelayCount += 20;
					} else if (nowAbilityState == 2){
						DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
						obj.load("Graphics/UI/anim/notification.bytes");
						obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_CHARA_GET);
						obj.setTransXYZ(144.0f, 0.0f, 0.0f);
						obj.setParentObj(m_charaExFontObj);
						obj.setDelay(DelayCount, 12);
						m_effectObjList.Add(obj);
						// The gap before the second effect is 65 rather than 20: starting from 0,
						// GET starts at 0 and WHITE at 65, and DelayCount ends at 85.
						DelayCount += 65;

						obj = new DetailDelayAnimeObj();
						obj.load("Graphics/UI/anim/notification.bytes");
						obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_CHARA_WHITE);
						obj.setTransXYZ(144.0f, 0.0f, 0.0f);
						obj.setParentObj(m_charaExFontObj);
						obj.setDelay(DelayCount, 12);
						m_effectObjList.Add(obj);
						DelayCount += 20;
					}
				} else if (oldAbilityState == 1){
					if (nowAbilityState == 2){
						DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
						obj.load("Graphics/UI/anim/notification.bytes");
						obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_CHARA_WHITE);
						// This effect keeps its default position, unlike the other effects on the
						// characteristic text, which are moved 144 units right.
						obj.setParentObj(m_charaExFontObj);
						obj.setDelay(DelayCount, 12);
						m_effectObjList.Add(obj);
						DelayCount += 20;
					}
				} else if (oldAbilityState == 3){
					if (nowAbilityState == 2){
						DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
						obj.load("Graphics/UI/anim/notification.bytes");
						obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_CHARA_GET);
						obj.setTransXYZ(144.0f, 0.0f, 0.0f);
						obj.setParentObj(m_charaExFontObj);
						obj.setDelay(DelayCount, 12);
						m_effectObjList.Add(obj);
						DelayCount += 20;
					}
				}
			}

			// 表示キャラのデータをoldDataとして保存
			m_porterOld = m_porter.getCopy();

		} else if (m_rider != null){
			// Rider branch, reached only when m_porter is null. The ability values and counts are
			// read before any effect is added; on the first call they come from the fresh
			// snapshot, so equal values queue nothing.
			setup(m_rider);
			if (m_riderOld == null){
				m_riderOld = m_rider.getCopy();
			}

			int oldActiveAbility = m_riderOld.getAbilityActive();
			int nowActiveAbility = m_rider.getAbilityActive();
			int oldAbilityListCount = m_riderOld.getAbilityList(true).Count;
			int nowAbilityListCount = m_rider.getAbilityList(true).Count;

			// レベルアップ
			if (m_riderOld != null){
				if (m_rider.m_lv != m_riderOld.m_lv){
					// レベルアップの文字を追加
					DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
					obj.load("Graphics/UI/anim/notification.bytes");
					obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.FADE_LVUP);
					obj.setParentObj(m_lvFontObj);
					// Unlike the porter branch, the rider's level effect gets an explicit delay
					// and advances the count by only 10, so a following item-slot effect starts 10
					// after it.
					obj.setDelay(DelayCount, -1);
					m_effectObjList.Add(obj);
					DelayCount += 10;
					StSound.playSe(12);
				}
			}

			// アイテムスロットチェック
			if (m_rider.m_itemSlot != m_riderOld.m_itemSlot){
				DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
				obj.load("Graphics/UI/anim/notification.bytes");
				obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.FADE_ITEM_SLOT);
				obj.setTransX(-128.0f);
				obj.setDelay(DelayCount, 12);
				obj.setParentObj(m_itemSlotFontObj);
				m_effectObjList.Add(obj);
				DelayCount += 20;
			}

			// スキルレベル
			if (m_riderOld.m_skillLv != m_rider.m_skillLv){
				// A changed skill level queues one effect on the skill level text and pushes later
				// effects back by 30.
				DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
				obj.load("Graphics/UI/anim/notification.bytes");
				obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_SKILL_LVUP);
				obj.setParentObj(m_skillLvPFontObj);
				obj.setDelay(DelayCount, 12);
				m_effectObjList.Add(obj);
				DelayCount += 30;
			}

			// アビリティチェック（能力追加）
			if (m_rider.m_ability != m_riderOld.m_ability){
				// One effect per ability gained, each shifted 78 units per slot past the old
				// count: going from 1 to 3 places them at x 78 and 156, with delays 65 apart. A
				// decrease makes the bound negative, so the loop runs zero times.
				for(int i=0; i<m_rider.m_ability - m_riderOld.m_ability; i++){
					DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
					obj.load("Graphics/UI/anim/notification.bytes");
					obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_ABILITY_ML);
					obj.setTransX(78.0f * (m_riderOld.m_ability+i));
					obj.setParentObj(m_abilityObj);
					obj.setDelay(DelayCount, 12);
					m_effectObjList.Add(obj);
					DelayCount += 65;
				}
			}

			if (nowAbilityListCount != oldAbilityListCount){
				// Same pattern for the count from getAbilityList(true), using the normal variant;
				// these slots are offset from the old list count rather than from m_ability.
				for(int i=0; i<nowAbilityListCount - oldAbilityListCount; i++){
					DetailDelayAnimeObj obj = new DetailDelayAnimeObj();
					obj.load("Graphics/UI/anim/notification.bytes");
					obj.changeSeq((int)DatabaseManager.SS5NOTIFICATION.SUCCESS_ABILITY_NORMAL);
					obj.setTransX(78.0f * (oldAbilityListCount+i));
					obj.setParentObj(m_abilityObj);
					obj.setDelay(DelayCount, 12);
					m_effectObjList.Add(obj);
					DelayCount += 65;
				}
			}

			// 表示キャラのデータをoldDataとして保存
			m_riderOld = m_rider.getCopy();
		}

		// 経験値ゲージ
		setupExpGauge();
	}
}
