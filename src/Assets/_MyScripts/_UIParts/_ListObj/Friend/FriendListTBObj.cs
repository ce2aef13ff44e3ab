/*
 * Manages the top tab bar and bottom button bar of the friend screens. change(id) rebuilds both
 * bars for the friend list (0), sent list (1) or received list (2), or clears them (3), and each
 * setup method first unregisters the previous buttons through resetTop or resetBottom. exec keeps
 * a count badge on the third top button in step with the size of FriendManager.m_reciveList,
 * creating, updating or dropping it as the count changes, then runs the bottom background, the
 * buttons and the badge. setStartButtonNum can show a starting badge from
 * UserInfo.NUM_FRIEND_REQUEST.
 */
using UnityEngine;

public class FriendListTBObj : BaseObj
{
	/// <summary>
	/// Number of slots in m_topButtonObj that exec, draw and resetTop walk; any slot may be null.
	/// </summary>
	protected int m_topButtonCount;
	/// <summary>
	/// Slot count for m_bottomButtonObj; every bottom setup leaves slot 0 null, so the loops skip
	/// it.
	/// </summary>
	protected int m_bottomButtonCount;   
	/// <summary>
	/// Count the badge currently shows; exec rebuilds the badge only when the live count differs
	/// from it.
	/// </summary>
	protected int m_receiveNum;   

	/// <summary>
	/// Centre background at the bottom; the bottom buttons are parented to it, so their x offsets
	/// of 400 and -400 are relative to it.
	/// </summary>
	protected SS5AnimeObj 	   m_BottomButtonObj;
	protected MenuButtonObj[]  m_topButtonObj;
	protected MenuButtonObj[]  m_bottomButtonObj;
	/// <summary>
	/// Count badge parented to top button 2, placed 32 units above it.
	/// </summary>
	protected HomeNumAnnounceObj m_receiveNumObj;

	public FriendListTBObj()
	{

	}

	public override void init()
	{
	}

	public override void exec()
	{
		// A null received list counts as zero requests.
		int newReceiveNum = 0;
		if(FriendManager.m_reciveList != null){
			newReceiveNum = FriendManager.m_reciveList.Count;
		}

		if(m_topButtonObj == null || m_topButtonObj[2] == null){
			//ステートに依っては受信者ボタンがなくなることもあるので
			//その時はお知らせ表示も消す
			m_receiveNumObj = null;
			m_receiveNum    = 0;
		}else if(m_receiveNum != newReceiveNum){
			m_receiveNum = newReceiveNum;
			if(m_receiveNum == 0){
				m_receiveNumObj = null;
			}else{
				if(m_receiveNumObj == null){
					m_receiveNumObj = new HomeNumAnnounceObj();
					m_receiveNumObj.setTransXYZ(0.0f, 32.0f, 0.0f);
					m_receiveNumObj.setParentObj(m_topButtonObj[2]);
				}
				m_receiveNumObj.setup(m_receiveNum);
			}
		}
	
		// The matrix is computed before the children run so the buttons, which are parented to
		// this object, read a current transform; the badge runs last, after the top button it is
		// parented to.
		calcMatrix();

		if(m_BottomButtonObj != null){
			m_BottomButtonObj.exec();
		}
		for(int i = 0;i < m_topButtonCount;++i){
			if(m_topButtonObj[i] != null){
				m_topButtonObj[i].exec();
			}
		}

		for(int i = 0;i < m_bottomButtonCount;++i){
			if(m_bottomButtonObj[i] != null){
				m_bottomButtonObj[i].exec();
			}
		}
		if(m_receiveNumObj != null){
			m_receiveNumObj.exec();
		}
	}

	public override void draw()
	{
		if(m_BottomButtonObj != null){
			m_BottomButtonObj.draw();
		}
		for(int i = 0;i < m_topButtonCount;++i){
			if(m_topButtonObj[i] != null){
				m_topButtonObj[i].draw();
			}
		}
		for(int i = 0;i < m_bottomButtonCount;++i){
			if(m_bottomButtonObj[i] != null){
				m_bottomButtonObj[i].draw();
			}
		}
		if(m_receiveNumObj != null){
			m_receiveNumObj.draw();
		}
	}

	public override void exit()
	{
	}

	public void setup()
	{
	}

