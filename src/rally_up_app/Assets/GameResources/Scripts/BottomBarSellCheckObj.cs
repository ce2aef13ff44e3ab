//--------------------------------------------------------
/// <summary>
/// アイテム売却確認表示処理
/// </summary>
//---------------------------------------------------------
public class BottomBarSellCheckObj : BaseObj
{
//****************************************************
//メンバ変数(protected)
//****************************************************
	protected SS5AnimeObj		m_baseObj;

	/// <summary>
	/// Both children stay null until setup runs. exec and draw skip whichever is null, so nothing
	/// updates or renders before setup.
	/// </summary>
	protected MenuButtonObj		 m_decideObj;

//****************************************************
//メンバ関数
//****************************************************
	public BottomBarSellCheckObj() {
	}
//****************************************************
//initialize、execute、draw、exit override関数
//****************************************************
	public override void init()  {

	}

	public override void exec()  {
        // calcMatrix runs before the children update, then the bar and the button are executed in
        // that order.
        calcMatrix();
        if (m_baseObj != null) {
            m_baseObj.exec();
        }
		if(m_decideObj != null) {
			m_decideObj.exec();
		}
	}

	public override void draw()  {
		// The bar is drawn before the button, in the same order exec updates them.
		if(m_baseObj != null) {
			m_baseObj.draw();
		}
		if(m_decideObj != null) {
			m_decideObj.draw();
		}
	}

	public override void exit()  {

	}

//****************************************************
//メンバ関数
//****************************************************
	public void setup() {

        //バー
        m_baseObj = new SS5AnimeObj();
        // The bar and the button load the same animation file but use different sequences, 5 and
        // 13. Both are placed with setTransBottomXYZ.
        m_baseObj.load("Graphics/UI/anim/common.bytes");
        m_baseObj.changeSeq(5,false);
        m_baseObj.setTransBottomXYZ(0.0f,48.0f,0.0f);

		//buttonObj
		m_decideObj = new MenuButtonObj();
		m_decideObj.load("Graphics/UI/anim/common.bytes");
		m_decideObj.setTransBottomXYZ(400.0f,43.0f,0.0f);
		m_decideObj.changeSeq(13);
		m_decideObj.setSize(192.0f,80.0f);
		m_decideObj.regist("決定");

	}
 }
