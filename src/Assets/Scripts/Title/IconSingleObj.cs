/*
 * Shows one 108-pixel list icon bound by a setup call to a porter, rider, item or special-item
 * record; where several are checked, porter comes first, then rider, item and special item. Setup
 * methods load the texture through addIcon and attach overlay parts parented to this icon. exec
 * places the icon, converts it to a camera-relative position and keeps m_drawFlag set only inside
 * the m_drawBottom..m_drawTop band, advancing parts only then. draw is empty, so the owner calls
 * drawIcon, drawAttach and drawCommon, which each skip culled icons. updataSelect rebuilds
 * overlays and selectability for the current list mode.
 */
using UnityEngine;

public class IconSingleObj : IconTexObj
{
	public bool m_drawFlag;

	/// <summary>
	/// This is the visible band in camera-relative y, and setDrawAreaTB can replace it. exec culls
	/// the icon when its centre y is above m_drawTop or below m_drawBottom.
	/// </summary>
	public float m_drawTop = DisplayPos.TOP - 100.0f + 54.0f;
	public float m_drawBottom = DisplayPos.BOTTOM - 54.0f;

	/// <summary>
	/// The remove and empty slots are set by their own setup methods, and updataSelect handles them
	/// before any record logic.
	/// </summary>
	public bool m_removeIconFlag;
	public bool m_emptyIconFlag;

	/// <summary>
	/// Position in the owning list, passed to ListSceneManager.checkNoSelectNum to decide whether
	/// the icon is blocked.
	/// </summary>
	public int m_listNum;

	/// <summary>
	/// Holds 0 or 1 to record which special-item setup ran, so that updataCommon can repeat the
	/// same one.
	/// </summary>
	public int m_itemMaterialFlag;

	/// <summary>
	/// Recomputed by updataSelect; when it is false the icon is tinted 0.4 grey.
	/// </summary>
	public bool m_selectOkFlag = true;

	/// <summary>
	/// The id given to setupSimple, which getID returns when no record is bound.
	/// </summary>
	public int m_simpleID;

	/// <summary>
	/// Counts consecutive frames the finger stays on the icon; checkLongTouch resets it on a drag
	/// or when the touch leaves.
	/// </summary>
	public int m_holdTime;

	public IconAttachAnimeObj	m_lockObj;
	public IconAttachAnimeObj	m_highLightObj;

	//lv
	public IconPartsLvObj		m_partsLvObj;
	//num
	public IconPartsNumObj		m_partsNumObj;
	public IconPartsObj		m_partsSelectObj;
	public IconPartsObj		m_partsUseObj;
	public IconPartsObj		m_partsNewObj;
	public IconPartsObj		m_partsLockObj;

	protected SS5AnimePlayer[]		m_masterPlayer;
	protected NumObj	m_lvNumObj;

	protected BoxDataPorter m_porterBox;
	protected BoxDataRider m_riderBox;
	protected BoxDataItem m_itemBox;
	protected BoxDataItemSp m_itemSpBox;

	/// <summary>
	/// Camera-relative centre, recomputed every exec; culling compares its y against the band.
	/// </summary>
	public Vector2 m_scPos = new Vector2();

	public IconSingleObj()
	{
	}

	public override void init()
	{
		base.init();
	}

	public override void exec()
	{
		// The parent contributes only its translation column, so its scale or rotation does not
		// carry into this icon.
		m_mat = StMath.createMat44TS(m_trans, m_scale);
		
		if (m_parentObj != null)
		{
			Matrix4x4 pmat = m_parentObj.getMatrix();
			m_mat.m03 += pmat.m03;
			m_mat.m13 += pmat.m13;
			m_mat.m23 += pmat.m23;
		}

		calcColor();

		m_scPos.Set(m_mat.m03, m_mat.m13);
		if (CameraManager.m_traseCamera != null)
		{
			m_scPos.x -= CameraManager.m_traseCamera.transform.position.x;
			m_scPos.y -= CameraManager.m_traseCamera.transform.position.y;
		}

		// When culled, exec returns before the parts update, and the draw methods skip this icon
		// for the frame.
		m_drawFlag = true;
		if (m_drawTop < m_scPos.y)
		{
			m_drawFlag = false;
			return;
		}
		if (m_drawBottom > m_scPos.y)
		{
			m_drawFlag = false;
			return;
		}

		if (m_lvNumObj != null)
		{
			m_lvNumObj.exec();
		}
		
		if (m_lockObj != null)
		{
			m_lockObj.exec();
		}

		if (m_highLightObj != null)
		{
			m_highLightObj.exec();
		}

		if(m_partsLvObj != null){
			m_partsLvObj.exec();
		}
		if(m_partsNumObj != null){
			m_partsNumObj.exec();
		}
		if(m_partsSelectObj != null){
			m_partsSelectObj.exec();
		}
		if(m_partsUseObj != null){
			m_partsUseObj.exec();
		}
		if(m_partsNewObj != null){
			m_partsNewObj.exec();
		}
		if(m_partsLockObj != null){
			m_partsLockObj.exec();
		}
	}

