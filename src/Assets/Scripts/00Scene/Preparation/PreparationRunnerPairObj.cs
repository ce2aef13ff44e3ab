/*
 * Builds and runs one preparation-screen card that pairs a porter with a rider. The card is filled
 * either from the player's team organization or from a ghost user's data. Each setup overload
 * stores the runner number, box data and name, then calls the parameterless setup to build the
 * base animation with a name label and two icons under it, and copies two item slots per side.
 * Each exec checks touch 0 against both icons and leaves a result string for getReturnStr, then
 * updates its matrix and children. Drawing is split into base, icon, icon-part and font passes.
 */
using UnityEngine;

public class PreparationRunnerPairObj : BaseObj {
	
	protected int m_runnerNum;
	protected string m_name = string.Empty;
	
	protected BoxDataPorter m_porterData;
	protected BoxDataRider m_riderData;
	
	protected int[] m_pitemID = new int[2];
	protected int[] m_ritemID = new int[2];
	protected int[] m_pitemCount = new int[2];
	protected int[] m_ritemCount = new int[2];
	
	
	protected SS5AnimeObj m_baseObj = null;
	
	protected IconSingleObj m_porterIconObj = null;
	protected IconSingleObj m_riderIconObj = null;
	
	
	protected FontObj m_nameObj = null;
	
	/// <summary>
	/// Counts exec frames in which touch 0 is held without dragging 16 or more. It resets to 0 on
	/// any frame with neither a hold nor a qualifying release.
	/// </summary>
	public int m_holdTime;
	public string m_returnStr;
	
	protected GhostUserData m_gUserData;
	
	public PreparationRunnerPairObj() {
		
	}
	
	public override void init() {
	}
	
	public override void exec() {
		
		// Cleared every frame, so a result string is only readable in the frame that set it.
		m_returnStr = null;
		// The loop always ends after one pass, so each break just skips the remaining icon test
		// once a hit is found.
		while(true) {
			// 長押しのチェック
			if(StTouch.getHold(0) == true) {
				if(StTouch.checkMinDrag(0, 16) == false) {
					m_holdTime++;
				}
				
				// Fires only on the exact 10th counted frame, so a long press reports HOLD once. A
				// release after that fails m_holdTime < 10, so no TRIG follows a HOLD.
				if(m_holdTime == 10) {
					Vector2 pos = StTouch.getHoldPos(0);
					
					Vector2 iconPos = new Vector2();
					// Reads the icon's translation (m03, m13) from the matrix computed by the
					// previous frame's calcMatrix.
					iconPos.Set(m_porterIconObj.getMatrix().m03,
							    m_porterIconObj.getMatrix().m13);
					
					// The hit box is 108 wide with open bounds: an icon at x = 100 accepts 46 < x
					// < 154. The porter is tested first, so an overlap goes to the porter.
					if((iconPos.x - 54 < pos.x && pos.x < iconPos.x + 54) &&
						(iconPos.y - 54 < pos.y && pos.y < iconPos.y + 54)) {
						// Formats the result as "runner,side,kind", for example runner 2 holding
						// the porter gives "2,P,HOLD".
						m_returnStr = m_runnerNum.ToString() + ",P,HOLD";
						break;
					}
					
					iconPos.Set(m_riderIconObj.getMatrix().m03,
								m_riderIconObj.getMatrix().m13);
					
					if((iconPos.x - 54 < pos.x && pos.x < iconPos.x + 54) &&
						(iconPos.y - 54 < pos.y && pos.y < iconPos.y + 54)) {
						m_returnStr = m_runnerNum.ToString() + ",R,HOLD";
						break;
					}
				}
			} else if (StTouch.getRelease(0)==true && StTouch.checkMinDrag(0, 16) == false && m_holdTime < 10) {
				Vector2 pos = StTouch.getReleasePos(0);
				
				Vector2 iconPos = new Vector2();
				iconPos.Set(m_porterIconObj.getMatrix().m03,
						    m_porterIconObj.getMatrix().m13);
				
				if((iconPos.x - 54 < pos.x && pos.x < iconPos.x + 54) &&
					(iconPos.y - 54 < pos.y && pos.y < iconPos.y + 54)) {
					m_returnStr = m_runnerNum.ToString() + ",P,TRIG";
					break;
				}
				
				iconPos.Set(m_riderIconObj.getMatrix().m03,
							m_riderIconObj.getMatrix().m13);
				
				if((iconPos.x - 54 < pos.x && pos.x < iconPos.x + 54) &&
					(iconPos.y - 54 < pos.y && pos.y < iconPos.y + 54)) {
					m_returnStr = m_runnerNum.ToString() + ",R,TRIG";
					break;
				}
			}
			else {
				m_holdTime = 0;
			}
			
			break;
		}
		
		
		calcMatrix();
		
		if (m_baseObj != null) {
			m_baseObj.exec();
		}
		
		if (m_porterIconObj != null) {
			m_porterIconObj.exec();
		}
		
		if (m_riderIconObj != null) {
			m_riderIconObj.exec();
		}
		
		if (m_nameObj != null) {
			m_nameObj.exec();
		}
	}
	
	
	
