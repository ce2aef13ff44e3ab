/// <summary>
/// A name entry window. setup copies UserInfo.NAME and builds the window art, labels, a decide
/// button and a text slot, adding each to the base class lists. Each exec enables the button only
/// while the entered name differs from UserInfo.NAME. checkTouchName detects a tap on the slot, and
/// setName stores the new name cut to eight characters and shows it.
/// </summary>
public class NameChangeObj : OtherWindowBaseObj {

	protected MenuButtonObj		m_buttonObj;			// 決定ボタン

	protected SS5AnimeObj		m_userNameBaseObj;		// ユーザー名ベース
	protected FontObj			m_nameFontObj;			// ユーザー名フォント
	protected string			m_name = string.Empty;

	public				NameChangeObj(){
	}

	public override void	init(){
	}

	public override void	exec(){
		if(m_buttonObj != null){
			// Until setName changes it, m_name equals UserInfo.NAME, so the button starts
			// disabled.
			if(m_name != UserInfo.NAME) m_buttonObj.enable();
			else						m_buttonObj.disable();
		}
		base.exec();
	}

	public override void	draw(){
		base.draw();
	}

	public override void	exit(){
		base.exit();
	}

	public override void	setup(){
		m_name = UserInfo.NAME;

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/title.bytes");
		m_windowObj.changeSeq2(0, 1, false);
		m_windowObj.setTransXYZ(0, 0, 0);
		m_windowObj.setParentObj(this);
		m_ss5AnimList.Add(m_windowObj);

		SS5AnimeObj ss5 = null;
		ss5 = new SS5AnimeObj();
		ss5.load("Graphics/UI/anim/title.bytes");
		ss5.changeSeq2(10, 0, false);
		ss5.setTransXYZ(-160.0f, 40.0f, 0);
		ss5.setParentObj(this);
		m_ss5AnimList.Add(ss5);

		m_userNameBaseObj = new SS5AnimeObj();
		m_userNameBaseObj.load("Graphics/UI/anim/title.bytes");
		m_userNameBaseObj.changeSeq2(1, 0, false);
		m_userNameBaseObj.setTransXYZ(128.0f, 40.0f, 0);
		m_userNameBaseObj.setParentObj(this);
		m_ss5AnimList.Add(m_userNameBaseObj);

		m_buttonObj = new MenuButtonObj();
		m_buttonObj.load("Graphics/UI/anim/title.bytes");
		m_buttonObj.setTransXYZ(0, -112.0f, 0);
		m_buttonObj.changeSeq(3);
		m_buttonObj.setSize(280.0f, 70.0f);
		m_buttonObj.regist("決定");
		m_buttonObj.setParentObj(this);
		m_buttonList.Add(m_buttonObj);

		FontObj font = null;
		font = new FontObj();
		font.setTransXYZ(0, 120, 0);
		font.setSize(32);
		font.setColor(1, 1, 1, 1);
		font.text("ユーザー名を入力してください。");
		font.setPlacement(FontObj.PLACE.CENTER);
		font.setParentObj(this);
		m_fontList.Add(font);

		font = new FontObj();
		font.setTransXYZ(0, -24, 0);
		font.setSize(20);
		font.setColor(1, 1, 1, 1);
		font.text("※ユーザー名は最大8文字です。それ以上の文字は削除されます。");
		font.setPlacement(FontObj.PLACE.CENTER);
		font.setParentObj(this);
		m_fontList.Add(font);
		
		m_nameFontObj = new FontObj();
		m_nameFontObj.setTransXYZ(0, 2, 0);
		m_nameFontObj.setSize(26);
		m_nameFontObj.setColor(1, 1, 1, 1);
		m_nameFontObj.text(m_name);
		m_nameFontObj.setPlacement(FontObj.PLACE.CENTER);
		// Parented to the slot base so the name is centred on it.
		m_nameFontObj.setParentObj(m_userNameBaseObj);
		m_fontList.Add(m_nameFontObj);
	}

	public bool checkTouchName(){
		if(m_userNameBaseObj == null) return false;
		// The hit rectangle, 256 by 70, is placed at the slot's world position taken from its
		// matrix.
		if (StTouch.touchRectTrigger(0, m_userNameBaseObj.getMatrix().m03, m_userNameBaseObj.getMatrix().m13, 256.0f, 70.0f)){
			return true;
		}
		return false;
	}

	public void setName(string name){
		// Calls made before setup are ignored.
		if(m_nameFontObj == null)	return;
		// Names longer than 8 are truncated, so a 10-character name keeps its first 8.
		m_name = (name.Length > 8)?name.Substring(0 ,8):name;
		m_nameFontObj.text(m_name);
	}

	public string getName(){
		return m_name;
	}
}
