//=========================================================
//作成設定
//=========================================================
public class StoneMoneyWaterWindowObj : BaseObj
{
	//========================================================
	//メンバ
	//========================================================
	//ベース
	protected SS5AnimeObj m_baseObj;
	//＋ボタン
	protected MenuButtonObj m_plusButtonObj;
	//石(課金)
	protected FontObj m_spherePayObj;
	//石
	protected FontObj m_sphereFreeObj;
	//コイン
	protected FontObj m_moneyObj;
	//スタミナ表示用
	protected FontObj m_waterObj;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public StoneMoneyWaterWindowObj()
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
		
		// The frame and the plus button have no null check, so setup must run before exec or draw.
		m_baseObj.exec();
		// The plus button is processed every frame like the other children.
		m_plusButtonObj.exec();
		//石
		if(m_spherePayObj != null){
			// Each text object is skipped while it is null.
			m_spherePayObj.exec();
		}
		//石
		if(m_sphereFreeObj != null){
			m_sphereFreeObj.exec();
		}
		//コイン
		if(m_moneyObj != null){
			m_moneyObj.exec();
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	/// <returns></returns>
	public override void draw()
	{
		// Drawing follows the exec order, frame and button first and then the three counts.
		m_baseObj.draw();
		m_plusButtonObj.draw();
		//石
		if(m_spherePayObj != null){
			m_spherePayObj.draw();
		}
		//石
		if(m_sphereFreeObj != null){
			m_sphereFreeObj.draw();
		}
		//コイン
		if(m_moneyObj != null){
			m_moneyObj.draw();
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
		// The frame is sequence 4 of common.bytes.
		m_baseObj.load("Graphics/Ss5Res/anim/common.bytes");
		m_baseObj.setTransXYZ(0,0,0);
		m_baseObj.changeSeq(4/*窓枠*/,false);
		m_baseObj.setParentObj(this);
		
		//ボタン(＋)
		m_plusButtonObj = new MenuButtonObj();
		m_plusButtonObj.load("Graphics/Ss5Res/anim/common.bytes");
		// The plus button sits at x -270 with a 64 by 64 size and is registered under "石購入", the
		// key that ButtonManager uses for presses.
		m_plusButtonObj.setTransXYZ(-270,0,0);
		m_plusButtonObj.changeSeq(7/*＋ボタン*/);
		m_plusButtonObj.setParentObj(this);
		m_plusButtonObj.setSize(64,64);
		m_plusButtonObj.regist("石購入");
		
		//石（課金）
		m_spherePayObj = new FontObj();
		// The paid and free counts are right-aligned at x -164 and x -120, so their right edges
		// are 44 units apart and longer numbers grow to the left.
		m_spherePayObj.setTransXYZ(-164,12,0);
		m_spherePayObj.setPlacement(FontObj.PLACE.RIGHT);
		m_spherePayObj.setParentObj(this);
		m_spherePayObj.setSize(22);
		m_spherePayObj.setColor (0,0,0,1);
		//石数
		m_spherePayObj.text(UserInfo.SPHERE_PAY.ToString());
		
		//石
		m_sphereFreeObj = new FontObj();
		// The free count uses the same size and colour as the paid count, and its value is read
		// from UserInfo only once here.
		m_sphereFreeObj.setTransXYZ(-120,12,0);
		m_sphereFreeObj.setPlacement(FontObj.PLACE.RIGHT);
		m_sphereFreeObj.setParentObj(this);
		m_sphereFreeObj.setSize(22);
		m_sphereFreeObj.setColor (0,0,0,1);
		//石数
		m_sphereFreeObj.text(UserInfo.SPHERE_FREE.ToString());
		
		//コイン
		m_moneyObj = new FontObj();
		// Coins are right-aligned at x 54. All three numbers are snapshots taken in setup, and
		// exec never refreshes them.
		m_moneyObj.setTransXYZ(54,12,0);
		m_moneyObj.setPlacement(FontObj.PLACE.RIGHT);
		m_moneyObj.setParentObj(this);
		m_moneyObj.setSize(22);
		m_moneyObj.setColor (0,0,0,1);
		//コイン数
		m_moneyObj.text(UserInfo.MONEY.ToString());
	}
}
