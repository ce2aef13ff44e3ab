/*
 * Draws one reward cell: a kind badge, an icon, the name on a name plate and the count on a count
 * plate, all parented to this object. setup looks the reward up in DatabaseManager for its
 * category, icon and name. Drawing is split into plate, icon and text passes that a list can call
 * across many cells in turn. Each pass first checks that the cell's vertical position lies on
 * screen and draws nothing otherwise.
 */
using UnityEngine;

public class RunResultItemSingleObj : BaseObj
{
	//.................................

	protected ResultReward		m_reward;

	// 表示オブジェクト関連.
	protected SS5AnimeObj		m_baseObj;
	protected SS5AnimeObj		m_nameBaseObj;
	protected SS5AnimeObj		m_numBaseObj;
	protected SS5AnimeObj		m_kindObj;
	protected IconSingleObj		m_iconObj;
	protected FontObj			m_nameFontObj;
	protected FontObj			m_numFontObj;

	//.................................

	// コンストラクタ
	public RunResultItemSingleObj(){}

	// 初期化(new時に1回呼ぶ)
	public override void init()
	{
	}

	// 更新＆描画
	public override void exec()
	{
		calcMatrix();

		if(m_baseObj != null){m_baseObj.exec();}
		if(m_nameBaseObj != null){m_nameBaseObj.exec();}
		if(m_numBaseObj != null){m_numBaseObj.exec();}
		if(m_kindObj != null){m_kindObj.exec();}
		if(m_iconObj != null){m_iconObj.exec();}
		if(m_nameFontObj != null){m_nameFontObj.exec();}
		if(m_numFontObj != null){m_numFontObj.exec();}
	}

	// 描画
	public override void draw()
	{
		drawResult();
		drawIcon();
		drawFont();
	}

	// 描画
	public void drawResult()
	{
		// Each pass repeats the visibility test because a list may call the passes separately.
		if(!checkDraw()){return;}

		if(m_baseObj != null){m_baseObj.draw();}
		if(m_nameBaseObj != null){m_nameBaseObj.draw();}
		if(m_numBaseObj != null){m_numBaseObj.draw();}
		if(m_kindObj != null){m_kindObj.draw();}
	}

	// 描画
	public void drawIcon()
	{
		if(!checkDraw()){return;}

		if(m_iconObj != null){m_iconObj.drawIcon();}
	}

	// 描画
	public void drawFont()
	{
		if(!checkDraw()){return;}

		if(m_nameFontObj != null){m_nameFontObj.draw();} 
		if(m_numFontObj != null){m_numFontObj.draw();} 
	}

	// 解放
	public override void exit()
	{
	}

	// ハンドル
	public void setup(ResultReward rr)
	{
		m_reward = rr;
		int malCategory = DatabaseManager.getCategory(rr.m_id);
		
		// 各オブジェクト

		m_nameBaseObj = new SS5AnimeObj();
		m_nameBaseObj.load("Graphics/UI/anim/result.bytes");
		m_nameBaseObj.changeSeq(7, false);
		m_nameBaseObj.setTransXYZ(56.0f, 0.0f, 0.0f);
		m_nameBaseObj.setUVSqueezeFlag(true, 1.0f);
		m_nameBaseObj.setParentObj(this);

		m_numBaseObj = new SS5AnimeObj();
		m_numBaseObj.load("Graphics/UI/anim/result.bytes");
		m_numBaseObj.changeSeq(12, false);
		m_numBaseObj.setTransXYZ(208.0f, -38.0f, 0.0f);
		m_numBaseObj.setParentObj(this);

		m_kindObj = new SS5AnimeObj();
		m_kindObj.load("Graphics/UI/anim/result.bytes");
		// Category picks the badge frame of sequence 35: category 1 gives frame 0, 2 gives 1, 5
		// gives 2, 6 gives 3, and any other value, including 3 or 4, gives frame 4.
		if(malCategory == 1)		{m_kindObj.changeSeq2(35, 0, false);}
		else if(malCategory == 2)	{m_kindObj.changeSeq2(35, 1, false);}
		else if(malCategory == 5)	{m_kindObj.changeSeq2(35, 2, false);}
		else if(malCategory == 6)	{m_kindObj.changeSeq2(35, 3, false);}
		else						{m_kindObj.changeSeq2(35, 4, false);}
		m_kindObj.setTransXYZ(-64.0f, 38.0f, 0.0f);
		m_kindObj.setParentObj(this);

		// アイコンオブジェクト
		m_iconObj = new IconSingleObj();
		m_iconObj.setTransXYZ(-186.0f, 0.0f, 0.0f);
		m_iconObj.setupSimple(m_reward.m_id);
		m_iconObj.setParentObj(this);
		
		// アイテム名前
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(-176.0f, 0.0f, 0.0f);
		m_nameFontObj.setSize(20);
		m_nameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// A zero count shows a fixed placeholder text instead of the database name.
		if(m_reward.m_num == 0){m_nameFontObj.text("表示テスト中です。");}
		else{m_nameFontObj.text(DatabaseManager.getNameAllDB(m_reward.m_id));}     
		// Long names are limited to 352 units wide, left aligned from x -176 relative to the name
		// plate.
		m_nameFontObj.setStrWidthLimit(352.0f);
		m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameFontObj.setParentObj(m_nameBaseObj);

		// アイテム差分数
		m_numFontObj = new FontObj();
		m_numFontObj.setTransXYZ(0.0f, 2.0f, 0.0f);
		m_numFontObj.setSize(20);
		m_numFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
		// The count is printed as the integer followed by "個", centred on the count plate.
		m_numFontObj.text(m_reward.m_num.ToString() + "個");     
		m_numFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_numFontObj.setParentObj(m_numBaseObj);
	}

	// 表示チェック
	public bool checkDraw()
	{
		// m13 of the matrix from the last calcMatrix, run in exec, is taken as the cell's y; the
		// cell is visible only when BOTTOM <= y <= TOP, so cells scrolled past either edge are
		// skipped, while a cell exactly on an edge still counts as visible.
		if(m_mat.m13 < DisplayPos.BOTTOM){return false;}
		if(DisplayPos.TOP < m_mat.m13){return false;}
		return true;
	}
}