	public override void draw()
	{
	}
	
	public override void exit()
	{
		base.exit();
	}

	/// <summary>
	/// The draw methods read m_drawFlag, so exec must run in the same frame before drawIcon,
	/// drawAttach or drawCommon.
	/// </summary>
	public void drawIcon()
	{
		if (!m_drawFlag)
		{
			return;
		}
		base.draw();
	}
	public void drawAttach()
	{
		if (!m_drawFlag)
		{
			return;
		}
		if (m_highLightObj != null)
		{
			m_highLightObj.draw();
		}
	}
	/// <summary>
	/// Parts are drawn in a fixed order with lock last, so the lock overlay ends up on top of the
	/// others.
	/// </summary>
	public void drawCommon()
	{
		if(!m_drawFlag){
			return;
		}

		if(m_partsLvObj != null){
			m_partsLvObj.draw();
		}
		if(m_partsNumObj != null){
			m_partsNumObj.draw();
		}
		if(m_partsSelectObj != null){
			m_partsSelectObj.draw();
		}
		if(m_partsUseObj != null){
			m_partsUseObj.draw();
		}
		if(m_partsNewObj != null){
			m_partsNewObj.draw();
		}
		if(m_partsLockObj != null){
			m_partsLockObj.draw();
		}
	}
	/// <summary>
	/// Draws only the lock part and does not consult m_drawFlag.
	/// </summary>
	public void drawParts(){
		if(m_partsLockObj != null){
			m_partsLockObj.draw();
		}
	}

	public void setNum(int num)
	{
		m_listNum = num;
	}

	public int getNum()
	{
		return m_listNum;
	}

	/// <summary>
	/// The id-only setup shows level 1 and always adds the lock; the record overload adds the lock
	/// only when m_lock is 1.
	/// </summary>
	public virtual void setupP(int id)
	{
		addIcon(PATH_TEX.ICON_PORTER(id));
		addLock();
		addLv(1, DatabaseManager.getMaxLvIdP(id));
	}
	/// <summary>
	/// Storing the record here is what updataCommon, updataSelect and the getters rely on later.
	/// </summary>
	public virtual void setupP(BoxDataPorter boxP)
	{
		m_porterBox = boxP;
		addIcon(PATH_TEX.ICON_PORTER(m_porterBox.m_id));
		addLv(m_porterBox.m_lv, DatabaseManager.getMaxLvIdP(m_porterBox.m_id));
		if (m_porterBox.m_lock == 1) {
			addLock ();
		}
	}
	/// <summary>
	/// m_gValue 0 passes the literal path "non" to addIcon, which loads its fallback texture when
	/// that path is not found. A value of 2 darkens the icon to 0.2, and any other value shows it
	/// normally. Shown entries whose id collectionCheckDetailInP does not report get the new mark.
	/// </summary>
	public virtual void setupCollectionP(BoxDataPorter boxP)
	{
		m_porterBox = boxP;
		if(boxP.m_gValue == 0){
			addIcon("non");
		}else{
			addIcon(PATH_TEX.ICON_PORTER(m_porterBox.m_id));
			if(boxP.m_gValue == 2){
				setColor(0.2f, 0.2f, 0.2f, 1.0f);
			}

			if(!LocalSaveData.collectionCheckDetailInP(m_porterBox.m_id)){
				addNew();
			}
		}
	}

	public virtual void setupR(int id)
	{
		addIcon(PATH_TEX.ICON_RIDER(id));
		addLv(1, DatabaseManager.getMaxLvIdR(id));
	}
	public virtual void setupR(BoxDataRider boxR)
	{
		m_riderBox = boxR;
		addIcon(PATH_TEX.ICON_RIDER(m_riderBox.m_id));
		addLv(m_riderBox.m_lv, DatabaseManager.getMaxLvIdR(m_riderBox.m_id));
		if (m_riderBox.m_lock == 1) {
			addLock ();
		}
	}
	public virtual void setupCollectionR(BoxDataRider boxR)
	{
		m_riderBox = boxR;
		if(boxR.m_gValue == 0){
			addIcon("non");

		}else{
			addIcon(PATH_TEX.ICON_RIDER(m_riderBox.m_id));
			if(boxR.m_gValue == 2){
				setColor(0.2f, 0.2f, 0.2f, 1.0f);
			}

			if(!LocalSaveData.collectionCheckDetailInR(m_riderBox.m_id)){
				addNew();
			}
		}
	}

