/*
 * A popup for choosing how many of one item to use. setup builds the window, plus/minus art, a
 * count bar, name and number labels and decide/cancel buttons from a BoxDataItemSp; most children
 * are parented to this window, and the two number labels to the count bar. Each exec reads
 * repeated touches on the plus and minus areas to move m_nowCount between 0 and the item's m_num,
 * capped further by m_limitMax when set, then updates every child; draw renders them. exec and
 * draw touch the window and the three bar objects without null checks, so setup must run first.
 * getSelectData then reports the chosen count.
 */
using UnityEngine;

public class CountWindowObj : BaseObj
{
	/// <summary>
	/// Chooses the frame of sequence 8 for the count bar; read by setup and by setType.
	/// </summary>
	protected int m_type; //!< ウィンドウ種別
	/// <summary>
	/// Initial value of m_nowCount and of the selected-count label.
	/// </summary>
	protected int m_startCount; //!< 開始個数

	//--------------------------------------------------------------
	/// @name オブジェクト(第一世代)
	/// @{

	protected int m_nowCount = 0; //!< 現在選択個数

	/// <summary>
	/// Source item: its m_num is the upper bound for the count and is shown as the held amount, and
	/// getSelectData copies its id and m_mdata.
	/// </summary>
	protected BoxDataItemSp m_data; //!< 選択中のデータ

	protected SS5AnimeObj m_windowObj; //!< ウィンドウ画像

	protected SS5AnimeObj m_plusBaseObj; //!< +
	protected SS5AnimeObj m_minusBaseObj; //!< -
	protected SS5AnimeObj m_selectBaseObj; //!< 個数バー

	protected MenuButtonObj m_decideObj; //!< 決定ボタン
	protected MenuButtonObj m_cancelObj; //!< キャンセルボタン

	protected FontObj m_nameFontObj; //!< データ名
	protected FontObj m_plusFontObj; //!< +
	protected FontObj m_minusFontObj; //!< -
	protected FontObj m_posseFontObj; //!< 投票数
	protected FontObj m_selectFontObj; //!< 個数

	/// @}
	//--------------------------------------------------------------

	protected int m_limitMax = -1;

	public override void init()
	{}

	public override void exec()
	{
		// Plus and minus are tested in an if/else-if, so at most one of them changes the count per
		// frame; each hit area is 72 by 72 at its object's matrix translation.
		if (StTouch.touchRectRepeat(0, m_plusBaseObj.getMatrix().m03, m_plusBaseObj.getMatrix().m13, 72.0f, 72.0f)) {
			// Increments only while below the held amount and, if a limit is set, below that
			// limit. With m_num 5 and limit 3, the count stops at 3.
			if (m_nowCount < m_data.m_num) {
				if (m_limitMax != -1) {
					if (m_nowCount < m_limitMax) {
						m_nowCount++;
					}
				} else {
					m_nowCount++;
				}

				// The label is rewritten only when the count actually changes.
				m_selectFontObj.text(string.Format("{0:0}", m_nowCount));
			}
		} else if (StTouch.touchRectRepeat(0, m_minusBaseObj.getMatrix().m03, m_minusBaseObj.getMatrix().m13, 72.0f, 72.0f)) {
			// The count never goes below 0.
			if (m_nowCount > 0) {
				m_nowCount--;
				m_selectFontObj.text(string.Format("{0:0}", m_nowCount));
			}
		}
		
		// This window's matrix is recomputed before its children run, so children that read their
		// parent's matrix use this frame's value.
		calcMatrix();
		
		m_windowObj.exec();
		m_plusBaseObj.exec();
		m_minusBaseObj.exec();
		m_selectBaseObj.exec();

		// The buttons and labels are null-checked here, unlike the four animation objects above.
		if (m_decideObj != null) {
			m_decideObj.exec ();
		}
		if (m_cancelObj != null) {
			m_cancelObj.exec ();
		}

		if (m_nameFontObj != null) {
			m_nameFontObj.exec();
		}
		if (m_plusFontObj != null) {
			m_plusFontObj.exec();
		}
		if (m_minusFontObj != null) {
			m_minusFontObj.exec();
		}
		if (m_posseFontObj != null) {
			m_posseFontObj.exec();
		}
		if (m_selectFontObj != null) {
			m_selectFontObj.exec();
		}
	}

	public override void draw()
	{
		m_windowObj.draw();
		m_plusBaseObj.draw();
		m_minusBaseObj.draw();
		m_selectBaseObj.draw();

		if (m_decideObj != null) {
			m_decideObj.draw();
		}
		if (m_cancelObj != null) {
			m_cancelObj.draw();
		}

		if (m_nameFontObj != null) {
			m_nameFontObj.draw();
		}
		if (m_plusFontObj != null) {
			m_plusFontObj.draw();
		}
		if (m_minusFontObj != null) {
			m_minusFontObj.draw();
		}
		if (m_posseFontObj != null) {
			m_posseFontObj.draw();
		}
		if (m_selectFontObj != null) {
			m_selectFontObj.draw();
		}
	}

	public override void exit()
	{}

