/*
 * Runs a modal window that requests a takeover code from the server, then shows it, or the
 * server's error message, until the close button is pressed. Two counters drive it:
 * phaseComMakeCode (m_phaseCom) runs the request and reports back by moving m_phase, while
 * phaseControl (m_phase) builds the layout and waits for input; exec ticks both every frame. open
 * must be called first so the buttons and scrolls already on screen are stashed, and phase 100
 * restores them; checkFinish turns true after that.
 */
using UnityEngine;

public class TakeOverWindowObj : BaseObj
{
	/// <summary>
	/// Added to the x and y scale each frame while opening; from 0 at 0.3 the scale goes 0.3, 0.6,
	/// 0.9, then 1.2, clamped to 1 on the fourth frame.
	/// </summary>
	protected float m_openSpeed = 0.3f;

	protected int m_phase;
	/// <summary>
	/// 1 while the open animation runs, 2 once fully open; 0 before any layout is built.
	/// </summary>
	protected int m_phaseScale;
	protected int m_phaseCom;

	protected TexObj		m_filterObj;
	protected SS5AnimeObj	m_windowObj;
	protected SS5AnimeObj	m_itemObj;
	protected SS5AnimeObj	m_codeBaseObj;
	protected FontObj		m_codeFontObj;
	protected MenuButtonObj	m_closeButton;
	protected FontObj m_titleFontObj;
	protected FontObj m_cautionFontObj;

	protected StWWW m_stWWW;
	protected string m_errorStr = string.Empty;

	public TakeOverWindowObj()
	{
	}

	public override void init()
	{
	}

	public override void exec()
	{
		switch(m_phaseScale)
		{
		case 0:
			break;

		case 1:
			m_scale.x += m_openSpeed;
			m_scale.y += m_openSpeed;
			if(m_scale.x >= 1f)
			{
				m_scale.x = 1f;
				m_scale.y = 1f;

				// The close button is created disabled; enabling it only here, together with
				// phaseControl returning early while m_phaseScale is 1, keeps it from taking
				// presses mid-animation.
				m_closeButton.enable();
				m_phaseScale++;
			}
			break;

		case 2:
			break;
		}

		phaseControl();
		phaseComMakeCode();

		// Runs after the scale change and after phaseControl may have built new parts, so children
		// created this frame already use the updated matrix.
		calcMatrix();

		if(m_filterObj != null)
			m_filterObj.exec();
		if(m_windowObj != null)
			m_windowObj.exec();
		if(m_itemObj != null)
			m_itemObj.exec();
		if(m_codeBaseObj != null)
			m_codeBaseObj.exec();
		if(m_codeFontObj != null)
			m_codeFontObj.exec();
		if(m_closeButton != null)
			m_closeButton.exec();
		if(m_titleFontObj != null)
			m_titleFontObj.exec ();
		if(m_cautionFontObj != null)
			m_cautionFontObj.exec ();
	}

	public override void draw()
	{
		if(m_filterObj != null)
			m_filterObj.draw();
		if(m_windowObj != null)
			m_windowObj.draw();
		if(m_itemObj != null)
			m_itemObj.draw();
		if(m_codeBaseObj != null)
			m_codeBaseObj.draw();
		if(m_closeButton != null)
			m_closeButton.draw();
		if(m_codeFontObj != null)
			m_codeFontObj.draw();
		if(m_titleFontObj != null)
			m_titleFontObj.draw ();
		if(m_cautionFontObj != null)
			m_cautionFontObj.draw ();
	}

	public override void exit()
	{

	}

	public void setup()
	{
		// A 1×1 white texture scaled to 1136×900 and tinted black at 40% alpha dims the screen
		// behind the window; unlike the other parts it is not given this object as parent.
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136f, 900f, 0f);
		m_filterObj.setColor(0f,0f,0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0f, 0f, 0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);
		
		m_itemObj = new SS5AnimeObj();
		m_itemObj.load("Graphics/UI/anim/takeover_code.bytes");
		m_itemObj.setTransXYZ(-168f, 144f, 0f);
		m_itemObj.changeSeq2(1, 0, false);
		m_itemObj.setParentObj(this);

		m_codeBaseObj = new SS5AnimeObj();
		m_codeBaseObj.load("Graphics/UI/anim/takeover_code.bytes");
		m_codeBaseObj.setTransXYZ(88f, 144f, 0f);
		m_codeBaseObj.changeSeq(0, false);
		m_codeBaseObj.setParentObj(this);

