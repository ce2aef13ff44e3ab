/*
 * Builds and runs the UI pieces of a mission screen: reward tiles, two tab bars, a modal
 * confirmation window with its static controller, and a row of ability icons with lock markers.
 * Each object follows the BaseObj cycle, where exec first runs calcMatrix and then advances its
 * children, and draw renders the children in a fixed layer order. MissionManager's static flags
 * and achievement lists decide what gets built and which badges show. The controller only works
 * once m_missionWindowObj has been assigned. Each open parks the existing buttons and scroll lists
 * under one key, and close brings them back.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================
// RewardObj.
//============================================================
public class RewardObj : BaseObj
{
	// member.

	protected MissionRewardData m_data;

	/// <summary>
	/// Built by setup; every exec/draw path null-checks these, so an object that never had setup
	/// called does nothing.
	/// </summary>
	protected MerchIconObj m_iconObj;
	/// <summary>
	/// Created only when MissionManager.m_completeFlag was set at setup time. It stays null
	/// otherwise.
	/// </summary>
	protected SS5AnimeObj m_receivedObj;
	protected SS5AnimeObj m_numBaseObj;
	protected FontObj m_numObj;

	//============================================================
	// 基本処理.
	//============================================================

	// コンストラクタ.
	public RewardObj()
	{
	}

	// 初期化.
	public override void init()
	{
	}

	// 実行.
	public override void exec()
	{
		// 計算.
		calcMatrix();

		// calcMatrix runs before the children advance, so parented children update against this
		// frame's transform.
		if (m_iconObj != null) {
			m_iconObj.exec();
		}
		if (m_receivedObj != null) {
			m_receivedObj.exec();
		}
		if (m_numBaseObj != null) {
			m_numBaseObj.exec();
		}
		if (m_numObj != null) {
			m_numObj.exec();
		}
	}

	// 描画.
	public override void draw()
	{
		// Layer order is icon, received marker, number base, then number text, so the text ends up
		// on top.
		if (m_iconObj != null) {
			m_iconObj.draw();
		}
		if (m_receivedObj != null) {
			m_receivedObj.draw();
		}
		if (m_numBaseObj != null) {
			m_numBaseObj.draw();
		}
		if (m_numObj != null) {
			m_numObj.draw();
		}
	}

	/// <summary>
	/// These single-layer draw methods let a caller draw one layer across many rewards before the
	/// next layer, instead of calling draw per reward.
	/// </summary>
	public void drawReward()
	{
		if (m_numBaseObj != null) {
			m_numBaseObj.draw();
		}
	}

	public void drawIcon()
	{
		if (m_iconObj != null) {
			m_iconObj.draw();
		}
	}

	public void drawFont()
	{
		if (m_numObj != null) {
			m_numObj.draw();
		}
	}

	public void drawReceived()
	{
		if (m_receivedObj != null) {
			m_receivedObj.draw();
		}
	}

	// 解放.
	public override void exit()
	{
	}

	/// <summary>
	/// Must run before checkTouchIcon, which dereferences m_iconObj without a null check.
	/// </summary>
	public void setup(MissionRewardData data)
	{
		m_data = data;

		MerchantData merchData = new MerchantData();
		merchData.m_itemID = m_data.m_id;
		// Integer division keeps the digits above the lowest seven. For example, an id of 20000015
		// gives a kind of 2.
		merchData.m_kind = m_data.m_id / 10000000;

		m_iconObj = new MerchIconObj();
		m_iconObj.setTransXYZ(0f, 18f, 0f);
		m_iconObj.setup(merchData);
		m_iconObj.setParentObj(this);

		m_numBaseObj = new SS5AnimeObj();
		m_numBaseObj.load("Graphics/UI/anim/mission.bytes");
		// The count plate sits 72 units below the icon, which is at y 18.
		m_numBaseObj.setTransXYZ(0f, -54f, 0f);
		m_numBaseObj.changeSeq(8, false);
		m_numBaseObj.setParentObj(this);

		m_numObj = new FontObj();
		m_numObj.setTransXYZ(0f, 0f, 0f);
		m_numObj.setPlacement(FontObj.PLACE.CENTER);
		// Parented to the plate rather than to this object, so the text follows the plate's
		// position and colour setup.
		m_numObj.setParentObj(m_numBaseObj);
		m_numObj.setSize(18);
		m_numObj.setColor(1f, 1f, 1f, 1f);
		// For example, an m_num of 5 shows as "x5".
		m_numObj.text("x" + m_data.m_num.ToString());

		if(MissionManager.m_completeFlag){
			m_receivedObj = new SS5AnimeObj();
			m_receivedObj.load("Graphics/UI/anim/mission.bytes");
			// Uses the same offset as the icon so the received marker overlays it.
			m_receivedObj.setTransXYZ(0f, 18f, 0f);
			m_receivedObj.changeSeq(10, false);
			m_receivedObj.setParentObj(this);
		}
	}

	/// <summary>
	/// Returns whatever MerchIconObj reports for the icon touch.
	/// </summary>
	public string checkTouchIcon()
	{
		return m_iconObj.checkTouchIcon();
	}
}

//============================================================
// MissionListChangeObj.
//============================================================
public class MissionListChangeObj : BaseObj
{
	// member.

	protected ShopTimeLimitObj m_timeLimitObj;

	/// <summary>
	/// Index 0 is the normal-mission tab and index 1 is the daily tab, matching the lists setup
	/// reads for each slot.
	/// </summary>
	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];

	protected SS5AnimeObj[] m_numBaseObj = new SS5AnimeObj[2];
	protected FontObj[] m_numFontObj = new FontObj[2];
	/// <summary>
	/// A badge is drawn only while its flag is set, and setup and changeNum set it only for a
	/// nonzero count.
	/// </summary>
	protected bool[] m_numDrawFlag = new bool[2];

	//============================================================
	// 基本処理.
	//============================================================

	// コンストラクタ.
	public MissionListChangeObj()
	{
	}

	// 初期化.
	public override void init()
	{
	}

	// 実行.
	public override void exec()
	{
		// setup must have filled both slots first, because these loops index the arrays without
		// null checks. A badge is dimmed to 70% grey while its button reports inactive.
		for(int i=0;i<2;i++){
			if(!m_buttonObj[i].isActive()){
				m_numBaseObj[i].setColor(0.7f, 0.7f, 0.7f, 1f);
			}else{
				m_numBaseObj[i].setColor(1f, 1f, 1f, 1f);
			}
		}
		// 計算.
		calcMatrix();

		// Buttons advance before the badges parented to them.
		for (int i=0; i<2; i++) {
			m_buttonObj [i].exec ();
		}

		for(int i=0;i<2;i++){
			m_numBaseObj[i].exec();
		}
		for(int i=0;i<2;i++){
			m_numFontObj[i].exec();
		}

		if (m_timeLimitObj != null) {
			m_timeLimitObj.exec ();
		}
	}

	// 描画.
	public override void draw()
	{
		for (int i=0; i<2; i++) {
			m_buttonObj [i].draw ();
		}

		// Badges are hidden entirely while the shared complete flag is set, whatever the per-tab
		// flags say.
		if(!MissionManager.m_completeFlag){
			for(int i=0;i<2;i++){
				if(m_numDrawFlag[i]){
					m_numBaseObj[i].draw();
				}
			}
			for(int i=0;i<2;i++){
				if(m_numDrawFlag[i]){
					m_numFontObj[i].draw();
				}
			}
		}

		// Only present in daily mode, because change creates it for mode 1 and removes it
		// otherwise.
		if (m_timeLimitObj != null) {
			m_timeLimitObj.draw ();
		}
	}

	// 解放.
	public override void exit()
	{
	}

	public void setup()
	{
		string[] str = { "ノーマル", "デイリー"};

		for (int i = 0; i < 2; i++) {
			m_buttonObj [i] = new MenuButtonObj ();
			m_buttonObj [i].load ("Graphics/UI/anim/mission.bytes");
			// Tabs step left by 114, so tab 0 sits at x 370 and tab 1 at x 256.
			m_buttonObj [i].setTransTopXYZ (370f-i*114, -48f, 0f);
			m_buttonObj [i].changeSeq2 (3 + i, 1);
			m_buttonObj [i].setSize (80f, 80f);
			m_buttonObj[i].regist(str[i]);

			m_numBaseObj[i] = new SS5AnimeObj();
			m_numBaseObj[i].load ("Graphics/UI/anim/mission.bytes");
			m_numBaseObj[i].setTransXYZ(0f, 32f, 0f);
			m_numBaseObj[i].changeSeq(13, false);
			// The badge is parented to its tab button, 32 units above it.
			m_numBaseObj[i].setParentObj(m_buttonObj[i]);

			m_numFontObj[i] = new FontObj();
			m_numFontObj[i].setTransXYZ(0f, 1f, 0f);
			m_numFontObj[i].setPlacement(FontObj.PLACE.CENTER);
			m_numFontObj[i].setParentObj(m_numBaseObj[i]);
			m_numFontObj[i].setSize(18);
			// Caps the badge text width at 32 so larger counts stay within the badge.
			m_numFontObj[i].setStrWidthLimit(32f);
			m_numFontObj[i].setColor(1f, 1f, 1f, 1f);
			m_numFontObj[i].setShadow(FontObj.SHADOW.EDGE);
			m_numFontObj[i].setShadowColor(0f, 0f, 0f, 1f);

			if(i==0){
				// The count text is written even when it is zero, and the flag below keeps a zero
				// badge hidden.
				m_numFontObj[0].text(MissionManager.m_normalAchvData.Count.ToString());
				if(MissionManager.m_normalAchvData.Count != 0){
					m_numDrawFlag[0] = true;
				}
				else{
					m_numDrawFlag[0] = false;
				}
			}
			else{
				m_numFontObj[1].text(MissionManager.m_dailyAchvData.Count.ToString());
				if(MissionManager.m_dailyAchvData.Count != 0){
					m_numDrawFlag[1] = true;
				}
				else{
					m_numDrawFlag[1] = false;
				}
			}
		}

		// The initial selection comes from the shared mission type rather than a parameter.
		change (MissionManager.m_missionType);
	}

	public void change(int mode)
	{
		// Any previous countdown is killed first, so switching tabs never leaves two timers alive.
		if(m_timeLimitObj != null){
			m_timeLimitObj.kill();
			m_timeLimitObj = null;
		}

		// Both tabs are reset to their unselected frame before the chosen one is raised.
		m_buttonObj [0].changeSeq2 (3, 0);
		m_buttonObj [1].changeSeq2 (4, 0);
		switch (mode) {
		case 0:
			// The unselected tab gets touch scale mode 1 and the selected one gets mode 0.
			m_buttonObj [1].setTouchScaleMode (1);
			m_buttonObj [0].changeSeq2 (3, 1);
			m_buttonObj [0].setTouchScaleMode (0);

			break;
		case 1:
			m_buttonObj [0].setTouchScaleMode (1);
			m_buttonObj [1].changeSeq2 (4, 1);
			m_buttonObj [1].setTouchScaleMode (0);

			// 時間リミット.
			int limit0 = (int)(UserInfo.NEXT_DAY_TIME - 18000);
			if (limit0 - (int)UserInfo.getUnixUtcTimeNowCS () < 0) {
				limit0 += 86400;
			}

			m_timeLimitObj = new ShopTimeLimitObj ();
			// The server-to-local offset is subtracted before the timer receives the deadline.
			m_timeLimitObj.setup(limit0 - (int)UserInfo.SERVER_LOCAL_DIFF_TIME);
			m_timeLimitObj.setTransTopXYZ (-345f, -74f, 0f);
			m_timeLimitObj.setParentObj (this);

			break;
		}
	}

	/// <summary>
	/// Refreshes both badges from the current list counts. A zero count only clears the flag and
	/// leaves the old text in place, hidden.
	/// </summary>
	public void changeNum()
	{
		if(MissionManager.m_normalAchvData.Count != 0){
			m_numDrawFlag[0] = true;
			m_numFontObj[0].text(MissionManager.m_normalAchvData.Count.ToString());
		}
		else{
			m_numDrawFlag[0] = false;
		}
		if(MissionManager.m_dailyAchvData.Count != 0){
			m_numDrawFlag[1] = true;
			m_numFontObj[1].text(MissionManager.m_dailyAchvData.Count.ToString());
		}
		else{
			m_numDrawFlag[1] = false;
		}
	}

	/// <summary>
	/// True only in daily mode, once the countdown reports exactly zero remaining.
	/// </summary>
	public bool checkEndTimeLimit()
	{
		if (m_timeLimitObj != null) {
			if(m_timeLimitObj.getTimeLimit() == 0){
				return true;
			}
		}

		return false;
	}
}

//============================================================
// AchievementListChangeObj.
//============================================================
public class AchievementListChangeObj : BaseObj
{
	// member.

	protected MenuButtonObj[] m_buttonObj = new MenuButtonObj[2];
	/// <summary>
	/// Holds the two tabs and a badge flag.
	/// </summary>
	protected bool m_numDrawFlag = true;

	//============================================================
	// 基本処理.
	//============================================================

	// コンストラクタ.
	public AchievementListChangeObj()
	{
	}

	// 初期化.
	public override void init()
	{
	}

	// 実行.
	public override void exec()
	{
		// 計算.
		calcMatrix();

		for (int i=0; i<2; i++) {
			m_buttonObj [i].exec ();
		}
	}

	// 描画.
	public override void draw()
	{
		for (int i=0; i<2; i++) {
			m_buttonObj [i].draw ();
		}
	}

	// 解放.
	public override void exit()
	{
	}

	public void setup()
	{
		string[] str = { "一覧", "完了"};

		for (int i = 0; i < 2; i++) {
			m_buttonObj [i] = new MenuButtonObj ();
			m_buttonObj [i].load ("Graphics/UI/anim/mission.bytes");
			// The two buttons stack downward 92 units apart, at y 0 and y -92.
			m_buttonObj [i].setTransXYZ (0f, -(float)(i*92), 0f);
			m_buttonObj [i].changeSeq2 (1 + i, 1);
			m_buttonObj [i].setSize (144f, 64f);
			m_buttonObj[i].regist(str[i]);
			m_buttonObj[i].setTouchScaleMode(0);
			m_buttonObj[i].setParentObj(this);
		}
		// Starts with the first button selected.
		change (0);
	}

	/// <summary>
	/// Both buttons drop to frame 0, then the chosen one switches to frame 1. A mode other than 0
	/// or 1 leaves both unselected.
	/// </summary>
	public void change(int mode)
	{
		m_buttonObj [0].changeSeq2 (1, 0);
		m_buttonObj [1].changeSeq2 (2, 0);
		switch (mode) {
		case 0:
			m_buttonObj [0].changeSeq2 (1, 1);
			break;
		case 1:
			m_buttonObj [1].changeSeq2 (2, 1);
			break;
		}
	}

	public void changeNum()
	{
	}
}

//============================================================
// MissionWindowController.
//============================================================
public class MissionWindowController
{
	/// <summary>
	/// Must be assigned before use; every method returns early or reports false while this is null.
	/// </summary>
	static public MissionWindowObj m_missionWindowObj;

	/// <summary>
	/// Records the type of the last open request and starts as CLOSE.
	/// </summary>
	public static MissionWindowObj.TYPE m_type = MissionWindowObj.TYPE.CLOSE;

	/// <summary>
	/// The window's close runs first to unregister and drop any previous content. The existing
	/// buttons and scroll lists are then put to sleep and saved under one key, and the live lists
	/// are reset. As a result, only the buttons the window registers next can respond.
	/// </summary>
	static public void open(MissionWindowObj.TYPE type,string txt)
	{
		if (m_missionWindowObj == null) {
			return;
		}

		m_missionWindowObj.close();

		// ボタン退避.
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("ミッションウィンドウ用一時保存");
		ButtonManager.reset();
		// スクロール退避.
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("ミッションウィンドウ用一時保存");
		ScrollManager.reset();

		m_type = type;
		// This overload builds content only for CLOSE and WATER_OVER. Any other type still parks
		// the lists and records m_type but leaves the window empty.
		switch(m_type){

		case MissionWindowObj.TYPE.CLOSE:
			m_missionWindowObj.openCLOSE(txt);
			break;

		case MissionWindowObj.TYPE.WATER_OVER:
			m_missionWindowObj.openWaterOver();
			break;
		}
	}

	static public void open(MissionWindowObj.TYPE type)
	{
		// Passes an empty message, so the CLOSE window shows no text lines.
		open(type,string.Empty);
	}

	/// <summary>
	/// Same parking sequence as open, but it builds only SP_OVER and SHPERE_OVER, passing the list
	/// to the per-item over checks.
	/// </summary>
	static public void openOver(MissionWindowObj.TYPE type,List<int> list)
	{
		if (m_missionWindowObj == null) {
			return;
		}

		m_missionWindowObj.close();

		// ボタン退避.
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("ミッションウィンドウ用一時保存");
		ButtonManager.reset();
		// スクロール退避.
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("ミッションウィンドウ用一時保存");
		ScrollManager.reset();

		m_type = type;
		switch(m_type){

		case MissionWindowObj.TYPE.SP_OVER:
			m_missionWindowObj.openItemSpOver(list);
			break;

		case MissionWindowObj.TYPE.SHPERE_OVER:
			m_missionWindowObj.openShereOver(list);
			break;
		}
	}

	/// <summary>
	/// The saved lists are restored and woken, and the saved key deleted, before the window
	/// unregisters its own buttons and drops its content.
	/// </summary>
	static public void close()
	{
		if (m_missionWindowObj == null) {
			return;
		}
		//戻す.
		ButtonManager.restoreList("ミッションウィンドウ用一時保存", false);
		ButtonManager.sleepAll(false);
		ButtonManager.deleteList("ミッションウィンドウ用一時保存");

		// スクロール戻す.
		ScrollManager.restoreList("ミッションウィンドウ用一時保存");
		ScrollManager.sleepAll(false);
		ScrollManager.deleteList("ミッションウィンドウ用一時保存");

		m_missionWindowObj.close();
	}

	/// <summary>
	/// True once the open animation has finished. It is false while there is no window.
	/// </summary>
	static public bool checkOpen()
	{
		if (m_missionWindowObj == null) {
			return false;
		}

		return m_missionWindowObj.checkOpen();
	}

	/// <summary>
	/// The controller returns false when no window object exists, while the window itself returns
	/// true when it has no content.
	/// </summary>
	static public bool checkClose()
	{
		if (m_missionWindowObj == null) {
			return false;
		}

		return m_missionWindowObj.checkClose();
	}
}

//============================================================
// MissionWindowObj.
//============================================================
public class MissionWindowObj : BaseObj
{
	public enum TYPE
	{
		CLOSE,
		RECEIVE,

		WATER_OVER,		//「経験値の水」受取り確認.
		SP_OVER,		//「魔法の瓶のSP」受取り確認.
		SHPERE_OVER,	//「無償スフィア」受取り確認.

		MAX
	};

	/// <summary>
	/// Button identifiers the window registers, used to tell which button was pressed.
	/// </summary>
	public const string B_CLOSE	= "任務閉じる";
	public const string B_RECEIVE	= "任務受取り";

	public const string B_CANCEL	= "任務キャンセル";

	// member.
	public int m_phase;
	
	protected TexObj m_filterObj;
	public SS5AnimeObj m_windowObj;

	/// <summary>
	/// Added to both scale axes each frame while opening.
	/// </summary>
	public float m_openSpeed = 0.3f;

	public List<MenuButtonObj>	m_buttonListObj = new List<MenuButtonObj>();
	public List<FontObj>		m_fontListObj = new List<FontObj>();

	//============================================================
	// 基本処理.
	//============================================================
	// コンストラクタ.
	public MissionWindowObj()
	{
	}
	
	// 初期化.
	public override void init()
	{
	}
	
	// 実行.
	public override void exec()
	{
		// オープン.
		switch(m_phase){
		case 0:
			// Scale grows from 0 by m_openSpeed each frame. At 0.3 the values run 0.3, 0.6, 0.9,
			// then 1.2, clamped to 1 on the fourth frame. The buttons are then woken and the phase
			// advances, so buttons created asleep cannot be pressed mid-animation.
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;			
			if(m_scale.x >= 1f){
				m_scale.x = 1f;
				m_scale.y = 1f;
				for (int i=0; i<m_buttonListObj.Count; i++) {
					m_buttonListObj [i].sleep (false);
				}
				m_phase++;
			}
			break;

		case 1:

			break;
		}

		// 計算.
		calcMatrix();

		if (m_filterObj != null) {
			m_filterObj.exec ();
		}

		if (m_windowObj != null) {
			m_windowObj.exec ();
		}

		// ボタン.
		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].exec();
		}

		// フォント.
		for(int i=0;i<m_fontListObj.Count;i++){
			m_fontListObj[i].exec();
		}
	}
	
	// 描画.
	public override void draw()
	{
		// 半透明フィルター.
		if (m_filterObj != null) {
			// The filter draws first so it dims everything behind the window.
			m_filterObj.draw();
		}

		// ウィンドウ.
		if (m_windowObj != null) {
			m_windowObj.draw();
		}

		// ボタン.
		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].draw();
		}

		// フォント.
		for(int i=0;i<m_fontListObj.Count;i++){
			m_fontListObj[i].draw();
		}
	}
	
	// 解放.
	public override void exit()
	{
	}

	/// <summary>
	/// Each opener rebuilds the filter and window and adds to the button and font lists, so the
	/// previous content must be cleared through close first.
	/// </summary>
	public void openCLOSE(string str)
	{
		m_filterObj = new TexObj();
		m_filterObj.load ("Graphics/Image/white01.png");
		m_filterObj.setSize (1, 1);
		// A 1-by-1 white texture is scaled to 1136 by 900 and tinted black at 40% alpha to form
		// the dimming layer. It is not parented, so the open animation does not scale it.
		m_filterObj.setScaleXYZ (1136, 900, 0);
		m_filterObj.setColor (0, 0, 0, 0.4f);
		m_filterObj.setCentering (true);

		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ (0, 0, 0);
		m_windowObj.changeSeq (0, false);
		m_windowObj.setParentObj (this);

		MenuButtonObj button;
		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		button.setTransXYZ (0, -128, -0.1f);
		// Unlike the other openers, this button is not put to sleep, so it responds during the
		// open animation.
		button.changeSeq2 (17,3);
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_CLOSE);
		m_buttonListObj.Add (button);

		int num = str.Length;
		int nCR = 0;
		for (int i = 0; i < num; i++) {
			// Each newline raises the text 12 units to keep multi-line messages centred. For
			// example, two newlines put it at y 88 instead of 64.
			if(str[i]=='\n'){
				nCR++;
			}
		}

		FontObj font = null;
		font = new FontObj ();
		font.setTransXYZ (0f, 64f+12*nCR, -1);
		font.setPlacement (FontObj.PLACE.CENTER);
		font.setParentObj (this);
		font.setSize (24);
		font.setColor (1, 1, 1, 1);
		font.setShadow (FontObj.SHADOW.EDGE);
		font.setShadowColor (0.2f, 0.2f, 0.2f, 1f);
		font.text (str);
		m_fontListObj.Add (font);

		m_phase = 0;
		// Scale restarts at zero and the phase resets, so exec replays the open animation.
		m_scale.x = 0;
		m_scale.y = 0;
	}

	public void openWaterOver()
	{
		m_filterObj = new TexObj();
		m_filterObj.load ("Graphics/Image/white01.png");
		m_filterObj.setSize (1, 1);
		m_filterObj.setScaleXYZ (1136, 900, 0);
		m_filterObj.setColor (0, 0, 0, 0.4f);
		m_filterObj.setCentering (true);
		
		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ (0, 0, 0);
		m_windowObj.changeSeq (0, false);
		m_windowObj.setParentObj (this);

		MenuButtonObj button;
		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		// Cancel sits on the right at x 128 and receive on the left at x -128.
		button.setTransXYZ (128, -128, -0.1f);
		button.changeSeq (14);
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_CANCEL);
		button.sleep(true);
		m_buttonListObj.Add (button);

		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		button.setTransXYZ (-128, -128, -0.1f);
		button.changeSeq (18);		//受取るときに表示されるボタンの見た目.
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_RECEIVE);
		button.sleep(true);
		m_buttonListObj.Add (button);

		FontObj font = null;
		font = new FontObj ();
		font.setTransXYZ (0f, 128, -1);
		font.setPlacement (FontObj.PLACE.CENTER);
		font.setParentObj (this);
		font.setSize (24);
		font.setColor (1, 1, 1, 1);
		font.text ("魔法の瓶の容量をオーバーして\n｢経験値の水｣を受取ろうとしています。\n\n受取った場合、オーバーしている分は\n破棄されますが受取りますか？");
		m_fontListObj.Add (font);

		m_phase = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	public void openItemSpOver(List<int> list)
	{
		m_filterObj = new TexObj();
		m_filterObj.load ("Graphics/Image/white01.png");
		m_filterObj.setSize (1, 1);
		m_filterObj.setScaleXYZ (1136, 900, 0);
		m_filterObj.setColor (0, 0, 0, 0.4f);
		m_filterObj.setCentering (true);
		
		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ (0, 0, 0);
		m_windowObj.changeSeq (0, false);
		m_windowObj.setParentObj (this);

		MenuButtonObj button;
		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		button.setTransXYZ (128, -128, -0.1f);
		button.changeSeq (14);
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_CANCEL);
		button.sleep(true);
		m_buttonListObj.Add (button);
		
		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		button.setTransXYZ (-128, -128, -0.1f);
		button.changeSeq (18);		//受取るときに表示されるボタンの見た目.
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_RECEIVE);
		button.sleep(true);
		m_buttonListObj.Add (button);
		
		FontObj font = null;

		font = new FontObj ();
		font.setTransXYZ (0f, 144, -1);
		font.setPlacement (FontObj.PLACE.CENTER);
		font.setParentObj (this);
		font.setSize (24);
		font.setColor (1, 1, 1, 1);
		font.text ("上限を超えて受取ってもよろしいですか？");
		m_fontListObj.Add (font);

		font = new FontObj ();
		font.setTransXYZ (0f, 112, -1);
		font.setPlacement (FontObj.PLACE.CENTER);
		font.setParentObj (this);
		font.setSize (22);
		font.setColor (1, 1, 0, 1);
		font.text ("※上限を超えて受取ったものは消滅します。");
		m_fontListObj.Add (font);

		string str = string.Empty;
		float y = 0;
		// Each overflowing item adds one line and raises the left-aligned block by 12. For
		// example, three overflowing items give y 36. When none overflow, the text is empty at y
		// 0.
		if (MissionManager.checkMoneyOver(list)) {
			str += "・ゴールド\n";
			y += 12;
		}
		if (MissionManager.checkGachaFreeOver (list)) {
			str += "・フリーガチャP\n";
			y += 12;
		}
		if (MissionManager.checkGachaPairOver (list)) {
			str += "・バディガチャP\n";
			y += 12;
		}

		if (MissionManager.checkWaterOver (list)) {
			str += "・経験値の水\n";
			y += 12;
		}
		if (MissionManager.checkCrystalOver (list)) {
			str += "・クリスタル\n";
			y += 12;
		}

		font = new FontObj ();
		font.setTransXYZ (-88, y, -1);
		font.setPlacement (FontObj.PLACE.LEFT);
		font.setParentObj (this);
		font.setSize (22);
		font.setColor (1, 1, 1, 1);
		font.text (str);
		m_fontListObj.Add (font);
		
		m_phase = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	public void openShereOver(List<int> list)
	{
		m_filterObj = new TexObj();
		m_filterObj.load ("Graphics/Image/white01.png");
		m_filterObj.setSize (1, 1);
		m_filterObj.setScaleXYZ (1136, 900, 0);
		m_filterObj.setColor (0, 0, 0, 0.4f);
		m_filterObj.setCentering (true);
		
		m_windowObj = new SS5AnimeObj ();
		m_windowObj.load ("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ (0, 0, 0);
		m_windowObj.changeSeq (0, false);
		m_windowObj.setParentObj (this);
		
		MenuButtonObj button;
		button = new MenuButtonObj ();
		button.load ("Graphics/UI/anim/common.bytes");
		button.setTransXYZ (0, -128, -0.1f);
		// Offers only the close button because this case cannot be received.
		button.changeSeq (15);
		button.setParentObj (this);
		button.setSize (180,80);
		button.regist (B_CLOSE);
		button.sleep(true);
		m_buttonListObj.Add (button);
		
		FontObj font = null;

		font = new FontObj ();
		font.setTransXYZ (0f, 112, -1);
		font.setPlacement (FontObj.PLACE.CENTER);
		font.setParentObj (this);
		font.setSize (24);
		font.setColor (1, 1, 1, 1);
		font.text ("上限を超えるため受取れません。");
		m_fontListObj.Add (font);
		
		string str = string.Empty;
		float y = 0;
		// Builds the item list the same way as openItemSpOver, but checks only the two sphere
		// kinds.
		if (MissionManager.checkShpereFreeOver (list)) {
			str += "・無償スフィア\n";
			y += 12;
		}
		if (MissionManager.checkShperePayOver (list)) {
			str += "・有償スフィア\n";
			y += 12;
		}

		font = new FontObj ();
		font.setTransXYZ (-88, y, -1);
		font.setPlacement (FontObj.PLACE.LEFT);
		font.setParentObj (this);
		font.setSize (22);
		font.setColor (1, 1, 1, 1);
		font.text (str);
		m_fontListObj.Add (font);

		m_phase = 0;
		m_scale.x = 0;
		m_scale.y = 0;
	}

	/// <summary>
	/// Buttons are unregistered before delete drops the list, so no stale button stays registered.
	/// </summary>
	public void close()
	{
		for (int i=0; i<m_buttonListObj.Count; i++) {
			m_buttonListObj [i].registOut ();
		}
		delete ();
	}

	/// <summary>
	/// Drops all content but leaves m_phase as it was. checkClose turns true immediately afterward.
	/// </summary>
	public void delete()
	{
		m_filterObj = null;
		m_windowObj = null;
		
		m_buttonListObj.Clear ();
		m_fontListObj.Clear ();
	}

	public bool checkOpen()
	{
		// Requires both content and a finished open animation.
		if (m_windowObj != null) {
			if (m_phase != 0) {
				return true;
			}
		}

		return false;
	}

	public bool checkClose()
	{
		if (m_windowObj == null) {
			return true;
		}

		return false;
	}

	public void setOpenSpeed(float speed)
	{
		m_openSpeed = speed;
	}
}

//============================================================
// OrgDetailAbilityObj.
//============================================================
public class OrgDetailAbilityObj : BaseObj
{
	/// <summary>
	/// The number of ability slots, taken from the rider's master data.
	/// </summary>
	protected int m_iconCount;
	/// <summary>
	/// The number of leading slots whose lock marker is removed.
	/// </summary>
	protected int m_releaseCount;

	protected BoxDataRider m_riderBoxData;
	protected RiderData m_riderData;
	
	protected AbilityIconObj[] m_iconObj;
	protected SS5AnimeObj[] m_lockObj;

	protected string m_touchStr;

	//============================================================
	// 基本処理.
	//============================================================
	
	// コンストラクタ.
	public OrgDetailAbilityObj()
	{
	}
	
	// 初期化.
	public override void init()
	{
	}
	
	// 実行.
	public override void exec()
	{
		// 計算.
		calcMatrix();

		for (int i=0; i<m_iconCount; i++) {
			m_iconObj [i].exec ();
		}

		for (int i=0; i<m_iconCount; i++) {
			// Released slots hold null locks, so the lock passes are null-checked.
			if(m_lockObj[i]!=null){
				m_lockObj [i].exec ();
			}
		}
	}

	// 描画.
	public override void draw()
	{
		// Draws the icons only. drawIcon also draws the remaining locks.
		for (int i=0; i<m_iconCount; i++) {
			m_iconObj [i].draw ();
		}
	}

	// 解放.
	public override void exit()
	{
	}

	public void drawIcon()
	{
		for (int i=0; i<m_iconCount; i++) {
			m_iconObj [i].draw ();
		}
		for (int i=0; i<m_iconCount; i++) {
			if(m_lockObj[i]!=null){
				m_lockObj [i].draw ();
			}
		}
	}

	public void setup(BoxDataRider rider)
	{
		m_riderBoxData = rider;
		m_riderData = DatabaseManager.getRider (m_riderBoxData.m_id);
		SkillData skill = null;
		int rarity = 1;
		// Slots are sized by the master-data ability count, not by the player's box data.
		m_iconCount = m_riderData.m_abilityCount;
		m_releaseCount = m_riderBoxData.getAbilityRelease ();
		int activeCount = m_riderBoxData.getAbilityActive();

		m_iconObj = new AbilityIconObj[m_iconCount];
		m_lockObj = new SS5AnimeObj[m_iconCount];
		for (int i=0; i<m_iconCount; i++) {

			skill = DatabaseManager.getSkillData (m_riderData.m_ability [i]);
			if (skill != null) {
				rarity = skill.m_rarity;
			}
			
			m_iconObj [i] = new AbilityIconObj ();
			m_iconObj [i].setup (m_riderData.m_ability [i],rarity);
			// Icons are spaced 78 apart, and each lock sits 24 right and 22 below its icon.
			m_iconObj [i].setTransX (i*78);
			// Every icon starts dimmed to 30% grey, and the loop below brightens the active ones.
			m_iconObj [i].setColor (0.3f, 0.3f, 0.3f, 1f);
			m_iconObj [i].setParentObj (this);

			m_lockObj [i] = null;
			m_lockObj [i] = new SS5AnimeObj ();
			m_lockObj [i].load ("Graphics/UI/anim/organization.bytes");
			m_lockObj [i].changeSeq (10, false);
			m_lockObj [i].setTransXYZ (i*78+24, -22, 0);
			m_lockObj [i].setParentObj (this);
		}

		// Both passes stop at the slot count. For example, with 4 slots, 2 released and 1 active,
		// only icon 0 is bright and locks remain on slots 2 and 3.
		for (int i=0; i<activeCount; i++) {
			if(i>=m_iconCount){
				break;
			}
			m_iconObj[i].setColor(1,1,1,1);
		}

		for (int i=0; i<m_releaseCount; i++) {
			if(i>=m_iconCount){
				break;
			}
			m_lockObj[i] = null;
		}
	}

	public bool checkTouchAbility()
	{
		Vector2 pos;
		for (int i=0; i<m_iconCount; i++) {
			// Uses the icon's world translation from its matrix and a 64-unit square scaled by
			// this object's scale.
			pos = new Vector2(m_iconObj[i].getMatrix().m03,m_iconObj[i].getMatrix().m13);
			if (StTouch.touchRectHold (0, pos.x, pos.y, 64f*m_scale.x, 64f*m_scale.y)) {
				// The first hit stores the ability id, slot index, and truncated hold position as
				// comma-separated text, for example "1203,1,410,-96".
				m_touchStr = m_riderData.m_ability[i].ToString()+","+i.ToString() +","+((int)StTouch.getHoldPos (-1).x).ToString() +","+((int)StTouch.getHoldPos (-1).y).ToString();
				return true;
			}
		}

		return false;
	}

	public string getTouchAbilityStr()
	{
		// Returns the text from the last hit. It stays null until a touch has landed.
		return m_touchStr;
	}
}