	/// <summary>
	/// Draws only the base, the same as drawPre. Icons and the name need drawIcon, drawIconParts
	/// and drawFont.
	/// </summary>
	public override void draw() {
		
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
	}
	
	
	public override void exit() {
	}
	
	
	public void drawPre() {
		if (m_baseObj != null) {
			m_baseObj.draw();
		}
	}
	
	public void drawIcon() {
		if (m_porterIconObj != null) {
			m_porterIconObj.drawIcon();
		}
		
		if (m_riderIconObj != null) {
			m_riderIconObj.drawIcon();
		}
	}
	
	public void drawIconParts() {
		if (m_porterIconObj != null) {
			m_porterIconObj.drawParts();
		}
		
		if (m_riderIconObj != null) {
			m_riderIconObj.drawParts();
		}
	}
	
	public void drawFont() {
		
		if (m_nameObj != null) {
			m_nameObj.draw();
		}
	}
	
	

	
	/// <summary>
	/// Reads m_porterData, m_riderData and m_name, so these must be set first, as both overloads
	/// do.
	/// </summary>
	public void setup() {
		
		// base
		{
			m_baseObj = new SS5AnimeObj();
			
			m_baseObj.load("Graphics/UI/anim/preparation.bytes");
			m_baseObj.changeSeq2(11, 0);
			
			m_baseObj.setParentObj(this);
		}
		
		// 名前
		{
			m_nameObj = new FontObj();
			m_nameObj.setTransXYZ(0,61,0);
			m_nameObj.setSize(20);
			m_nameObj.setColor(1,1,1,1);
			m_nameObj.text(m_name);
			m_nameObj.setPlacement(FontObj.PLACE.CENTER);
			
			m_nameObj.setParentObj(m_baseObj);
		}
		
		// アイコン ポッター
		{
			m_porterIconObj = new IconSingleObj();
			
			// Icons sit 57 to the left and right of the base and 15 down, while the name sits 61
			// up.
			m_porterIconObj.setTransXYZ(-57,-15,0);
			m_porterIconObj.setupSimpleP(m_porterData.m_id);
			m_porterIconObj.setParentObj(m_baseObj);
		}
		
		// アイコン ライダー
		{
			m_riderIconObj = new IconSingleObj();
			
			m_riderIconObj.setTransXYZ(57,-15,0);
			m_riderIconObj.setupSimpleR(m_riderData.m_id);
			m_riderIconObj.setParentObj(m_baseObj);
		}
	}
		
	
	public void setup(int runNum,int team) {
		
		m_runnerNum = runNum;
		
		// Only pair 0 of the given team is read.
		OrgPair pair = OrganaizationManager.getPair(team,0);
		
		m_porterData = BoxManager.getPorterBoxID(pair.m_pBoxNum);
		m_riderData = BoxManager.getRiderBoxID(pair.m_rBoxNum);
		m_name = UserInfo.NAME;
		
		setup();
		
		BoxDataItem itemD = null;
		
		// m_pitemID.Length (2) also bounds the rider arrays.
		for(int i=0;i < m_pitemID.Length; i++) {
			// A box number of 0 marks an empty slot, and that entry keeps its current value.
			if(pair.m_pItemBoxNum[i] != 0) {
				itemD = BoxManager.getItemBoxID(pair.m_pItemBoxNum[i]);
		
				m_pitemID[i] = itemD.m_id;
				m_pitemCount[i] = itemD.m_tou;
			}
			
			if(pair.m_rItemBoxNum[i] != 0) {
				itemD = BoxManager.getItemBoxID(pair.m_rItemBoxNum[i]);
				
				m_ritemID[i] = itemD.m_id;
				m_ritemCount[i] = itemD.m_tou;
			}
		}
	}

	public void setup(int runNum,GhostUserData gud) {
		
		m_runnerNum = runNum;
		
		m_gUserData = gud;
		
		m_porterData = gud.getDummyBoxPorter();
		m_riderData = gud.getDummyBoxRider();
		m_name = gud.m_name;
		
		setup();
		
		// Copies ghost item IDs and counts directly, with no empty-slot check.
		for(int i=0;i < m_pitemID.Length; i++) {
			m_pitemID[i] = gud.m_gdata.m_pdata.m_itemID[i];
			m_ritemID[i] = gud.m_gdata.m_rdata.m_itemID[i];
			
			m_pitemCount[i] = gud.m_gdata.m_pdata.m_itemCount[i];
			m_ritemCount[i] = gud.m_gdata.m_rdata.m_itemCount[i];
		}
		
		//baseを別の絵にする
		m_baseObj.changeSeq2(11, 1);
	}
	
	
	public string getReturnStr() {
		return m_returnStr;
	}
	
	
	public BoxDataPorter getPorter(){
		return m_porterData;
	}
	
	public BoxDataRider getRider(){
		return m_riderData;
	}
	
	public GhostUserData getGhostUserData() {
		return m_gUserData;
	}
}