		m_codeFontObj = new FontObj();
		m_codeFontObj.setTransXYZ(0f, 0f, 0f);
		m_codeFontObj.setPlacement(FontObj.PLACE.CENTER);	
		// Parented to the code frame, so its zero offset places the text on that frame at (88,
		// 144).
		m_codeFontObj.setParentObj(m_codeBaseObj);
		m_codeFontObj.setSize(28);
		m_codeFontObj.setColor(1f, 1f, 1f, 1f);
		// Reads the code stored by phaseComMakeCode, which is why setup only runs in phase 2,
		// after the request has succeeded.
		m_codeFontObj.text(TakeOverScene.m_takeOverCode.ToString());

		m_closeButton = new MenuButtonObj();
		m_closeButton.load("Graphics/UI/anim/shop1.bytes");
		m_closeButton.setTransXYZ(0f, -172f, 0f);
		m_closeButton.changeSeq2(13, 0);
		m_closeButton.setParentObj(this);
		m_closeButton.setSize(180f, 80f);
		m_closeButton.regist("閉じる");
		m_closeButton.disable();

		m_titleFontObj = new FontObj();
		m_titleFontObj.setTransXYZ(0f, 192f, 0f);
		m_titleFontObj.setPlacement(FontObj.PLACE.CENTER);	
		m_titleFontObj.setParentObj(this);
		m_titleFontObj.setSize(28);
		m_titleFontObj.setColor(1f, 1f, 1f, 1f);
		m_titleFontObj.text("引継コードを発行しました。");

		m_cautionFontObj = new FontObj();
		m_cautionFontObj.setTransXYZ(0f, 96f, 0f);
		m_cautionFontObj.setPlacement(FontObj.PLACE.CENTER);		
		m_cautionFontObj.setParentObj(this);
		m_cautionFontObj.setSize(20);
		m_cautionFontObj.setColor(1f, 1f, 1f, 1f);
		m_cautionFontObj.text("引継コードは、現在のゲームデータを別の端末に移行するための\n大切なコードです。メモやスクリーンショットで必ずお控え下さい。\n引継コードは絶対に他の人に教えたり、公開しないで下さい。\n");
		m_cautionFontObj.textAdd("そのゲームデータで遊ぶことができなくなる場合があります。\n\n引継コードの有効期限は、発行時から2週間です。\n(有効期限日：" + UserInfo.convertUtcUnixToJstStr(TakeOverScene.m_issueTime) + ")\n", new Color(1f, 0.1f, 0.1f, 1f));
		m_cautionFontObj.textAdd("発行ボタンを押すごとに引継コードとその有効期限が更新されます。\n有効期限内における最新のコードのみが有効となり、\n古いコードは全て無効となります。", Color.white);

