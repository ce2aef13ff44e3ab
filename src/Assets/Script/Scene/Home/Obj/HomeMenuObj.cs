/*
 * Builds the home menu: five bottom buttons, four left buttons, and two evolution badges. Count
 * bubbles are attached as children to particular buttons. The news count is read from
 * UserInfo.NUM_NEWS on every exec and rebuilt whenever it changes; the other counts are set by
 * their setup methods. setup must run first, because exec and draw index the button arrays without
 * a null check and the count methods parent to the buttons.
 */
using UnityEngine;

public class HomeMenuObj : BaseObj
{
	protected SS5AnimeObj m_bBaseObj				= null;		// 下の背景
	protected MenuButtonObj[] m_bButtonObj			= null;		// 下のボタン群
	protected MenuButtonObj[] m_lButtonObj			= null;		// 左のボタン群
	
	protected	HomeNumAnnounceObj	m_receiveBoxNumObj		= null;		// 受取BOX数表示のためのオブジェクト
	protected	HomeNumAnnounceObj	m_friendNumObj			= null;		// フレンド数表示のためのオブジェクト
	protected	HomeNumAnnounceObj	m_missionNumObj			= null;		// 未クリアミッション数表示のためのオブジェクト
	protected	HomeNumAnnounceObj	m_rankingNumObj			= null;		// ランキング表示のためのオブジェクト
	protected	HomeNumAnnounceObj	m_newsNumObj			= null;		// おしらせ表示のためのオブジェクト
	
	protected SS5AnimeObj			m_badgePorterObj		= null;		// 進化バッジ（ポーター）表示のためのオブジェクト
	protected SS5AnimeObj			m_badgeRiderObj			= null;		// 進化バッジ（ライダー）表示のためのオブジェクト

    /// <summary>
    /// Starts at -1, so the first exec always syncs the news bubble, even for a count of 0.
    /// </summary>
    protected int m_newsNum = -1;

    public HomeMenuObj() { }

    // 初期化
    public override void init()
    {

    }

    // 実行
    public override void exec()
    {
        if (m_lButtonObj != null)
        {
            if( m_newsNum != UserInfo.NUM_NEWS )
            {
                m_newsNum = UserInfo.NUM_NEWS;
                setupNewsNum(m_newsNum);
            }
        }
		if (m_bBaseObj != null)						m_bBaseObj.exec();
		for(int l=0;l<5;l++)						m_bButtonObj[l].exec();
		for(int l=0;l<4;l++)						m_lButtonObj[l].exec();
		
		if (m_receiveBoxNumObj != null)				m_receiveBoxNumObj.exec();
		if (m_friendNumObj != null)					m_friendNumObj.exec();
		if (m_missionNumObj != null)				m_missionNumObj.exec();
		if (m_rankingNumObj != null)				m_rankingNumObj.exec();
		if (m_newsNumObj != null)					m_newsNumObj.exec();
		
		if (m_badgePorterObj != null)				m_badgePorterObj.exec();
		if (m_badgeRiderObj != null)				m_badgeRiderObj.exec();
	}

    // 描画
    public override void draw()
    {
        // 子の描画
		if (m_bBaseObj != null)				m_bBaseObj.draw();
		for(int l=0;l<5;l++)				m_bButtonObj[l].draw();
		for(int l=0;l<4;l++)				m_lButtonObj[l].draw();
		
		if (m_receiveBoxNumObj != null)		m_receiveBoxNumObj.draw();
		if (m_friendNumObj != null)			m_friendNumObj.draw();
		if (m_missionNumObj != null)		m_missionNumObj.draw();
		if (m_rankingNumObj != null)		m_rankingNumObj.draw();
		if (m_newsNumObj != null)			m_newsNumObj.draw();
		
		
		if (m_badgePorterObj != null)		m_badgePorterObj.draw();
		if (m_badgeRiderObj != null)		m_badgeRiderObj.draw();
    }
	
    // 解放
    public override void exit()
    {
    }
	
