/*
 * Builds and animates a pop-up that asks the player to confirm a gacha draw. setup picks one of
 * three layouts from the GachaData: a sphere cost, a point cost, or a tutorial message with no
 * cost rows. Whichever layout it picks, it then adds the same two buttons and resets the scale to
 * zero. exec grows the window to full size over a few frames, rebuilds the matrix and then updates
 * the children, and draw renders them in the same order: dim filter, window, icons, buttons, then
 * text. Every child except the filter is parented to this object, and exit unregisters the
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaConfirmWindowObj : BaseObj{
	// phase
	public int				m_phase;
	/// <summary>
	/// Opening state read by exec: 0 while the window is still growing, 1 once it has reached full
	/// size.
	/// </summary>
	public int				m_phaseScale;
	public int				m_phaseCom;
	/// <summary>
	/// Scale added per exec while opening. At 0.3 the scale goes 0.3, 0.6, 0.9 and then 1.2, which
	/// is clamped to 1.0, so the window opens on the fourth frame.
	/// </summary>
	public float			m_openSpeed = 0.3f;
	public string 			m_errorStr = string.Empty;	
	/// <summary>
	/// Source of the costs and draw count that setup shows.
	/// </summary>
	protected GachaData		m_data;
	public  int				m_type;
	public ulong			m_useItemBoxID;
	
	protected TexObj		m_filterObj;
	public SS5AnimeObj		m_windowObj;
	public SS5AnimeObj		m_sphereNeedObj;
	public SS5AnimeObj		m_sphereNowObj;
	public FontObj			m_titleFontObjObj;
	public FontObj			m_pairFontObj;
	public FontObj			m_cautionFontObjObj;
	public FontObj			m_extensionFontObjObj;
	public FontObj			m_sphereNeedFontObjObj;	
	public FontObj			m_sphereNeedNumFontObjObj;	
	public FontObj			m_sphereNowFontObjObj;	
	public FontObj			m_sphereNowNumFontObjObj;	
	public FontObj			m_useItemFontObj;	

	/// <summary>
	/// setup appends to this list, so calling setup a second time would leave four buttons here.
	/// </summary>
	public List<MenuButtonObj> m_buttonListObj = new List<MenuButtonObj>();

	public StWWW m_stWWW;
	
	// 初期化
	override public void init(){
		
	}
	
	// 処理
	override public void exec(){
		// Only x is tested, because x and y are always grown together and clamped together.
		switch(m_phaseScale){
			case 0:
				m_scale.x += m_openSpeed;
				m_scale.y += m_openSpeed;
				if(m_scale.x >= 1.0f){
					m_scale.x = 1.0f;
					m_scale.y = 1.0f;
					m_phaseScale ++;
				}
				break;
			case 1:
				break;
		}
		
		// The matrix is rebuilt before the children run, so parented children use this frame's
		// opening scale.
		calcMatrix();
		
		// Each single child is null-checked because setup creates only the ones its chosen layout
		// needs.
		if(m_filterObj != null)				m_filterObj.exec();
		if(m_windowObj != null)				m_windowObj.exec();
		if(m_sphereNeedObj != null)			m_sphereNeedObj.exec();
		if(m_sphereNowObj != null)			m_sphereNowObj.exec();
		
		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].exec();
		}
		
		if(m_titleFontObjObj != null)		m_titleFontObjObj.exec();
		if(m_pairFontObj != null)			m_pairFontObj.exec();
		if(m_cautionFontObjObj != null)		m_cautionFontObjObj.exec();
		if(m_extensionFontObjObj != null)	m_extensionFontObjObj.exec();
		if(m_sphereNeedFontObjObj != null)	m_sphereNeedFontObjObj.exec();
		if(m_sphereNeedNumFontObjObj != null)	m_sphereNeedNumFontObjObj.exec();
		if(m_sphereNowFontObjObj != null)	m_sphereNowFontObjObj.exec();
		if(m_sphereNowNumFontObjObj != null)	m_sphereNowNumFontObjObj.exec();
		if(m_useItemFontObj != null)		m_useItemFontObj.exec();
	}
	
	// 描画
	override public void draw(){
		// Drawn first so the dark filter sits behind the window and everything in it.
		if(m_filterObj != null)				m_filterObj.draw();
		if(m_windowObj != null)				m_windowObj.draw();
		if(m_sphereNeedObj != null)			m_sphereNeedObj.draw();
		if(m_sphereNowObj != null)			m_sphereNowObj.draw();
		
		for(int i=0;i<m_buttonListObj.Count;i++){
			m_buttonListObj[i].draw();
		}
		if(m_titleFontObjObj != null)		m_titleFontObjObj.draw();
		if(m_pairFontObj != null)			m_pairFontObj.draw();
		if(m_cautionFontObjObj != null)		m_cautionFontObjObj.draw();
		if(m_extensionFontObjObj != null)	m_extensionFontObjObj.draw();
		if(m_sphereNeedFontObjObj != null)	m_sphereNeedFontObjObj.draw();
		if(m_sphereNeedNumFontObjObj != null)	m_sphereNeedNumFontObjObj.draw();
		if(m_sphereNowFontObjObj != null)	m_sphereNowFontObjObj.draw();
		if(m_sphereNowNumFontObjObj != null)	m_sphereNowNumFontObjObj.draw();
		if(m_useItemFontObj != null)		m_useItemFontObj.draw();
	}
	
	// 解放
	override public void exit(){
		// Unregisters every button so none keeps taking input after the window is removed.
		if(m_buttonListObj != null){
			for(int i=0;i<m_buttonListObj.Count;i++){
				m_buttonListObj[i].registOut();
			}
		}
	}
	
	/// <summary>
	/// Call once before the first exec. When friendData is given, the sphere and point layouts
	/// change to a single-draw title with an extra line showing the friend's name.
	/// </summary>
	public void setup(GachaData gdata, FriendData friendData = null){
		m_data = gdata;

		m_filterObj = new TexObj();
		// A 1x1 white texture scaled to 1136x900 and tinted black at 40% alpha dims the screen
		// behind the window. It is the only child not given this object as parent.
		m_filterObj.load("Graphics/Image/white01.png");
		m_filterObj.setSize(1,1);
		m_filterObj.setScaleXYZ(1136,900,0);
		m_filterObj.setColor(0,0,0,0.4f);
		m_filterObj.setCentering(true);

		m_windowObj = new SS5AnimeObj();
		m_windowObj.load("Graphics/UI/anim/log.bytes");
		m_windowObj.setTransXYZ(0, 0, 0);
		m_windowObj.changeSeq(0,false);
		m_windowObj.setParentObj(this);

		MenuButtonObj menuobj;
		// Any sphere cost picks the sphere layout. If both the free and the paid cost are above
		// zero, the free branch below wins.
		if(m_data.m_sphere_free > 0 || m_data.m_sphere_pay > 0){
			m_titleFontObjObj = new FontObj();
			m_titleFontObjObj.setTransXYZ(0, 128, 0);
			m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_titleFontObjObj.setParentObj(this);
			m_titleFontObjObj.setSize(22);
			m_titleFontObjObj.setColor(1,1,1,1);

			m_sphereNeedFontObjObj = new FontObj();
			m_sphereNeedFontObjObj.setTransXYZ(-84, 32, 0);
			m_sphereNeedFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_sphereNeedFontObjObj.setParentObj(this);
			m_sphereNeedFontObjObj.setSize(22);
			m_sphereNeedFontObjObj.setColor(1,1,1,1);
			m_sphereNeedFontObjObj.text("必要          スフィア");

			m_sphereNeedObj = new SS5AnimeObj();
			m_sphereNeedObj.load("Graphics/UI/anim/shop1.bytes");
			m_sphereNeedObj.setTransXYZ(-104, 32, 0);
			// Placeholder icon frame. Both branches below reset the frame to match the currency.
			m_sphereNeedObj.changeSeq2(1,1,false);
			m_sphereNeedObj.setParentObj(this);

			m_sphereNowFontObjObj = new FontObj();
			m_sphereNowFontObjObj.setTransXYZ(-84, -8, 0);
			m_sphereNowFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_sphereNowFontObjObj.setParentObj(this);
			m_sphereNowFontObjObj.setSize(22);
			m_sphereNowFontObjObj.setColor(1,1,1,1);
			m_sphereNowFontObjObj.text("所持          スフィア");

			m_sphereNowObj = new SS5AnimeObj();
			m_sphereNowObj.load("Graphics/UI/anim/shop1.bytes");
			m_sphereNowObj.setTransXYZ(-104, -8, 0);
			m_sphereNowObj.changeSeq2(1,1,false);
			m_sphereNowObj.setParentObj(this);

			m_sphereNeedNumFontObjObj = new FontObj();
			m_sphereNeedNumFontObjObj.setTransXYZ(60, 32, 0);
			m_sphereNeedNumFontObjObj.setPlacement(FontObj.PLACE.LEFT);
			m_sphereNeedNumFontObjObj.setParentObj(this);
			m_sphereNeedNumFontObjObj.setSize(22);
			m_sphereNeedNumFontObjObj.setColor(1,1,1,1);
			// Left empty here and filled in by whichever cost branch runs below.
			m_sphereNeedNumFontObjObj.text(string.Empty);

			m_sphereNowNumFontObjObj = new FontObj();
			m_sphereNowNumFontObjObj.setTransXYZ(60, -8, 0);
			m_sphereNowNumFontObjObj.setPlacement(FontObj.PLACE.LEFT);
			m_sphereNowNumFontObjObj.setParentObj(this);
			m_sphereNowNumFontObjObj.setSize(22);
			m_sphereNowNumFontObjObj.setColor(1,1,1,1);
			m_sphereNowNumFontObjObj.text(string.Empty);

			// Shows the free cost against the current UserInfo.SPHERE_FREE balance, with the
			// amount drawn in yellow and the unit appended in white.
			if(m_data.m_sphere_free > 0){
				int sphereFree = UserInfo.SPHERE_FREE;
				
				m_titleFontObjObj.text("無償スフィアでガチャを"+m_data.m_charaCount.ToString()+"回まわします。");
				
				m_sphereNeedObj.changeSeq2(1,1,false);
				m_sphereNowObj.changeSeq2(1,1,false);
				m_sphereNeedNumFontObjObj.text(m_data.m_sphere_free.ToString(), new Color(1,1,0,1));
				m_sphereNeedNumFontObjObj.textAdd("個", new Color(1,1,1,1));
				m_sphereNowNumFontObjObj.text(sphereFree.ToString(), new Color(1,1,0,1));
				m_sphereNowNumFontObjObj.textAdd("個", new Color(1,1,1,1));
			}else if(m_data.m_sphere_pay > 0){
				int spherePay = UserInfo.SPHERE_PAY;
				
				// With no friend, the title uses m_charaCount as the number of draws. A friend
				// draw always states one draw.
				if(friendData == null){
					m_titleFontObjObj.text("有償スフィアでガチャを"+m_data.m_charaCount.ToString()+"回まわします。");
				}else{
					m_titleFontObjObj.text("有償スフィアでガチャを1回まわします。");

					// Sits at y 96, just under the title at y 128.
					m_pairFontObj = new FontObj();
					m_pairFontObj.setTransXYZ(0, 96, 0);
					m_pairFontObj.setPlacement(FontObj.PLACE.CENTER);
					m_pairFontObj.setParentObj(this);
					m_pairFontObj.setSize(22);
					m_pairFontObj.setColor(1,1,1,1);
					m_pairFontObj.text("対象のユーザー : "+friendData.m_name);
				}
				
				// Frame 0 in sequence 1 marks the paid currency. The free branch uses frame 1.
				m_sphereNeedObj.changeSeq2(1,0,false);
				m_sphereNowObj.changeSeq2(1,0,false);
				m_sphereNeedNumFontObjObj.text(m_data.m_sphere_pay.ToString(), new Color(1,1,0,1));
				m_sphereNeedNumFontObjObj.textAdd("個", new Color(1,1,1,1));
				m_sphereNowNumFontObjObj.text(spherePay.ToString(), new Color(1,1,0,1));
				m_sphereNowNumFontObjObj.textAdd("個", new Color(1,1,1,1));
			}
		}else if(m_data.m_point > 0){
			m_titleFontObjObj = new FontObj();
			m_titleFontObjObj.setTransXYZ(0, 128, 0);
			m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_titleFontObjObj.setParentObj(this);
			m_titleFontObjObj.setSize(22);
			m_titleFontObjObj.setColor(1,1,1,1);
			
			m_sphereNeedFontObjObj = new FontObj();
			m_sphereNeedFontObjObj.setTransXYZ(-84, 32, 0);
			m_sphereNeedFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_sphereNeedFontObjObj.setParentObj(this);
			m_sphereNeedFontObjObj.setSize(22);
			m_sphereNeedFontObjObj.setColor(1,1,1,1);
			
			m_sphereNowFontObjObj = new FontObj();
			m_sphereNowFontObjObj.setTransXYZ(-84, -8, 0);
			m_sphereNowFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_sphereNowFontObjObj.setParentObj(this);
			m_sphereNowFontObjObj.setSize(22);
			m_sphereNowFontObjObj.setColor(1,1,1,1);
			
			m_sphereNeedNumFontObjObj = new FontObj();
			m_sphereNeedNumFontObjObj.setTransXYZ(60, 32, 0);
			m_sphereNeedNumFontObjObj.setPlacement(FontObj.PLACE.LEFT);
			m_sphereNeedNumFontObjObj.setParentObj(this);
			m_sphereNeedNumFontObjObj.setSize(22);
			m_sphereNeedNumFontObjObj.setColor(1,1,1,1);
			// Placeholder text that both sub-branches below overwrite.
			m_sphereNeedNumFontObjObj.text("100個");
			
			m_sphereNowNumFontObjObj = new FontObj();
			m_sphereNowNumFontObjObj.setTransXYZ(60, -8, 0);
			m_sphereNowNumFontObjObj.setPlacement(FontObj.PLACE.LEFT);
			m_sphereNowNumFontObjObj.setParentObj(this);
			m_sphereNowNumFontObjObj.setSize(22);
			m_sphereNowNumFontObjObj.setColor(1,1,1,1);
			m_sphereNowNumFontObjObj.text("100個");

			// A solo draw compares against UserInfo.GACHA_POINT and a friend draw against
			// UserInfo.GACHA_POINT_PAIR, while both use m_data.m_point as the cost.
			if(friendData == null){
				m_titleFontObjObj.text("フリーガチャPでガチャを"+m_data.m_charaCount.ToString()+"回まわします。");
				m_sphereNeedFontObjObj.text("必要フリーガチャP");
				m_sphereNowFontObjObj.text("所持フリーガチャP");
				m_sphereNeedNumFontObjObj.text(m_data.m_point.ToString(), new Color(1,1,0,1));
				m_sphereNeedNumFontObjObj.textAdd("P", new Color(1,1,1,1));
				m_sphereNowNumFontObjObj.text(UserInfo.GACHA_POINT.ToString(), new Color(1,1,0,1));
				m_sphereNowNumFontObjObj.textAdd("P", new Color(1,1,1,1));
			}else{
				m_titleFontObjObj.text("バディガチャポイントでガチャを1回まわします。");

				m_pairFontObj = new FontObj();
				m_pairFontObj.setTransXYZ(0, 96, 0);
				m_pairFontObj.setPlacement(FontObj.PLACE.CENTER);
				m_pairFontObj.setParentObj(this);
				m_pairFontObj.setSize(22);
				m_pairFontObj.setColor(1,1,1,1);
				m_pairFontObj.text("対象のユーザー : "+friendData.m_name);

				m_sphereNeedFontObjObj.text("必要バディガチャP");
				m_sphereNowFontObjObj.text("所持バディガチャP");
				m_sphereNeedNumFontObjObj.text(m_data.m_point.ToString(), new Color(1,1,0,1));
				m_sphereNeedNumFontObjObj.textAdd("P", new Color(1,1,1,1));
				m_sphereNowNumFontObjObj.text(UserInfo.GACHA_POINT_PAIR.ToString(), new Color(1,1,0,1));
				m_sphereNowNumFontObjObj.textAdd("P", new Color(1,1,1,1));
			}

		}else{
			m_titleFontObjObj = new FontObj();
			m_titleFontObjObj.setTransXYZ(0, 40, 0);
			m_titleFontObjObj.setPlacement(FontObj.PLACE.CENTER);
			m_titleFontObjObj.setParentObj(this);
			m_titleFontObjObj.setSize(22);
			m_titleFontObjObj.setColor(1,1,1,1);
			m_titleFontObjObj.text("チュートリアルガチャを1回まわします。");
		}
		
		// Left button at x -144. Being added first, it is index 0 in m_buttonListObj.
		menuobj = new MenuButtonObj();
		menuobj.load("Graphics/UI/anim/gacha.bytes");
		menuobj.setTransXYZ(-144,-164,0);
		menuobj.changeSeq2(13,0);
		menuobj.setParentObj(this);
		menuobj.setSize(180,80);
		menuobj.regist("まわす");
		m_buttonListObj.Add(menuobj);

		// Right button at x 144, stored at index 1.
		menuobj = new MenuButtonObj();
		menuobj.load("Graphics/UI/anim/gacha.bytes");
		menuobj.setTransXYZ(144,-164,0);
		menuobj.changeSeq2(15,0);
		menuobj.setParentObj(this);
		menuobj.setSize(180,80);
		menuobj.regist("閉じる");
		m_buttonListObj.Add(menuobj);
		
		// Restarting at scale zero lets exec grow the window from nothing.
		m_phaseScale = 0;
		m_scale.x = 0.0f;
		m_scale.y = 0.0f;
	}
}