	public virtual void setupItem(int id)
	{
		addIcon(PATH_TEX.ICON_ITEM(id));
	}
	public virtual void setupItem(BoxDataItem boxI)
	{
		m_itemBox = boxI;
		addIcon(PATH_TEX.ICON_ITEM(m_itemBox.m_id));
	}
	public virtual void setupItemSp(int id)
	{
		addIcon(PATH_TEX.ICON_ITEM(id));
	}
	/// <summary>
	/// The material flag is stored so that updataCommon later reruns this overload and not the
	/// material one.
	/// </summary>
	public virtual void setupItemSp(BoxDataItemSp boxI)
	{
		m_itemMaterialFlag = 0;
		m_itemSpBox = boxI;
		addIcon(PATH_TEX.ICON_ITEM(m_itemSpBox.m_id));
		addNum(boxI.m_num);
	}
	public virtual void setupItemSpMaterial(BoxDataItemSp boxI)
	{
		m_itemMaterialFlag = 1;
		m_itemSpBox = boxI;
		addIcon(PATH_TEX.ICON_ITEM(m_itemSpBox.m_id));
		addNum(boxI.m_num);
	}
	/// <summary>
	/// The texture family comes from id / 10000000: 1 selects porter, 2 selects rider, and anything
	/// else selects item. For example, 20000123 / 10000000 = 2, so the rider path is used; an id
	/// below 10000000 gives 0 and falls to item.
	/// </summary>
	public virtual void setupSimple(int id)
	{
		m_simpleID = id;

		int kind = id / 10000000;
		if(kind == 1){
			addIcon(PATH_TEX.ICON_PORTER(id));
		}else if(kind == 2){
			addIcon(PATH_TEX.ICON_RIDER(id));
		}else{
			addIcon(PATH_TEX.ICON_ITEM(id));
		}

	}

	/// <summary>
	/// Drops the level, count, select, used and lock parts, then reruns the setup for the bound
	/// record, which re-adds whatever parts that setup creates. The new and highlight parts are not
	/// cleared here. With no record bound, the icon is left without those parts.
	/// </summary>
	public virtual void updataCommon()
	{
		m_partsLvObj = null;
		m_partsNumObj = null;
		m_partsSelectObj = null;
		m_partsUseObj = null;
		m_partsLockObj = null;
		if(m_porterBox != null){
			setupP(m_porterBox);
		}else if(m_riderBox != null){
			setupR(m_riderBox);
		}else if(m_itemBox != null){
			setupItem(m_itemBox);
		}else if(m_itemSpBox != null){
			if(m_itemMaterialFlag == 0){
				setupItemSp(m_itemSpBox);
			}else{
				setupItemSpMaterial(m_itemSpBox);
			}
		}
	}

	public virtual void setupSimpleP(int id)
	{
		addIcon(PATH_TEX.ICON_PORTER(id));
	}
	public virtual void setupSimpleR(int id)
	{
		addIcon(PATH_TEX.ICON_RIDER(id));
	}

	/// <summary>
	/// m_kind 1 selects the porter path, 2 the rider path, and any other value the item path.
	/// </summary>
	public virtual void setupReceiveBox(ReceiveItem r)
	{
		if(r.m_kind == 1){
			addIcon(PATH_TEX.ICON_PORTER(r.m_id));
		}else if(r.m_kind == 2){
			addIcon(PATH_TEX.ICON_RIDER(r.m_id));
		}else{
			addIcon(PATH_TEX.ICON_ITEM(r.m_id));
		}
	}

	public void setupEmptyIcon()
	{
		m_emptyIconFlag = true;
		addIcon("Graphics/UI/tex/icon_00000004.png");
	}
	/// <summary>
	/// Greyed to 0.5 when m_orgRunNum is 0, or when the team and run being edited equal the user's
	/// home team and run.
	/// </summary>
	public void setupRemoveIconPR()
	{
		m_removeIconFlag = true;
		addIcon("Graphics/UI/tex/icon_00000001.png");
		if(ListSceneManager.m_orgRunNum == 0){
			setColor(0.5f, 0.5f, 0.5f, 1.0f);
		}
		if(ListSceneManager.m_orgTeamNum == UserInfo.getHomePRTeam() &&
		   ListSceneManager.m_orgRunNum == UserInfo.getHomePRTeamRun()){
			setColor(0.5f, 0.5f, 0.5f, 1.0f);
		}
		
	}
	public void setupRemoveIconItem()
	{
		m_removeIconFlag = true;
		addIcon("Graphics/UI/tex/icon_00000001.png");
	}