	/// @brief オープン
	public void setup(BoxDataItemSp data, int startCount = 0)
	{
		m_data = data;
		
		m_startCount = startCount;
		m_nowCount = m_startCount;

		setTransXYZ(0.0f, 0.0f, 0.0f);

		//--------------------------------------------------------------
		/// @name オブジェクト(第一世代)
		/// @{

		//--------------------------------------------------------------
		// ウィンドウ
		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0.0f, 0.0f, 0.0f);
		m_windowObj.setParentObj(this);

		//--------------------------------------------------------------
		// +
		m_plusBaseObj = new SS5AnimeObj();
		m_plusBaseObj.load("Graphics/UI/anim/listsystem.bytes");
		m_plusBaseObj.changeSeq2(7, 0, false);//プラスボタン配置済み
		m_plusBaseObj.setTransXYZ(204.0f, 40.0f, 0.0f);
		m_plusBaseObj.setParentObj(this);
		//--------------------------------------------------------------
		// -
		m_minusBaseObj = new SS5AnimeObj();
		m_minusBaseObj.load("Graphics/UI/anim/listsystem.bytes");
		m_minusBaseObj.changeSeq2(7, 1, false);
		m_minusBaseObj.setTransXYZ(104.0f, 40.0f, 0.0f);
		m_minusBaseObj.setParentObj(this);
		//--------------------------------------------------------------
		// 個数バー
		m_selectBaseObj = new SS5AnimeObj();
		m_selectBaseObj.load("Graphics/UI/anim/listsystem.bytes");
		m_selectBaseObj.changeSeq2(8, m_type, false);
		m_selectBaseObj.setTransXYZ(-92.0f, 40.0f, 0.0f);
		m_selectBaseObj.setParentObj(this);
		
		//--------------------------------------------------------------
		// データ名
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0.0f, 128.0f, 0.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_nameFontObj.setSize(24);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_nameFontObj.text(m_data.m_mdata.m_name);
		m_nameFontObj.setParentObj(this);

		//--------------------------------------------------------------
		// 投票数
		m_posseFontObj = new FontObj();
		m_posseFontObj.setTransXYZ(60.0f, 18.0f, 0.0f);
		m_posseFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_posseFontObj.setSize(20);
		m_posseFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_posseFontObj.text(string.Format("{0:0}", m_data.m_num));
		m_posseFontObj.setParentObj(m_selectBaseObj);
		//--------------------------------------------------------------
		// 選択個数
		m_selectFontObj = new FontObj();
		m_selectFontObj.setTransXYZ(60.0f, -16.0f, 0.0f);
		m_selectFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_selectFontObj.setSize(20);
		m_selectFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		m_selectFontObj.text(string.Format("{0:0}", m_startCount));
		m_selectFontObj.setParentObj(m_selectBaseObj);
		//--------------------------------------------------------------
		// 決定ボタン
		m_decideObj = new MenuButtonObj();
		m_decideObj.load("Graphics/UI/anim/listsystem.bytes");
		m_decideObj.setTransXYZ(-128.0f, -112.0f, 0.0f);
		m_decideObj.changeSeq(4);
		m_decideObj.setSize(192, 80);
		m_decideObj.regist("決定");
		m_decideObj.setParentObj(this);
		//--------------------------------------------------------------
		// キャンセルボタン
		m_cancelObj = new MenuButtonObj();
		m_cancelObj.load("Graphics/UI/anim/listsystem.bytes");
		m_cancelObj.setTransXYZ(128.0f, -112.0f, 0.0f);
		m_cancelObj.changeSeq(3);
		m_cancelObj.setSize(192, 80);
		m_cancelObj.regist("キャンセル");
		m_cancelObj.setParentObj(this);

		/// @}
		//--------------------------------------------------------------
	}

	public void open()
	{
		// Buttons and scrolls are each slept, kept under the same list name, then reset, in the
		// same order for both managers.
		ButtonManager.sleepAll(true);
		ButtonManager.keepList("個数選択待機");
		ButtonManager.reset();
		ScrollManager.sleepAll(true);
		ScrollManager.keepList("個数選択待機");
		ScrollManager.reset();
	}

	public void setType(int type)
	{
		// Stored even before setup, so setup then uses it for the count bar.
		m_type = type;
		// Before setup there is no count bar; the stored type is applied when setup builds it.
		if (m_selectBaseObj != null) {
			m_selectBaseObj.changeSeq2(8, m_type, false);
		}
	}

	/// <summary>
	/// True when nothing is selected, for example after pressing minus down to 0.
	/// </summary>
	public bool checkZeroCount()
	{
		if (m_nowCount == 0) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// -1 means no limit. The limit is checked only when incrementing, so setting it below the
	/// current count does not lower that count.
	/// </summary>
	public void setLimitMax(int max)
	{
		m_limitMax = max;
	}

	public void resetLimitMax()
	{
		m_limitMax = -1;
	}

	public BoxDataItemSp getSelectData()
	{
		// Returns a new item carrying the chosen count instead of the held amount; m_data itself
		// is not modified.
		BoxDataItemSp data = new BoxDataItemSp();
		data.m_id = m_data.m_id;
		data.m_mdata = m_data.m_mdata;
		data.m_num = m_nowCount;
		return data;
	}
}
