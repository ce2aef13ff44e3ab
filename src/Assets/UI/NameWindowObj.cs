//=========================================================
//作成設定
//=========================================================
public class NameWindowObj : BaseObj
{
	//========================================================
	//メンバ
	//========================================================
	//ベース
	protected SS5AnimeObj m_baseObj;
	//名前
	protected FontObj m_nameObj;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NameWindowObj()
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
		
		m_baseObj.exec();
		m_nameObj.exec();
	}

	/// <summary>
	/// 描画
	/// </summary>
	/// <returns></returns>
	public override void draw()
	{
		m_baseObj.draw();
		m_nameObj.draw();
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
		m_baseObj.load("Graphics/Ss5Res/anim/common.bytes");
		m_baseObj.setTransXYZ(0,0,0);
		m_baseObj.changeSeq(3/*窓枠*/,false);
		m_baseObj.setParentObj(this);
		
		//名前
		m_nameObj = new FontObj();
		m_nameObj.setTransXYZ(-66,13,-1);
		m_nameObj.setPlacement(FontObj.PLACE.LEFT);
		m_nameObj.setParentObj(this);
		m_nameObj.setSize(22);
		m_nameObj.setColor (1,1,1,1);
		m_nameObj.setShadow(FontObj.SHADOW.EDGE);
		m_nameObj.setShadowColor(0,0,0,1);
		//ユーザー名
		m_nameObj.text(UserInfo.NAME);
	}
}
