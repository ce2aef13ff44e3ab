//=========================================================
//作成設定
//=========================================================
public class RankWindowObj : BaseObj
{
	//========================================================
	//メンバ
	//========================================================
	//ベース
	protected SS5AnimeObj m_baseObj;
	//ランク
	protected FontObj m_rankFontObj;
	//EXP
	protected FontObj m_expFontObj;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RankWindowObj()
	{
	}

	/// <summary>
	/// ハッシュやリストなどの初期化を行う
	/// シーン上で一回だけ通るところ
	/// </summary>
	/// <returns></returns>
	public override void init()
	{
	}

	/// <summary>
	/// 計算
	/// </summary>
	/// <returns></returns>
	public override void exec()
	{
		//行列計算
		calcMatrix();
		
		// The frame object is used without a null check, so setup must run before the first exec
		// or draw, while the two text objects are skipped when they are still null.
		m_baseObj.exec();
		//ランク
		if(m_rankFontObj != null){
			m_rankFontObj.exec();
		}
		//EXP
		if(m_expFontObj != null){
			m_expFontObj.exec();
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	/// <returns></returns>
	public override void draw()
	{
		// Drawing follows the same order as exec, with the frame first and then the rank and EXP
		// text.
		m_baseObj.draw();
		//ランク
		if(m_rankFontObj != null){
			m_rankFontObj.draw();
		}
		//EXP
		if(m_expFontObj != null){
			m_expFontObj.draw();
		}
	}

	/// <summary>
	/// リスト、ハッシュの後片付け
	/// シーンの終わりにかならず１回通るところ
	/// </summary>
	/// <returns></returns>
	public override void exit()
	{
	}

	//=========================================================
	//独自function
	//=========================================================
	//セットアップ
	public void setup()
	{
		//ベース
		m_baseObj = new SS5AnimeObj();
		// The frame is sequence 5 of common.bytes, the same file that the name window uses with
		// sequence 3 and the currency window uses with sequence 4.
		m_baseObj.load("Graphics/Ss5Res/anim/common.bytes");
		m_baseObj.setTransXYZ(0,0,0);
		m_baseObj.changeSeq(5/*窓枠*/,false);
		m_baseObj.setParentObj(this);
		
		//ランク
		m_rankFontObj = new FontObj();
		// The rank text is centred at x -128 and drawn in black at size 22, and its value is read
		// from UserInfo only once here.
		m_rankFontObj.setTransXYZ(-128,1,0);
		m_rankFontObj.setPlacement(FontObj.PLACE.CENTER);
		m_rankFontObj.setParentObj(this);
		m_rankFontObj.setSize(22);
		m_rankFontObj.setColor (0,0,0,1);
		//ランク
		m_rankFontObj.text(UserInfo.RANK.ToString());
		
		//EXP
		int getNextExp = DatabaseManager.getRankNextExp(UserInfo.RANK) - UserInfo.EXP;
		// The remainder is the value of getRankNextExp for the current rank minus UserInfo.EXP,
		// clamped at zero. For example, 100 - 120 gives -20, which is shown as 0.
		if(getNextExp < 0){
			getNextExp = 0;
		}

		m_expFontObj = new FontObj();
		// The text is right-aligned at x 200, so longer numbers extend to the left from that
		// point.
		m_expFontObj.setTransXYZ(200,12,0);
		m_expFontObj.setPlacement(FontObj.PLACE.RIGHT);
		m_expFontObj.setParentObj(this);
		m_expFontObj.setSize(22);
		m_expFontObj.setColor (0,0,0,1);
		//次EXP
		m_expFontObj.text(getNextExp.ToString());
	}
}
