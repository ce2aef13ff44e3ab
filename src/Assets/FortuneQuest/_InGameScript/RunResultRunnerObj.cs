/*
 * Builds and animates one runner's panel on a result screen: a base result animation, a run-number
 * animation, porter and rider icons with levels, and up to four item icons each showing an m_tou
 * number. setup (own team) or setupGuest (friend) creates these objects, parents the children to
 * the base animation and records the levels and item values shown. exec advances every object each
 * frame, and draw renders them in layers. updata re-reads the current box data, compares it with
 * the recorded values, and marks level-ups, changed item values and items that no longer resolve.
 */
using UnityEngine;

public class RunResultRunnerObj : BaseObj
{
	protected RunResultParam m_result = null;
	/// <summary>
	/// Set to 1 by setupGuest; updata returns at once when it is 1, so a guest panel is never
	/// refreshed.
	/// </summary>
	protected int m_guest;

	/// <summary>
	/// Levels last shown on the porter and rider icons; updata compares them with current box data
	/// to detect a level-up.
	/// </summary>
	protected int m_pLv;
	protected int m_rLv;
	/// <summary>
	/// Item values last shown, in slot order 0-1 for porter items and 2-3 for rider items; a slot
	/// stays 0 when it is empty or its item no longer resolves.
	/// </summary>
	protected int[] m_itemTou;

	protected SS5AnimeObj m_baseObj = null;
	protected SS5AnimeObj m_runNumberObj = null;
	/// <summary>
	/// Broken-item marks, created only by updata when a filled slot's item box no longer resolves.
	/// </summary>
	protected SS5AnimeObj[] m_itemBrokenObj = new SS5AnimeObj[4];
	/// <summary>
	/// Level-up notification animations; exec nulls each one once its animation ends, so it plays
	/// once.
	/// </summary>
	protected SS5AnimeObj m_lvupPObj = null;
	protected SS5AnimeObj m_lvupRObj = null;

	protected IconSingleObj[] m_itemIconObj = new IconSingleObj[4];
	protected IconSingleObj m_porterIconObj = null;
	protected IconSingleObj m_riderIconObj = null;

	/// <summary>
	/// Number labels, in the same slot order as m_itemIconObj and m_itemTou.
	/// </summary>
	protected FontObj[] m_itemNumFontObj = new FontObj[4];
	//--------------------------------------------------------------------------------------------------------------
	//基本処理
	//--------------------------------------------------------------------------------------------------------------
	public RunResultRunnerObj() {
	}

	public override void init() {
	}

	public override void exec() {
		calcMatrix();
		if(m_baseObj != null) m_baseObj.exec();
		if(m_runNumberObj != null) m_runNumberObj.exec();
		if(m_itemBrokenObj[0] != null) m_itemBrokenObj[0].exec();
		if(m_itemBrokenObj[1] != null) m_itemBrokenObj[1].exec();
		if(m_itemBrokenObj[2] != null) m_itemBrokenObj[2].exec();
		if(m_itemBrokenObj[3] != null) m_itemBrokenObj[3].exec();

		if(m_itemIconObj[0] != null) m_itemIconObj[0].exec();
		if(m_itemIconObj[1] != null) m_itemIconObj[1].exec();
		if(m_itemIconObj[2] != null) m_itemIconObj[2].exec();
		if(m_itemIconObj[3] != null) m_itemIconObj[3].exec();
		if(m_porterIconObj != null) m_porterIconObj.exec();
		if(m_riderIconObj != null) m_riderIconObj.exec();

		// A finished notification is released rather than advanced, which also stops drawLvup from
		// drawing it.
		if(m_lvupPObj != null){
			if(m_lvupPObj.checkAnimEnd()){
				m_lvupPObj = null;
			}else{
				m_lvupPObj.exec();
			}
		}
		if(m_lvupRObj != null){
			if(m_lvupRObj.checkAnimEnd()){
				m_lvupRObj = null;
			}else{
				m_lvupRObj.exec();
			}
		}

		if(m_itemNumFontObj[0] != null) m_itemNumFontObj[0].exec();
		if(m_itemNumFontObj[1] != null) m_itemNumFontObj[1].exec();
		if(m_itemNumFontObj[2] != null) m_itemNumFontObj[2].exec();
		if(m_itemNumFontObj[3] != null) m_itemNumFontObj[3].exec();
	}