	/// <summary>
	/// A path that FilePackerManager does not find is swapped for a fallback texture before
	/// loading. Size, UV crop and centring are then applied identically for every icon.
	/// </summary>
	public virtual void addIcon(string path)
	{
		string setPath = path;
		if(FilePackerManager.checkExist(setPath) == false){
			setPath = "Graphics/UI/tex/icon_00000002.png";
		}
		load(setPath);
		setSize(108, 108);
		setTextureUV(0, 0.15625f, 0.84375f, 1.0f);
		setCentering(true);
	}

	/// <summary>
	/// Each add method replaces any previous part of its kind. Offsets are relative to the icon
	/// centre, so the level part sits 40 units below it.
	/// </summary>
	public virtual void addLv(int lv, int max){
		m_partsLvObj = new IconPartsLvObj();
		m_partsLvObj.setTransXYZ(0, -40, 0);
		m_partsLvObj.setupLv(lv, max);
		m_partsLvObj.setParentObj(this);
	}
	public virtual void colorLv(float r, float g, float b, float a){
		if(m_partsLvObj == null){
			return;
		}
		m_partsLvObj.setColor(r, g, b, a);
	}
	/// <summary>
	/// Uses the same -40 offset as the level part, so both would overlap if both were added.
	/// </summary>
	public virtual void addNum(int num){
		m_partsNumObj = new IconPartsNumObj();
		m_partsNumObj.setTransXYZ(0, -40, 0);
		m_partsNumObj.setupNum(num);
		m_partsNumObj.setParentObj(this);
	}
	public virtual void removeNum(){
		m_partsNumObj = null;
	}

	/// <summary>
	/// Places the lock 40 units right of and 40 units above the centre.
	/// </summary>
	public virtual void addLock(){
		m_partsLockObj = new IconPartsObj();
		m_partsLockObj.setTransXYZ(40, 40, 0);
		m_partsLockObj.changeSeq(3, 0);
		m_partsLockObj.setParentObj(this);
	}
	/// <summary>
	/// The select, used and new parts all take IconListObj.m_newColor as their colour reference.
	/// </summary>
	public virtual void addSelect(){
		m_partsSelectObj = new IconPartsObj();
		m_partsSelectObj.setTransXYZ(0, 0, 0);
		m_partsSelectObj.changeSeq(2, 3);
		m_partsSelectObj.setParentObj(this);
		m_partsSelectObj.setColorReference(IconListObj.m_newColor);
	}
	public virtual void addUsed(){
		m_partsUseObj = new IconPartsObj();
		m_partsUseObj.setTransXYZ(0, 0, 0);
		m_partsUseObj.changeSeq(2, 4);
		m_partsUseObj.setParentObj(this);
		m_partsUseObj.setColorReference(IconListObj.m_newColor);
	}
	public virtual void addNew(){
		m_partsNewObj = new IconPartsObj();
		m_partsNewObj.setTransXYZ(0, 48, 0);
		m_partsNewObj.changeSeq(2, 2);
		m_partsNewObj.setParentObj(this);
		m_partsNewObj.setColorReference(IconListObj.m_newColor);
	}
	public virtual void removeNew(){
		m_partsNewObj = null;
	}

	public virtual void addHighLight(SS5AnimePlayer player)
	{
		m_highLightObj = new IconAttachAnimeObj();
		m_highLightObj.setAnimePlayer(player);
		m_highLightObj.setTransXYZ(0, 0, 0);
		m_highLightObj.setParentObj(this);
	}

	/// <summary>
	/// t must be greater than b in camera-relative y; otherwise exec culls every icon.
	/// </summary>
	public void setDrawAreaTB(float t, float b)
	{
		m_drawTop = t;
		m_drawBottom = b;
	}

	public bool getDrawFlag()
	{
		return m_drawFlag;
	}

	/// <summary>
	/// True when no record is bound, as with the empty, remove, simple and id-only icons.
	/// </summary>
	public bool checkRemoveIcon()
	{
		if(m_porterBox == null && 
		   m_riderBox == null && 
		   m_itemBox == null && 
		   m_itemSpBox == null){
			return true;
		}
		return false;
	}