	/// <summary>
	/// Ids outside 0 to 3 change nothing.
	/// </summary>
	public void change(int id)
	{
		switch(id){
		case 0:
			setupFriendListT();
			setupFriendListB();
			break;
		case 1:
			setupFriendListSendT();
			setupFriendListSendB();
			break;
		case 2:
			setupFriendListReceiveT();
			setupFriendListReceiveB();
			break;
		case 3:
			resetTop();
			resetBottom();
			break;
		}
	}

	/// <summary>
	/// Unregisters each non-null button and nulls its slot, then zeroes the count; the old array
	/// stays until the next setup replaces it.
	/// </summary>
	public void resetTop()
	{
		for(int i = 0;i < m_topButtonCount;++i){
			if(m_topButtonObj[i] != null){
				m_topButtonObj[i].registOut();
			}else{
				continue;
			}
			m_topButtonObj[i] = null;
		}
		m_topButtonCount = 0;
	}

	/// <summary>
	/// Drops the background reference too, then unregisters and nulls each bottom button.
	/// </summary>
	public void resetBottom()
	{
		m_BottomButtonObj = null;
		for(int i = 0;i < m_bottomButtonCount;++i){
			if(m_bottomButtonObj[i] != null){
				m_bottomButtonObj[i].registOut();
			}else{
				continue;
			}
			m_bottomButtonObj[i] = null;
		}
		m_bottomButtonCount = 0;
	}