	/// <summary>
	/// Layers, back to front: base, run number and broken marks, then icons, then porter and rider
	/// icon parts, then item numbers on top. Level-up notifications are not drawn here and need a
	/// separate drawLvup call.
	/// </summary>
	public override void draw() {
		drawResult();
		drawIcon();
		drawIconParts();
		drawFont();
	}

	public override void exit() {
	}
	//--------------------------------------------------------------------------------------------------------------
	//アイコン以外の描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawResult() {
		if(m_baseObj != null) m_baseObj.draw();
		if(m_runNumberObj != null) m_runNumberObj.draw();
		if(m_itemBrokenObj[0] != null) m_itemBrokenObj[0].draw();
		if(m_itemBrokenObj[1] != null) m_itemBrokenObj[1].draw();
		if(m_itemBrokenObj[2] != null) m_itemBrokenObj[2].draw();
		if(m_itemBrokenObj[3] != null) m_itemBrokenObj[3].draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//アイコンの描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawIcon() {
		if(m_itemIconObj[0] != null) m_itemIconObj[0].drawIcon();
		if(m_itemIconObj[1] != null) m_itemIconObj[1].drawIcon();
		if(m_itemIconObj[2] != null) m_itemIconObj[2].drawIcon();
		if(m_itemIconObj[3] != null) m_itemIconObj[3].drawIcon();
		if(m_porterIconObj != null) m_porterIconObj.drawIcon();
		if(m_riderIconObj != null) m_riderIconObj.drawIcon();
	}

	public void drawIconParts() {
		// Only the porter and rider icons get drawCommon; item icons draw just their icon.
		if(m_porterIconObj != null) m_porterIconObj.drawCommon();
		if(m_riderIconObj != null) m_riderIconObj.drawCommon();
	}

	public void drawLvup() {
		// Not called by draw, so the caller decides when notifications are drawn relative to the
		// rest of the panel.
		if(m_lvupPObj != null) m_lvupPObj.draw();
		if(m_lvupRObj != null) m_lvupRObj.draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//フォントのみ描画
	//--------------------------------------------------------------------------------------------------------------
	public void drawFont() {
		if(m_itemNumFontObj[0] != null) m_itemNumFontObj[0].draw();
		if(m_itemNumFontObj[1] != null) m_itemNumFontObj[1].draw();
		if(m_itemNumFontObj[2] != null) m_itemNumFontObj[2].draw();
		if(m_itemNumFontObj[3] != null) m_itemNumFontObj[3].draw();
	}
	//--------------------------------------------------------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------------------------------------------------------
	public void setup(int num, RunResultParam param) {
		//引数リザルト
		m_result = param;

		// num picks the runner within the team at index UserInfo.TEAM_USE-1, and it also picks the
		// frame that changeSeq2 shows in sequence 36 of the run-number animation.
		OrgPair pair = OrganaizationManager.getPair(UserInfo.TEAM_USE-1, num);

		//------ リザルトオブジェ ------
		m_baseObj = new SS5AnimeObj();
		// The base animation is parented to this object, and every other part is parented to the
		// base, so moving the panel moves them all.
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(0, false);
		m_baseObj.setTransXYZ(0f, 0f, 0f);
		m_baseObj.setParentObj(this);

		m_runNumberObj = new SS5AnimeObj();
		m_runNumberObj.load("Graphics/UI/anim/result.bytes");
		m_runNumberObj.changeSeq2(36, num, false);
		m_runNumberObj.setTransXYZ(0f, 80f, 0f);
		m_runNumberObj.setUVSqueezeFlag(true, 1f);
		m_runNumberObj.setParentObj(m_baseObj);

		//------ アイコン ---------
		if(pair.m_pBoxNum > 0) {
			BoxDataPorter pBoxData = BoxManager.getPorterBoxID(pair.m_pBoxNum);
			m_pLv = pBoxData.m_lv;
			m_porterIconObj = new IconSingleObj();
			m_porterIconObj.setTransXYZ(-58f, 0f, 0f);
			m_porterIconObj.setupP(pBoxData);
			m_porterIconObj.setParentObj(m_baseObj);
		}
		if(pair.m_rBoxNum > 0) {
			BoxDataRider rBoxData = BoxManager.getRiderBoxID(pair.m_rBoxNum);
			m_rLv = rBoxData.m_lv;
			m_riderIconObj = new IconSingleObj();
			m_riderIconObj.setTransXYZ(58f, 0f, 0f);
			m_riderIconObj.setupR(rBoxData);
			m_riderIconObj.setParentObj(m_baseObj);
		}
		// All slot arrays are rebuilt, so calling setup again drops icons, numbers and broken
		// marks left from an earlier setup or updata.
		m_itemTou = new int[4];
		m_itemTou[0] = 0;
		m_itemTou[1] = 0;
		m_itemTou[2] = 0;
		m_itemTou[3] = 0;
		m_itemIconObj = new IconSingleObj[4];
		m_itemIconObj[0] = null;
		m_itemIconObj[1] = null;
		m_itemIconObj[2] = null;
		m_itemIconObj[3] = null;
		m_itemNumFontObj = new FontObj[4];
		m_itemNumFontObj[0] = null;
		m_itemNumFontObj[1] = null;
		m_itemNumFontObj[2] = null;
		m_itemNumFontObj[3] = null;
		m_itemBrokenObj = new SS5AnimeObj[4];
		m_itemBrokenObj[0] = null;
		m_itemBrokenObj[1] = null;
		m_itemBrokenObj[2] = null;
		m_itemBrokenObj[3] = null;

		BoxDataItem itemBoxData = null;
		// Porter items fill slots 0-1, 53 units apart: slot 0 puts its icon at x=-96 and its
		// number at x=-70, and slot 1 puts them at x=-43 and x=-17.
		for(int i=0; i<2; i++){
			if(pair.m_pItemBoxNum[i] == 0) continue;
			itemBoxData = BoxManager.getItemBoxID(pair.m_pItemBoxNum[i]);
			// An empty or unresolved slot leaves its icon and label null; updata skips such slots,
			// so they never get a broken mark.
			if(itemBoxData == null) continue;

			m_itemIconObj[i] = new IconSingleObj();
			m_itemIconObj[i].setupSimple(itemBoxData.m_id);
			m_itemIconObj[i].setTransXYZ(-96+(i*53), -74f, 0);
			m_itemIconObj[i].setScaleXYZ(0.3f, 0.3f, 1f);
			m_itemIconObj[i].setParentObj(m_baseObj);

			m_itemNumFontObj[i] = new FontObj();
			m_itemNumFontObj[i].setTransXYZ(-70+(i*53), -76, 0);
			m_itemNumFontObj[i].setPlacement(FontObj.PLACE.CENTER);
			m_itemNumFontObj[i].setParentObj(m_baseObj);
			m_itemNumFontObj[i].setSize(16);
			m_itemNumFontObj[i].setColor(1,1,1,1);
			m_itemNumFontObj[i].text(itemBoxData.m_tou.ToString());

			// Recorded so that updata can detect a change in the item value.
			m_itemTou[i] = itemBoxData.m_tou;
		}
		// Rider items fill slots 2-3 on the right side: slot 2 puts its icon at x=24 and its
		// number at x=50, and slot 3 puts them at x=77 and x=103.
		for(int i=0; i<2; i++){
			if(pair.m_rItemBoxNum[i] == 0) continue;
			itemBoxData = BoxManager.getItemBoxID(pair.m_rItemBoxNum[i]);
			if(itemBoxData == null) continue;

			m_itemIconObj[i+2] = new IconSingleObj();
			m_itemIconObj[i+2].setupSimple(itemBoxData.m_id);
			m_itemIconObj[i+2].setTransXYZ(24+(i*53), -74f, 0);
			m_itemIconObj[i+2].setScaleXYZ(0.3f, 0.3f, 1f);
			m_itemIconObj[i+2].setParentObj(m_baseObj);

			m_itemNumFontObj[i+2] = new FontObj();
			m_itemNumFontObj[i+2].setTransXYZ(50+(i*53), -76, 0);
			m_itemNumFontObj[i+2].setPlacement(FontObj.PLACE.CENTER);
			m_itemNumFontObj[i+2].setParentObj(m_baseObj);
			m_itemNumFontObj[i+2].setSize(16);
			m_itemNumFontObj[i+2].setColor(1,1,1,1);
			m_itemNumFontObj[i+2].text(itemBoxData.m_tou.ToString());

			m_itemTou[i+2] = itemBoxData.m_tou;
		}
	}

	public void setupGuest(int num, FriendData fdata) {
		// The guest flag is set before the null check, so even with a null fdata the panel stays
		// frozen, and no base or icons are built.
		m_guest = 1;
		if(fdata == null) return;

		//------ リザルトオブジェ ------
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/result.bytes");
		m_baseObj.changeSeq(0, false);
		m_baseObj.setTransXYZ(0f, 0f, 0f);
		m_baseObj.setParentObj(this);

		m_runNumberObj = new SS5AnimeObj();
		m_runNumberObj.load("Graphics/UI/anim/result.bytes");
		m_runNumberObj.changeSeq2(36, num, false);
		m_runNumberObj.setTransXYZ(0f, 80f, 0f);
		m_runNumberObj.setUVSqueezeFlag(true, 1f);
		m_runNumberObj.setParentObj(m_baseObj);

		//------ アイコン ---------
		m_pLv = fdata.m_pLevel;
		m_porterIconObj = new IconSingleObj();
		m_porterIconObj.setTransXYZ(-58f, 0f, 0f);
		m_porterIconObj.setupSimple(fdata.m_pID);
		// The level badge uses the friend's level and the maximum level that DatabaseManager gives
		// for that ID.
		m_porterIconObj.addLv(fdata.m_pLevel, DatabaseManager.getMaxLvIdP(fdata.m_pID));
		m_porterIconObj.setParentObj(m_baseObj);

		m_rLv = fdata.m_rLevel;
		m_riderIconObj = new IconSingleObj();
		m_riderIconObj.setTransXYZ(58f, 0f, 0f);
		m_riderIconObj.setupSimple(fdata.m_rID);
		m_riderIconObj.addLv(fdata.m_rLevel, DatabaseManager.getMaxLvIdR(fdata.m_rID));
		m_riderIconObj.setParentObj(m_baseObj);

		// Guest panels show no items, so all four slots are cleared and stay empty.
		m_itemTou = new int[4];
		m_itemTou[0] = 0;
		m_itemTou[1] = 0;
		m_itemTou[2] = 0;
		m_itemTou[3] = 0;
		m_itemIconObj = new IconSingleObj[4];
		m_itemIconObj[0] = null;
		m_itemIconObj[1] = null;
		m_itemIconObj[2] = null;
		m_itemIconObj[3] = null;
		m_itemNumFontObj = new FontObj[4];
		m_itemNumFontObj[0] = null;
		m_itemNumFontObj[1] = null;
		m_itemNumFontObj[2] = null;
		m_itemNumFontObj[3] = null;
		m_itemBrokenObj = new SS5AnimeObj[4];
		m_itemBrokenObj[0] = null;
		m_itemBrokenObj[1] = null;
		m_itemBrokenObj[2] = null;
		m_itemBrokenObj[3] = null;
	}

	public void updata(int num) {
		// Guest panels are skipped here because their data comes from FriendData, not from the
		// team pair.
		if(m_guest == 1) return;
		OrgPair pair = OrganaizationManager.getPair(UserInfo.TEAM_USE-1, num);

		// On a level change the porter icon is rebuilt from the new box data, its level is tinted
		// yellow (1,1,0,1), a notification is placed 48 units above the icon, and sound effect 12
		// plays. A new level-up replaces a notification that is still playing.
		if(m_porterIconObj != null){
			BoxDataPorter pBoxData = BoxManager.getPorterBoxID(pair.m_pBoxNum);
			if(m_pLv != pBoxData.m_lv){
				m_pLv = pBoxData.m_lv;
				m_porterIconObj.setupP(pBoxData);
				m_porterIconObj.colorLv(1f, 1f, 0f, 1f);
				m_lvupPObj = new SS5AnimeObj();
				m_lvupPObj.setTransXYZ(0f, 48f, 0f);
				m_lvupPObj.load("Graphics/UI/anim/notification.bytes");
				m_lvupPObj.changeSeq(0, false);
				m_lvupPObj.setParentObj(m_porterIconObj);
				StSound.playSe(12);
			}
		}
		// Same level-up handling as the porter, applied to the rider icon and m_lvupRObj.
		if(m_riderIconObj != null){
			BoxDataRider rBoxData = BoxManager.getRiderBoxID(pair.m_rBoxNum);
			if(m_rLv != rBoxData.m_lv){
				m_rLv = rBoxData.m_lv;
				m_riderIconObj.setupR(rBoxData);
				m_riderIconObj.colorLv(1f, 1f, 0f, 1f);
				m_lvupRObj = new SS5AnimeObj();
				m_lvupRObj.setTransXYZ(0f, 48f, 0f);
				m_lvupRObj.load("Graphics/UI/anim/notification.bytes");
				m_lvupRObj.changeSeq(0, false);
				m_lvupRObj.setParentObj(m_riderIconObj);
				StSound.playSe(12);
			}
		}

		BoxDataItem itemBoxData = null;
		// Only slots filled by setup are checked. If the slot's box no longer resolves, its value
		// becomes 0 and shows as a red "0", and a sequence-29 broken mark is placed 30 units below
		// the icon; for example, slot 0 at (-96,-74) gets its mark at (-96,-104).
		for(int i=0; i<2; i++){
			if(m_itemIconObj[i] == null) continue;
			itemBoxData = BoxManager.getItemBoxID(pair.m_pItemBoxNum[i]);
			if(itemBoxData == null) {
				m_itemTou[i] = 0;
				m_itemNumFontObj[i].setColor(1,0,0,1);
				m_itemNumFontObj[i].text("0");
				m_itemBrokenObj[i] = new SS5AnimeObj();
				m_itemBrokenObj[i].load("Graphics/UI/anim/result.bytes");
				m_itemBrokenObj[i].changeSeq2(29, 0, false);
				m_itemBrokenObj[i].setTransXYZ(m_itemIconObj[i].getTrans().x, m_itemIconObj[i].getTrans().y-30f, 0);
				m_itemBrokenObj[i].setUVSqueezeFlag(true, 1f);
				m_itemBrokenObj[i].setParentObj(m_baseObj);
				continue;
			}

			// A changed value is redrawn in red; for example, going from 5 to 3 shows a red "3".
			// An unchanged value keeps its current colour.
			if(m_itemTou[i] != itemBoxData.m_tou){
				m_itemTou[i] = itemBoxData.m_tou;
				m_itemNumFontObj[i].setColor(1,0,0,1);
				m_itemNumFontObj[i].text(itemBoxData.m_tou.ToString());
			}
		}
		// The rider item slots repeat the same checks with an offset of 2 into every slot array.
		for(int i=0; i<2; i++){
			if(m_itemIconObj[i+2] == null) continue;
			itemBoxData = BoxManager.getItemBoxID(pair.m_rItemBoxNum[i]);
			if(itemBoxData == null){
				m_itemTou[i+2] = 0;
				m_itemNumFontObj[i+2].setColor(1,0,0,1);
				m_itemNumFontObj[i+2].text("0");
				m_itemBrokenObj[i+2] = new SS5AnimeObj();
				m_itemBrokenObj[i+2].load("Graphics/UI/anim/result.bytes");
				m_itemBrokenObj[i+2].changeSeq2(29, 0, false);
				m_itemBrokenObj[i+2].setTransXYZ(m_itemIconObj[i+2].getTrans().x, m_itemIconObj[i+2].getTrans().y-30f, 0);
				m_itemBrokenObj[i+2].setUVSqueezeFlag(true, 1f);
				m_itemBrokenObj[i+2].setParentObj(m_baseObj);
				continue;
			}

			if(m_itemTou[i+2] != itemBoxData.m_tou){
				m_itemTou[i+2] = itemBoxData.m_tou;
				m_itemNumFontObj[i+2].setColor(1,0,0,1);
				m_itemNumFontObj[i+2].text(itemBoxData.m_tou.ToString());
			}
		}
	}
}