	public void setup()
	{
		// 下のボタン
		m_bButtonObj = new MenuButtonObj[5];
		// Bottom button index 4 is the one setupMissionNum attaches to; x runs -454, -227, 0, 227
		// and 454.
		string[] str = new string[]{"ラン","P&R","ガチャ","ショップ","ミッション"};
		int[] seq = new int[]{3,1,4,5,2};
		for(int l=0;l<5;l++)
		{
			m_bButtonObj[l] = new MenuButtonObj();
			m_bButtonObj[l].load("Graphics/UI/anim/home.bytes");
			m_bButtonObj[l].setTransBottomXYZ(-454 + l * 227,64,0);
			m_bButtonObj[l].changeSeq(seq[l]);
			m_bButtonObj[l].setSize(180,104);
			m_bButtonObj[l].regist(str[l]);
		}
		
		// 左側のボタン
		m_lButtonObj = new MenuButtonObj[4];
		// The left buttons are indexed 0 to 3 in the order the count setup methods use; y runs
		// 224, 104, -16 and -136.
		string[] str2 = new string[]{"お知らせ","受け取り","フレンド","ランキング"};
		int[] seq2 = new int[]{7,8,6,9};
		for(int l=0;l<4;l++)
		{
			m_lButtonObj[l] = new MenuButtonObj();
			m_lButtonObj[l].load("Graphics/UI/anim/home.bytes");
			m_lButtonObj[l].setTransXYZ(-504,224 - l * 120,0);
			m_lButtonObj[l].changeSeq(seq2[l]);
			m_lButtonObj[l].setSize(96,96);
			m_lButtonObj[l].regist(str2[l]);
		}
		
		// 進化バッジ（ポーター）
		m_badgePorterObj = new SS5AnimeObj();
		m_badgePorterObj.load("Graphics/UI/anim/home.bytes");
		m_badgePorterObj.setTransXYZ(-256,-144,0);
		m_badgePorterObj.changeSeq2(10,0,false);
		
		// 進化バッジ（ライダー）
		m_badgeRiderObj = new SS5AnimeObj();
		m_badgeRiderObj.load("Graphics/UI/anim/home.bytes");
		m_badgeRiderObj.setTransXYZ(128,-144,0);
		m_badgeRiderObj.changeSeq2(10,1,false);
		
	}
	
	public void setupNewsNum(int num)
	{
		// Only the news bubble is cleared on zero; the other setup methods just return and leave
		// any earlier bubble in place.
		if(num <= 0)
		{
			m_newsNumObj = null;
			return;
		}
		
		// A fresh bubble is built on each change of the news count.
		m_newsNumObj = new HomeNumAnnounceObj();
		m_newsNumObj.setTransXYZ(32,32,0);
		m_newsNumObj.setup(num);
		m_newsNumObj.setParentObj(m_lButtonObj[0]);
	}
	
	public void setupReceiveBoxNum(int num)
	{
		if(num <= 0)return;
		
		m_receiveBoxNumObj = new HomeNumAnnounceObj();
		m_receiveBoxNumObj.setTransXYZ(32,32,0);
		m_receiveBoxNumObj.setup(num);
		m_receiveBoxNumObj.setParentObj(m_lButtonObj[1]);
	}
	
	public void setupFriendNum(int num)
	{
		if(num <= 0)return;
		
		m_friendNumObj = new HomeNumAnnounceObj();
		m_friendNumObj.setTransXYZ(32,32,0);
		m_friendNumObj.setup(num);
		m_friendNumObj.setParentObj(m_lButtonObj[2]);
	}
	
	public void setupRankingNum(int num)
	{
		if(num <= 0)return;
		
		m_rankingNumObj = new HomeNumAnnounceObj();
		m_rankingNumObj.setTransXYZ(32,32,0);
		m_rankingNumObj.setup(num);
		m_rankingNumObj.setParentObj(m_lButtonObj[3]);
	}
	
	public void setupMissionNum(int num)
	{
		if(num <= 0)return;
		
		m_missionNumObj = new HomeNumAnnounceObj();
		// The mission bubble uses a different offset from the left-button bubbles because it sits
		// on the larger bottom button.
		m_missionNumObj.setTransXYZ(68,40,0);
		m_missionNumObj.setup(num);
		m_missionNumObj.setParentObj(m_bButtonObj[4]);
	}
}