		m_phaseScale = 1;
		m_scale.x = 0f;
		m_scale.y = 0f;
	}

	public void setupError(string str)
	{
		m_filterObj = new TexObj();
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136f, 900f, 0f);
		m_filterObj.setColor(0f,0f,0f, 0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0f, 0f, 0f);
		m_windowObj.changeSeq(0, false);
		m_windowObj.setParentObj(this);

		m_closeButton = new MenuButtonObj();
		m_closeButton.load("Graphics/UI/anim/shop1.bytes");
		m_closeButton.setTransXYZ(0f, -172f, 0f);
		m_closeButton.changeSeq2(13, 0);
		m_closeButton.setParentObj(this);
		m_closeButton.setSize(180f, 80f);
		m_closeButton.regist("閉じる");
		m_closeButton.disable();

		// Each newline raises the text by 12 from a base of 64, so longer messages start higher;
		// two newlines give y = 64 + 24 = 88.
		int len = str.Length;
		int returnCount = 0;
		for(int i = 0; i < len; i++)
		{
			if(str[i] == '\n')
				returnCount++;
		}


		m_cautionFontObj = new FontObj();
		m_cautionFontObj.setTransXYZ(0f, 64f + 12 * returnCount, -1f);
		m_cautionFontObj.setPlacement(FontObj.PLACE.CENTER);		
		m_cautionFontObj.setParentObj(this);
		m_cautionFontObj.setSize(24);
		m_cautionFontObj.setColor(1f, 1f, 1f, 1f);
		m_cautionFontObj.text(str);
		
		m_phaseScale = 1;
		m_scale.x = 0f;
		m_scale.y = 0f;
	}

	//ボタン・スクロール処理の一時停止・復帰
	public void keepButtonScroll(bool flag)
	{
		// Entering stashes the live buttons and scrolls under one shared key and resets the
		// managers, so only buttons registered afterwards, such as the close button, respond;
		// leaving restores that list, wakes it and drops the saved copy.
		if(flag)
		{
			ButtonManager.sleepAll(true);
			ButtonManager.keepList("引継コード処理用一時保存");
			ButtonManager.reset();
			
			ScrollManager.sleepAll(true);
			ScrollManager.keepList("引継コード処理用一時保存");
			ScrollManager.reset();	
		}
		else
		{
			ButtonManager.restoreList("引継コード処理用一時保存", false);
			ButtonManager.sleepAll(false);
			ButtonManager.deleteList("引継コード処理用一時保存");
			
			ScrollManager.restoreList("引継コード処理用一時保存");
			ScrollManager.sleepAll(false);
			ScrollManager.deleteList("引継コード処理用一時保存");
		}
	}

	public void open()
	{
		keepButtonScroll(true);
	}	

	public void close()
	{
		// Unregisters the close button before delete drops the references, so it is gone from the
		// button manager when the stashed list is restored in phase 100.
		m_closeButton.registOut();
		delete();	
	}

	public void delete()
	{
		m_filterObj = null;
		m_windowObj = null;
		m_itemObj = null;
		m_codeBaseObj = null;
		m_codeFontObj = null;
		m_closeButton = null;
		m_titleFontObj = null;
		m_cautionFontObj = null;
	}

	public void setOpenSpeed(float speed)
	{
		m_openSpeed = speed;
	}

	public bool checkWindowOpen()
	{
		if(m_phaseScale == 2)
			return true;
		return false;
	}

	public bool checkFinish()
	{
		if(m_phase >= 101)
			return true;
		return false;		
	}

	public void phaseControl()
	{
		if(m_phaseScale == 1)
			return;

		switch(m_phase)
		{
		// Starts the request; phase 1 then waits until phaseComMakeCode moves m_phase to 2 on
		// success or to 50 on failure.
		case 0://通信
			m_phaseCom = 10;
			m_phase++;
			break;
		case 1://通信
			break;

		case 2:
			setup();
			m_phase++;
			break;

		case 3:
			if(ButtonManager.checkPressKey("閉じる", true))
				m_phase = 100;
			break;

		case 50:
			setupError(m_errorStr);
			m_phase++;
			break;

		case 51:
			if(ButtonManager.checkPressKey("閉じる", true))
				m_phase = 100;
			break;

		// Reached by pressing close on either the success or the error path; closing and restoring
		// the stashed input happen once, then phase 101 idles and checkFinish reports true.
		case 100:
			close();
			keepButtonScroll(false);
			m_phase++;
			break;

		case 101:
			break;
		}
	}

	public void phaseComMakeCode()
	{
		switch(m_phaseCom)
		{
		case 0://待機
			break;
			
		case 10:
			m_stWWW = new StWWW();
			m_stWWW.addFieldTUID();
			m_stWWW.setApiUrl("makeTransCode.php");
			StWWWManager.add(m_stWWW);
			m_phaseCom++;
			break;
			
		case 11:	//通信確認
			if(m_stWWW.getState() == StWWW.STATE.COMPLETE)
			{
				JSONObject json = m_stWWW.m_json;
				int ret = (int)m_stWWW.m_jsonSts;
				
				// Status 0 is success: the code and, when servertime is present, an expiry of
				// servertime plus 1209600 (14 × 86400) go into TakeOverScene; any other status
				// takes the msg field as the error text.
				if(ret == 0)
				{
					//コード
					if(json.GetField ("transcode") != null)
						TakeOverScene.m_takeOverCode = (long)json.GetField ("transcode").n;

					//有効期限
					if(json.GetField ("servertime") != null)
						TakeOverScene.m_issueTime = (long)json.GetField ("servertime").n + 1209600L;
					
					m_phaseCom++;
				}
				else
				{
					m_errorStr = json.GetField ("msg").str;
					m_phaseCom = 100;
				}
			}
			break;
			
		case 12:
			// 200 has no case, so the request machine goes idle once m_phase has moved from 1 to
			// 2.
			m_phaseCom = 200;
			m_phase++;
			break;
	
		case 100:
			// 101 has no case either, leaving the request machine idle after sending phaseControl
			// to the error layout in phase 50.
			m_phaseCom++;
			m_phase=50;
			break;
		}
	}
	
	
}