	public BoxDataPorter getPorterBox()
	{
		return m_porterBox;
	}

	public BoxDataRider getRiderBox()
	{
		return m_riderBox;
	}

	public BoxDataItem getItemBox()
	{
		return m_itemBox;
	}
	public BoxDataItemSp getItemSpBox()
	{
		return m_itemSpBox;
	}

	/// <summary>
	/// Recomputes overlays and m_selectOkFlag for the list mode in type, then tints the icon white
	/// when selectable or 0.4 grey otherwise. Types 0 and 4 run the team check, 6 adds the power-up
	/// check first, 1 and 5 run material selection, 2 runs selling, 3 only adds the used mark, and
	/// 10 stops after resetting the flag.
	/// </summary>
	public void updataSelect(int type = 0)
	{
		if(m_emptyIconFlag == true){
			return;
		}
		// The remove icon can only be greyed here; this method returns before it could be set back
		// to white.
		if(m_removeIconFlag == true){
			if(ListSceneManager.checkNoSelectNum(m_listNum) == true){
				m_selectOkFlag = false;
				setColor(0.4f, 0.4f, 0.4f, 1.0f);
			}
			return;
		}

		m_selectOkFlag = true;

		// Type 10 returns before updataCommon, so the existing overlays and tint are kept.
		if(type == 10){
			//なし
			return;
		}

		updataCommon();

		if(m_porterBox != null){
			// A positive record time later than the saved list timestamp adds the new mark, and a
			// time of 0 never does. For example, time 500 against a saved 400 marks the icon,
			// while a saved 500 does not.
			if(m_porterBox.m_time > 0 && LocalSaveData.SAVE_DATA_TIMESTAMP.ListPorter < m_porterBox.m_time){
				addNew();
			}
		}else if(m_riderBox != null){
			if(m_riderBox.m_time > 0 && LocalSaveData.SAVE_DATA_TIMESTAMP.ListRider < m_riderBox.m_time){
				addNew();
			}
		}else if(m_itemBox != null){
			if(m_itemBox.m_time > 0 && LocalSaveData.SAVE_DATA_TIMESTAMP.ListItem < m_itemBox.m_time){
				addNew();
			}
		}else if(m_itemSpBox != null){
			if(m_itemSpBox.m_time > 0 && LocalSaveData.SAVE_DATA_TIMESTAMP.ListItemSp < m_itemSpBox.m_time){
				addNew();
			}
		}

		// A box id blocked by the list scene makes the icon unselectable; item records are also
		// checked against the blocked material ids.
		if(m_porterBox != null){
			if(ListSceneManager.checkNoSelectBoxID(m_porterBox.m_boxID) == true){
				m_selectOkFlag = false;
			}
		}else if(m_riderBox != null){
			if(ListSceneManager.checkNoSelectBoxID(m_riderBox.m_boxID) == true){
				m_selectOkFlag = false;
			}
		}else if(m_itemBox != null){
			if(ListSceneManager.checkNoSelectBoxID(m_itemBox.m_boxID) == true){
				m_selectOkFlag = false;
			}
			if(ListSceneManager.checkNoSelectMaterialIDList(m_itemBox.m_id) == true){
				m_selectOkFlag = false;
			}
		}


		// Only types 1, 2 and 5 pass false, so in those modes an icon already placed in a team
		// also becomes unselectable; in the other modes it only gets the used mark.
		if(type == 0){
			updataIconOrganaization(true);
		}else if(type == 6){
			updataPowerUpImpossible();
			updataIconOrganaization(true);
		}else if(type == 1){
			//強化のマテリアル選択画面時
			updataIconSelectMaterial();
			updataIconPowerUpTarget();
			updataIconOrganaization(false);
		}else if(type == 4){
			updataIconOrganaization(true);
		}else if(type == 5){
			//進化のマテリアル選択画面時
			updataIconSelectMaterialEvol();
			updataIconOrganaization(false);
		}else if(type == 2){
			//売却
			updataIconSelectSell();
			updataIconOrganaization(false);
		}else if(type == 3){
			//使用中表示だけ
			if(m_porterBox != null){
				if(ListSceneManager.checkNoSelectBoxID(m_porterBox.m_boxID) == true){
					addUsed();
				}
			}else if(m_riderBox != null){
				if(ListSceneManager.checkNoSelectBoxID(m_riderBox.m_boxID) == true){
					addUsed();
				}
			}else if(m_itemBox != null){
				if(ListSceneManager.checkNoSelectBoxID(m_itemBox.m_boxID) == true){
					addUsed();
				}
			}
		}

		// Checked after every per-type step, so a blocked list index always ends unselectable.
		if(ListSceneManager.checkNoSelectNum(m_listNum) == true){
			m_selectOkFlag = false;
		}

		if(m_selectOkFlag == true){
			setColor(1.0f, 1.0f, 1.0f, 1.0f);
		}else{
			setColor(0.4f, 0.4f, 0.4f, 1.0f);
		}
	}
	/// <summary>
	/// Only porters and riders are checked; items keep the flag they already had.
	/// </summary>
	public void updataPowerUpImpossible()
	{
		if(m_porterBox != null){
			if(m_porterBox.checkPowerUp() == false){
				m_selectOkFlag = false;
			}
		}else if(m_riderBox != null){
			if(m_riderBox.checkPowerUp() == false){
				m_selectOkFlag = false;
			}
		}
	}
	/// <summary>
	/// Clears any earlier select mark, then marks the icon when its record is already in the
	/// power-up material list. Locked porters and riders can still be marked but cannot be
	/// selected.
	/// </summary>
	public void updataIconSelectMaterial()
	{
		bool addOk = false;
		m_partsSelectObj = null;
		if(m_porterBox != null){
			if(m_porterBox.m_lock == 1){
				m_selectOkFlag = false;
			}
			
			if(ListSceneManager.checkInPowerUpMaterial(m_porterBox) == true){
				addOk = true;
			}
		}else if(m_riderBox != null){
			if(m_riderBox.m_lock == 1){
				m_selectOkFlag = false;
			}
			
			if(ListSceneManager.checkInPowerUpMaterial(m_riderBox) == true){
				addOk = true;
			}
		}else if(m_itemBox != null){
			if(ListSceneManager.checkInPowerUpMaterial(m_itemBox) == true){
				addOk = true;
			}
		}else if(m_itemSpBox != null){
			if(ListSceneManager.checkInPowerUpMaterial(m_itemSpBox) == true){
				addOk = true;
			}

			//スピード上限まで上げてたら強化玉はダメ
			if(m_itemSpBox.m_id == 30090101){
				// For this id only a porter target is checked; the limit is a plus value of 50 or
				// more.
				if(ListSceneManager.m_powerUpTarget.m_porter != null){
					if(ListSceneManager.m_powerUpTarget.m_porter.m_plusSpeed >= 50){
						m_selectOkFlag = false;
					}
				}
			}else if(m_itemSpBox.m_id == 30090601){
				if(ListSceneManager.m_powerUpTarget.m_porter != null){
					if(ListSceneManager.m_powerUpTarget.m_porter.m_plusKP >= 50){
						m_selectOkFlag = false;
					}
				}else if(ListSceneManager.m_powerUpTarget.m_rider != null){
					if(ListSceneManager.m_powerUpTarget.m_rider.m_plusKP >= 50){
						m_selectOkFlag = false;
					}
				}
			}
		}

		//チェックされているものはマークつけるんだゾ
		if(addOk == true){
			addSelect();
		}
	}
	/// <summary>
	/// Leaves unselectable icons grey. Selectable ones turn grey while
	/// checkPowerUpMaterialTotalListKindMax is true and white otherwise.
	/// </summary>
	public void updataIconSelectMaterialCount()
	{
		if(m_selectOkFlag == false){
			return;
		}
		
		if(ListSceneManager.checkPowerUpMaterialTotalListKindMax() == true){
			setColor(0.4f, 0.4f, 0.4f, 1.0f);
		}else{
			setColor(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
	/// <summary>
	/// Unlike material selection for power-up, a record already chosen as evolution material is
	/// both marked and made unselectable. Only porters and riders are handled.
	/// </summary>
	public void updataIconSelectMaterialEvol()
	{
		bool addOk = false;
		if(m_porterBox != null){
			if(m_porterBox.m_lock == 1){
				m_selectOkFlag = false;
			}else if(ListSceneManager.checkSelectEvolMaterialP(m_porterBox.m_boxID) == true){
				m_selectOkFlag = false;
				addOk = true;
			}
		}else if(m_riderBox != null){
			if(m_riderBox.m_lock == 1){
				m_selectOkFlag = false;
			}else if(ListSceneManager.checkSelectEvolMaterialR(m_riderBox.m_boxID) == true){
				m_selectOkFlag = false;
				addOk = true;
			}
		}
		

		//チェックされているものはマークつけるんだゾ
		if(addOk == true){
			addSelect();
		}
	}

	/// <summary>
	/// Compares box ids with the current power-up target, so the target itself cannot be picked as
	/// its own material.
	/// </summary>
	public void updataIconPowerUpTarget()
	{
		if(m_porterBox != null){
			if(m_porterBox.m_boxID == ListSceneManager.m_powerUpTarget.m_porter.m_boxID){
				m_selectOkFlag = false;
			}
		}else if(m_riderBox != null){
			if(m_riderBox.m_boxID == ListSceneManager.m_powerUpTarget.m_rider.m_boxID){
				m_selectOkFlag = false;
			}
		}
	}

	/// <summary>
	/// Scans UserInfo.TEAM_MAX teams by 4 slots for this record's box id; the first match adds the
	/// used mark and returns. Items match any of a pair's two porter-item or two rider-item box
	/// numbers. Special items are never looked up.
	/// </summary>
	public void updataIconOrganaization(bool selectOk = false)
	{
		// The used mark is cleared first, so an icon no longer in any team loses it.
		m_partsUseObj = null;
		if(m_porterBox != null){
			BoxDataPorter boxP;
			for(int i0 = 0;i0 < UserInfo.TEAM_MAX;i0++){
				for(int i1 = 0;i1 < 4;i1++){
					boxP = OrganaizationManager.getBoxPorter(i0, i1);
					if(boxP == null){
						continue;
					}
					if(m_porterBox.m_boxID == boxP.m_boxID){
						if(selectOk == false){
							m_selectOkFlag = false;
						}
						addUsed();
						return;
					}
				}
			}
		}else if(m_riderBox != null){
			BoxDataRider boxR;
			for(int i0 = 0;i0 < UserInfo.TEAM_MAX;i0++){
				for(int i1 = 0;i1 < 4;i1++){
					boxR = OrganaizationManager.getBoxRider(i0, i1);
					if(boxR == null){
						continue;
					}
					if(m_riderBox.m_boxID == boxR.m_boxID){
						if(selectOk == false){
							m_selectOkFlag = false;
						}
						addUsed();
						return;
					}
				}
			}
		}else if(m_itemBox != null){
			OrgPair pair;
			for(int i0 = 0;i0 < UserInfo.TEAM_MAX;i0++){
				for(int i1 = 0;i1 < 4;i1++){
					pair = OrganaizationManager.getPair(i0, i1);
					if(pair == null){
						continue;
					}
					if(m_itemBox.m_boxID == pair.m_pItemBoxNum[0]||
					   m_itemBox.m_boxID == pair.m_pItemBoxNum[1]||
					   m_itemBox.m_boxID == pair.m_rItemBoxNum[0]||
					   m_itemBox.m_boxID == pair.m_rItemBoxNum[1]){
						if(selectOk == false){
							m_selectOkFlag = false;
						}
						addUsed();
						return;
					}
				}
			}
		}
	}
	/// <summary>
	/// Follows the same pattern as material selection, but tests membership in the sell list;
	/// locked porters and riders stay markable but unselectable.
	/// </summary>
	public void updataIconSelectSell()
	{
		bool addOk = false;
		m_partsSelectObj = null;
		if(m_porterBox != null){
			if(m_porterBox.m_lock == 1){
				m_selectOkFlag = false;
			}
			if(ListSceneManager.checkInSellList(m_porterBox) == true){
				addOk = true;
			}
		}else if(m_riderBox != null){
			if(m_riderBox.m_lock == 1){
				m_selectOkFlag = false;
			}
			if(ListSceneManager.checkInSellList(m_riderBox) == true){
				addOk = true;
			}
		}else if(m_itemBox != null){
			if(ListSceneManager.checkInSellList(m_itemBox) == true){
				addOk = true;
			}
		}else if(m_itemSpBox != null){
			if(ListSceneManager.checkInSellList(m_itemSpBox) == true){
				addOk = true;
			}
		}

		//チェックされているものはマークつけるんだゾ
		if(addOk == true){
			addSelect();
		}
	}

	/// <summary>
	/// Greys still-selectable icons while checkSellListMax is true and whitens them otherwise.
	/// </summary>
	public void updataIconSelectSellCount()
	{
		if(m_selectOkFlag == false){
			return;
		}
		
		if(ListSceneManager.checkSellListMax() == true){
			setColor(0.4f, 0.4f, 0.4f, 1.0f);
		}else{
			setColor(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}

	public bool getSelectOkFlag()
	{
		return m_selectOkFlag;
	}

	/// <summary>
	/// Tests the world translation in m_mat directly, not the camera-relative m_scPos that culling
	/// uses.
	/// </summary>
	public bool checkTouchTriggerRelease()
	{
		return StTouch.touchRectTriggerRelease(0, m_mat.m03, m_mat.m13, 108, 108);
	}
	/// <summary>
	/// Returns true on exactly one frame: the tenth consecutive frame held inside the icon without
	/// a minimum drag. Leaving the rectangle or dragging resets the count, and holding past ten
	/// frames keeps counting without firing again.
	/// </summary>
	public bool checkLongTouch()
	{
		if(StTouch.checkMinDrag(0) == true){
			m_holdTime = 0;
			return false;
		}
		if(StTouch.touchRectHold(0, m_mat.m03, m_mat.m13, 108, 108) == true) {
			m_holdTime++;
			if(m_holdTime == 10){
				return true;
			}
		}else{
			m_holdTime = 0;
		}
		return false;
	}

	/// <summary>
	/// A special item returns its m_time cast to ulong in place of a box id, and 0 is returned when
	/// nothing is bound.
	/// </summary>
	public ulong getBoxID()
	{
		if(m_porterBox != null){
			return m_porterBox.m_boxID;
		}else if(m_riderBox != null){
			return m_riderBox.m_boxID;
		}else if(m_itemBox != null){
			return m_itemBox.m_boxID;
		}else if(m_itemSpBox != null){
			return (ulong)m_itemSpBox.m_time;
		}
		return 0;
	}
	/// <summary>
	/// getLv and getKP read only porters and riders, and getSpeed reads only porters; every other
	/// icon returns 0.
	/// </summary>
	public int getLv()
	{
		if(m_porterBox != null){
			return m_porterBox.m_lv;
		}else if(m_riderBox != null){
			return m_riderBox.m_lv;
		}
		return 0;
	}
	public int getKP()
	{
		if(m_porterBox != null){
			return DatabaseManager.getKpPorter(m_porterBox.m_id, m_porterBox.m_lv, m_porterBox.m_plusKP);
		}else if(m_riderBox != null){
			return DatabaseManager.getKpRider(m_riderBox.m_id, m_riderBox.m_lv, m_riderBox.m_plusKP);
		}
		return 0;
	}
	public int getSpeed()
	{
		if(m_porterBox != null){
			return DatabaseManager.getSpeedPorter(m_porterBox.m_id, m_porterBox.m_lv, m_porterBox.m_plusSpeed);
		}
		return 0;
	}
	/// <summary>
	/// Rarity comes from each record's m_mdata; icons with no record return 0.
	/// </summary>
	public int getRarity()
	{
		if(m_porterBox != null){
			return m_porterBox.m_mdata.m_rarity;
		}else if(m_riderBox != null){
			return m_riderBox.m_mdata.m_rarity;
		}else if(m_itemBox != null){
			return m_itemBox.m_mdata.m_rarity;
		}else if(m_itemSpBox != null){
			return m_itemSpBox.m_mdata.m_rarity;
		}

		return 0;
	}
	public int getLock()
	{
		if(m_porterBox != null){
			return m_porterBox.m_lock;
		}else if(m_riderBox != null){
			return m_riderBox.m_lock;
		}
		return 0;
	}
	public int getCapacity()
	{
		if(m_porterBox != null){
			return m_porterBox.m_mdata.m_maxaMount;
		}
		return 0;
	}
	public int getWeight()
	{
		if(m_riderBox != null){
			return m_riderBox.m_mdata.m_weight;
		}
		return 0;
	}

	public int getKind()
	{
		if(m_itemBox != null){
			return m_itemBox.m_kind;
		}
		return 0;
	}

	/// <summary>
	/// Falls back to m_simpleID, which stays 0 unless setupSimple ran.
	/// </summary>
	public int getID()
	{
		if(m_porterBox != null){
			return m_porterBox.m_id;
		}else if(m_riderBox != null){
			return m_riderBox.m_id;
		}else if(m_itemBox != null){
			return m_itemBox.m_id;
		}else if(m_itemSpBox != null){
			return m_itemSpBox.m_id;
		}
		return m_simpleID;
	}

	/// <summary>
	/// Only riders return a skill id from their data; every other case returns 0.
	/// </summary>
	public int getSkillID()
	{
		if(m_porterBox != null){
			return 0;
		}else if(m_riderBox != null){
			return m_riderBox.m_mdata.m_skill;
		}else if(m_itemBox != null){
			return 0;
		}else if(m_itemSpBox != null){
			return 0;
		}
		return 0;
	}

}