	/// <summary>
	/// The three top setups build the same tabs at x 32, 144 and 256 and differ only in which tab
	/// gets BUTTON_ON, marking the list on show.
	/// </summary>
	public void setupFriendListT()
	{
		resetTop();

		//トップUIの設定
		m_topButtonCount = 3;
		m_topButtonObj = new MenuButtonObj[m_topButtonCount];
		m_topButtonObj[0]= new MenuButtonObj();
		m_topButtonObj[0].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[0].changeSeq2((int)TR_POS.TOP_BAR_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_ON);
		m_topButtonObj[0].setTransTopXYZ(32.0f, -48.0f, 0.0f);
		m_topButtonObj[0].setParentObj(this);
		m_topButtonObj[0].setSize(128, 70);
		m_topButtonObj[0].regist("フレンドリスト");

		m_topButtonObj[1] = new MenuButtonObj();
		m_topButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[1].changeSeq2((int)TR_POS.TOP_BAR_SEND_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[1].setTransTopXYZ(144.0f, -48.0f, 0.0f);
		m_topButtonObj[1].setParentObj(this);
		m_topButtonObj[1].setSize(128, 70);
		m_topButtonObj[1].regist("申請中");

		m_topButtonObj[2] = new MenuButtonObj();
		m_topButtonObj[2].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[2].changeSeq2((int)TR_POS.TOP_BAR_RECEIVE_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[2].setTransTopXYZ(256.0f, -48.0f, 0.0f);
		m_topButtonObj[2].setParentObj(this);
		m_topButtonObj[2].setSize(128, 70);
		m_topButtonObj[2].regist("申請者");
	}
	/// <summary>
	/// The friend list bottom bar has only the ID search button, at x 400 from the background.
	/// </summary>
	public void setupFriendListB()
	{
		resetBottom();

		//登録ボタン（中心）
		m_BottomButtonObj = new SS5AnimeObj();
		m_BottomButtonObj.load("Graphics/UI/anim/common.bytes");
		m_BottomButtonObj.setTransBottomXYZ(0, 46, 0.0f);
		m_BottomButtonObj.changeSeq((int)UISequenceIdTbl.COMMON.BUTTON_NORMAL, false);
		m_BottomButtonObj.setParentObj(this);
		
		//[ボタン数]
		m_bottomButtonCount = 2;	
		m_bottomButtonObj = new MenuButtonObj[m_bottomButtonCount];

		//IDから検索
		m_bottomButtonObj[0] = null;
		m_bottomButtonObj[1] = new MenuButtonObj();
		m_bottomButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_bottomButtonObj[1].changeSeq((int)UISequenceIdTbl.FRIEND.BUTTON_ID);
		m_bottomButtonObj[1].setTransXYZ(400.0f, 0, 0.0f);
		m_bottomButtonObj[1].setParentObj(m_BottomButtonObj);
		m_bottomButtonObj[1].setSize(192, 80);
		m_bottomButtonObj[1].regist("ID検索");
	}

	public void setupFriendListSendT()
	{
		resetTop();

		//トップUIの設定
		m_topButtonCount = 3;
		m_topButtonObj = new MenuButtonObj[m_topButtonCount];
		m_topButtonObj[0]= new MenuButtonObj();
		m_topButtonObj[0].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[0].changeSeq2((int)TR_POS.TOP_BAR_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[0].setTransTopXYZ(32.0f, -48.0f, 0.0f);
		m_topButtonObj[0].setParentObj(this);
		m_topButtonObj[0].setSize(128, 70);
		m_topButtonObj[0].regist("フレンドリスト");

		m_topButtonObj[1] = new MenuButtonObj();
		m_topButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[1].changeSeq2((int)TR_POS.TOP_BAR_SEND_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_ON);
		m_topButtonObj[1].setTransTopXYZ(144.0f, -48.0f, 0.0f);
		m_topButtonObj[1].setParentObj(this);
		m_topButtonObj[1].setSize(128, 70);
		m_topButtonObj[1].regist("申請中");

		m_topButtonObj[2] = new MenuButtonObj();
		m_topButtonObj[2].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[2].changeSeq2((int)TR_POS.TOP_BAR_RECEIVE_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[2].setTransTopXYZ(256.0f, -48.0f, 0.0f);
		m_topButtonObj[2].setParentObj(this);
		m_topButtonObj[2].setSize(128, 70);
		m_topButtonObj[2].regist("申請者");
	}
	/// <summary>
	/// Adds a batch-cancel button at x -400 beside the ID search button.
	/// </summary>
	public void setupFriendListSendB()
	{
		resetBottom();

		//登録ボタン（中心）
		m_BottomButtonObj = new SS5AnimeObj();
		m_BottomButtonObj.load("Graphics/UI/anim/common.bytes");
		m_BottomButtonObj.setTransBottomXYZ(0, 46, 0.0f);
		m_BottomButtonObj.changeSeq((int)UISequenceIdTbl.COMMON.BUTTON_NORMAL, false);
		m_BottomButtonObj.setParentObj(this);

		//[ボタン数]
		m_bottomButtonCount = 3;
		m_bottomButtonObj = new MenuButtonObj[m_bottomButtonCount];
		//IDから検索
		m_bottomButtonObj[0] = null;
		m_bottomButtonObj[1] = new MenuButtonObj();
		m_bottomButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_bottomButtonObj[1].changeSeq((int)UISequenceIdTbl.FRIEND.BUTTON_ID);
		m_bottomButtonObj[1].setTransXYZ(400.0f, 0, 0.0f);
		m_bottomButtonObj[1].setParentObj(m_BottomButtonObj);
		m_bottomButtonObj[1].setSize(192, 80);
		m_bottomButtonObj[1].regist("ID検索");
		//一括取消し
		m_bottomButtonObj[2] = new MenuButtonObj();
		m_bottomButtonObj[2].load("Graphics/UI/anim/friend.bytes");
		m_bottomButtonObj[2].changeSeq((int)UISequenceIdTbl.FRIEND.BUTTON_BATCHCANCEL);
		m_bottomButtonObj[2].setTransXYZ(-400.0f, 0, 0.0f);
		m_bottomButtonObj[2].setParentObj(m_BottomButtonObj);
		m_bottomButtonObj[2].setSize(192, 80);
		m_bottomButtonObj[2].regist("一括取り消し");

		//一人もいないときは決定できないようにする
		if(FriendManager.m_sendList == null
		|| FriendManager.m_sendList.Count <= 0){
			m_bottomButtonObj[2].disable();
		}
	}

	public void setupFriendListReceiveT()
	{
		resetTop();

		//トップUIの設定
		m_topButtonCount = 3;
		m_topButtonObj = new MenuButtonObj[m_topButtonCount];
		m_topButtonObj[0]= new MenuButtonObj();
		m_topButtonObj[0].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[0].changeSeq2((int)TR_POS.TOP_BAR_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[0].setTransTopXYZ(32.0f, -48.0f, 0.0f);
		m_topButtonObj[0].setParentObj(this);
		m_topButtonObj[0].setSize(128, 70);
		m_topButtonObj[0].regist("フレンドリスト");

		m_topButtonObj[1] = new MenuButtonObj();
		m_topButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[1].changeSeq2((int)TR_POS.TOP_BAR_SEND_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_OFF);
		m_topButtonObj[1].setTransTopXYZ(144.0f, -48.0f, 0.0f);
		m_topButtonObj[1].setParentObj(this);
		m_topButtonObj[1].setSize(128, 70);
		m_topButtonObj[1].regist("申請中");

		m_topButtonObj[2] = new MenuButtonObj();
		m_topButtonObj[2].load("Graphics/UI/anim/friend.bytes");
		m_topButtonObj[2].changeSeq2((int)TR_POS.TOP_BAR_RECEIVE_LIST, (int)UISequenceIdTbl.FRIEND.BUTTON_ON);
		m_topButtonObj[2].setTransTopXYZ(256.0f, -48.0f, 0.0f);
		m_topButtonObj[2].setParentObj(this);
		m_topButtonObj[2].setSize(128, 70);
		m_topButtonObj[2].regist("申請者");
	}
	/// <summary>
	/// Same layout as the sent bar, with batch refuse in place of batch cancel, disabled by the
	/// received list instead.
	/// </summary>
	public void setupFriendListReceiveB()
	{
		resetBottom();

		//登録ボタン（中心）
		m_BottomButtonObj = new SS5AnimeObj();
		m_BottomButtonObj.load("Graphics/UI/anim/common.bytes");
		m_BottomButtonObj.setTransBottomXYZ(0, 46, 0.0f);
		m_BottomButtonObj.changeSeq((int)UISequenceIdTbl.COMMON.BUTTON_NORMAL, false);
		m_BottomButtonObj.setParentObj(this);

		//[ボタン数]
		m_bottomButtonCount = 3;
		m_bottomButtonObj = new MenuButtonObj[m_bottomButtonCount];
		//IDから検索
		m_bottomButtonObj[0] = null;
		m_bottomButtonObj[1] = new MenuButtonObj();
		m_bottomButtonObj[1].load("Graphics/UI/anim/friend.bytes");
		m_bottomButtonObj[1].changeSeq((int)UISequenceIdTbl.FRIEND.BUTTON_ID);
		m_bottomButtonObj[1].setTransXYZ(400.0f, 0, 0.0f);
		m_bottomButtonObj[1].setParentObj(m_BottomButtonObj);
		m_bottomButtonObj[1].setSize(192, 80);
		m_bottomButtonObj[1].regist("ID検索");
		//一括拒否
		m_bottomButtonObj[2] = new MenuButtonObj();
		m_bottomButtonObj[2].load("Graphics/UI/anim/friend.bytes");
		m_bottomButtonObj[2].changeSeq((int)UISequenceIdTbl.FRIEND.BUTTON_BATCHREFUSE);
		m_bottomButtonObj[2].setTransXYZ(-400.0f, 0, 0.0f);
		m_bottomButtonObj[2].setParentObj(m_BottomButtonObj);
		m_bottomButtonObj[2].setSize(192, 80);
		m_bottomButtonObj[2].regist("一括拒否");

		//一人もいないときは決定できないようにする
		if(FriendManager.m_reciveList == null
		|| FriendManager.m_reciveList.Count <= 0){
			m_bottomButtonObj[2].disable();
		}
	}

	/// <summary>
	/// Needs the top tabs built first, or it returns without a badge. It leaves m_receiveNum
	/// untouched, so the next exec compares the live list count with the stored value and replaces
	/// the badge's count when they differ.
	/// </summary>
	public void setStartButtonNum()
	{
		if(UserInfo.NUM_FRIEND_REQUEST <= 0){
			return;
		}

		if(m_topButtonObj == null || m_topButtonObj[2] == null){
			//ステートに依っては受信者ボタンがなくなることもあるので
			//その時はお知らせ表示も消す
			return;
		}

		m_receiveNumObj = new HomeNumAnnounceObj();
		m_receiveNumObj.setTransXYZ(0.0f, 32.0f, 0.0f);
		m_receiveNumObj.setParentObj(m_topButtonObj[2]);
		m_receiveNumObj.setup(UserInfo.NUM_FRIEND_REQUEST);
	}
}
