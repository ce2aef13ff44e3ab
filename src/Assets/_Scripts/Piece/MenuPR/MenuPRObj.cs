/*
 * Shows a porter carrying a rider on menu screens, and can also draw their hit boxes as
 * translucent red rectangles that can be resized for editing. setup resolves the porter and rider
 * data, using dummy records when a lookup fails and default animations when a run animation file
 * is missing. It must run before exec or draw, which use both players without null checks. exec
 * advances both players by m_tick and refreshes any shown hit boxes. The rider is drawn through
 * the porter's draw call, which receives the rider player together with the slope and ride-point
 * types.
 */
using UnityEngine;

/**
    @brief メニュー画面上で使用するキャラクターオブジェ
 */
public class MenuPRObj : BaseObj
{
	//フィールド---
	protected int m_pid;
	protected int m_rid;
	protected PorterData m_pdata;
	protected RiderData m_rdata;
	protected int m_rideSlopeType;
	protected int m_ridepointType;
	protected PorterAnimePlayer m_porter;
	protected RiderAnimePlayer m_rider;
	protected TexObj  m_hitBoxPObj;
	protected TexObj  m_hitBoxRObj;
	/// <summary>
	/// This is the step passed to both players on each exec. It defaults to 1.0 and is changed
	/// through setTick.
	/// </summary>
	protected float m_tick=1.0f;
	/// <summary>
	/// These offsets are added to the data width and height. The add methods keep each offset at or
	/// above minus the base size, so a box never goes below zero size.
	/// </summary>
	protected Vector2 m_hitBoxPAdd=new Vector2();
	protected Vector2 m_hitBoxRAdd=new Vector2();
	//メソッド-----
	public MenuPRObj(){}
	public override void init(){
	}
	public override void exec(){
		calcMatrix();
		m_porter.tick(m_tick);
		m_rider.tick(m_tick);
		updataHitBox();
	}
	public override void draw(){
		m_porter.draw(m_mat,m_color,m_rider,m_rideSlopeType,m_ridepointType,0);
		if(m_hitBoxPObj!=null){m_hitBoxPObj.draw();}
		if(m_hitBoxRObj!=null){m_hitBoxRObj.draw();}
	}
	public override void exit(){}
	//-------------
	public void setup(int pid,int rid,bool slopeFlag=false){
		//ポーター
		int porterID=pid;
		int riderID=rid;
		m_pid = pid;
		m_rid = rid;
		m_pdata = DatabaseManager.getPorter(pid);
		m_rdata = DatabaseManager.getRider(rid);
		if(m_pdata==null){m_pdata=DatabaseManager.getDummyPorter();}
		if(m_rdata==null){m_rdata=DatabaseManager.getDummyRider();}
		//ライダーの騎乗タイプ
		if(m_pdata.m_rideType==0){
			m_rideSlopeType = m_rdata.m_slope;
		}else{
			m_rideSlopeType = 1;
		}
		//指定がある場合、ライダーの騎乗タイプは騎乗以外不可
		if(slopeFlag){
			m_rideSlopeType = 1;
		}
		//ポーターのアニメが存在チェック
		if(FilePackerManager.checkExist(PATH_ANIM.RUN_PORTER(porterID))==false)
		{
			//デフォルトの表示
			porterID = 10000102;
		}
		//ライダーのアニメが存在チェック
		if(FilePackerManager.checkExist(PATH_ANIM.RUN_RIDER(riderID))==false)
		{
			//デフォルトの表示
			riderID = 20000102;
		}
		//設定箇所
		m_ridepointType = m_rdata.m_ridepoint;
		//ポーター
		m_porter=new PorterAnimePlayer();
		m_porter.load(PATH_ANIM.RUN_PORTER(porterID));
		m_porter.changeSeq(0,false);
		//ライダー
		m_rider=new RiderAnimePlayer();
		m_rider.load(PATH_ANIM.RUN_RIDER(riderID));
		// The rider's sequence is chosen by the porter's ride type, not by the rider.
		m_rider.changeSeq(m_pdata.m_rideType,false);
	}
	/**
	    @brief 当たり判定を表示
	 */
	public void setHitBox(){
		m_hitBoxPObj=null;
		m_hitBoxRObj=null;
		// The matrix and rider centre are computed here, so the updataHitBox call at the end can
		// place the rider box before the next exec runs.
		calcMatrix();
		m_porter.calcRiderCenter(m_mat,m_color,m_rider,m_rideSlopeType,m_ridepointType,0);
		//ポーター当たり判定表示
		m_hitBoxPObj=new TexObj();
		m_hitBoxPObj.load("Graphics/Image/white01.png");
		m_hitBoxPObj.setSize(1,1);
		m_hitBoxPObj.setCentering(true);
		m_hitBoxPObj.setColor(0.9f,0.2f,0.2f,0.4f);
		m_hitBoxPObj.setScaleXYZ(m_pdata.m_width,m_pdata.m_height,1.0f);
		//ポーターによって当たり判定表示を出し分け
		if(m_pdata.m_rideType==0){
			//ライダー当たり判定表示
			m_hitBoxRObj=new TexObj();
			m_hitBoxRObj.load("Graphics/Image/white01.png");
			m_hitBoxRObj.setSize(1,1);
			m_hitBoxRObj.setCentering(true);
			m_hitBoxRObj.setColor(0.9f,0.2f,0.2f,0.4f);
			m_hitBoxRObj.setScaleXYZ(m_rdata.m_width,m_rdata.m_height,1.0f);
		}
		//追加値初期化
		m_hitBoxPAdd=new Vector2(0.0f,0.0f);
		m_hitBoxRAdd=new Vector2(0.0f,0.0f);
		//当たり判定設定
		updataHitBox();
	}
	/**
	    @brief 当たり判定を非表示
	 */
	public void deleteHitBox(){
		m_hitBoxPObj=null;
		m_hitBoxRObj=null;
	}
	/**
	    @brief 当たり判定の計算
	 */
	public void updataHitBox(){
		//ポーター当たり判定表示
		if(m_hitBoxPObj!=null)
		{
			float pw=m_pdata.m_width+m_hitBoxPAdd.x;
			float ph=m_pdata.m_height+m_hitBoxPAdd.y;
			// The boxes are centred textures, so the centre is raised by half the height to put
			// the bottom edge on the anchor. A height of 80 puts the centre 40 above m_trans.y.
			float phh=ph/2.0f;
			m_hitBoxPObj.setTransXYZ(m_trans.x,m_trans.y+phh,m_trans.z);
			m_hitBoxPObj.setScaleXYZ(pw,ph,1.0f);
			m_hitBoxPObj.exec();
		}
		//ライダー当たり判定表示
		if(m_hitBoxRObj!=null)
		{
			float rw=m_rdata.m_width+m_hitBoxRAdd.x;
			float rh=m_rdata.m_height+m_hitBoxRAdd.y;
			float rhh=rh/2.0f;
			// The rider box is anchored to the rider centre reported by the porter player, not to
			// this object's position.
			m_hitBoxRObj.setTransXYZ(m_porter.getRiderCenter().x,m_porter.getRiderCenter().y+rhh,m_trans.z);
			m_hitBoxRObj.setScaleXYZ(rw,rh,1.0f);
			m_hitBoxRObj.exec();
		}
	}
	/**
	    @brief ポーター当たり判定Width追加
	 */
	public void addHitBoxPW(float x){
		m_hitBoxPAdd.x+=x;
		// Clamp example: with width 50 and offset -30, adding -40 gives -70, which is clamped to
		// -50, so the box width becomes 0.
		if(-1.0f*m_pdata.m_width>m_hitBoxPAdd.x){
			m_hitBoxPAdd.x=-1.0f*m_pdata.m_width;
		}
	}
	/**
	    @brief ポーター当たり判定Heigth追加
	 */
	public void addHitBoxPH(float y){
		m_hitBoxPAdd.y+=y;
		if(-1.0f*m_pdata.m_height>m_hitBoxPAdd.y){
			m_hitBoxPAdd.y=-1.0f*m_pdata.m_height;
		}
	}
	/**
	    @brief ライダー当たり判定Width追加
	 */
	public void addHitBoxRW(float x){
		m_hitBoxRAdd.x+=x;
		if(-1.0f*m_rdata.m_width>m_hitBoxRAdd.x){
			m_hitBoxRAdd.x=-1.0f*m_rdata.m_width;
		}
	}
	/**
	    @brief ライダー当たり判定Heigth追加
	 */
	public void addHitBoxRH(float y){
		m_hitBoxRAdd.y+=y;
		if(-1.0f*m_rdata.m_height>m_hitBoxRAdd.y){
			m_hitBoxRAdd.y=-1.0f*m_rdata.m_height;
		}
	}
	//こちらはエディット用Getの等倍が帰る。回転とかしちゃうとその数値は適用されません
	public int getHitBoxPW(){
		// The cast truncates toward zero, so 50 plus an offset of -0.5 returns 49.
		return (int)(m_pdata.m_width+m_hitBoxPAdd.x);
	}
	public int getHitBoxPH(){
		return (int)(m_pdata.m_height+m_hitBoxPAdd.y);
	}
	public int getHitBoxRW(){
		return (int)(m_rdata.m_width+m_hitBoxRAdd.x);
	}
	public int getHitBoxRH(){
		return (int)(m_rdata.m_height+m_hitBoxRAdd.y);
	}
	/**
	    @brief ポーターのリソースアンロード
	 */
	public void deletePRes(){
		// Releases the porter's animation and only its texture at index 0.
		ResourceBinder.destroySsa5(m_porter.getAnimPath());
		ResourceBinder.destroyTexture(m_porter.getTexturePath(0));
	}
	/**
	    @brief ライダーのリソースアンロード
	 */
	public void deleteRRes(){
		ResourceBinder.destroySsa5(m_rider.getAnimPath());
		ResourceBinder.destroyTexture(m_rider.getTexturePath(0));
	}
	/**
	    @brief 動作モーション変更
	    @param[in] 動作モーション
	 */
	public void changeSeq(int seq,int seq2)
	{
		// Only the porter's sequence changes; the rider keeps the sequence set in setup. Before
		// setup this does nothing.
		if(m_porter!=null){m_porter.changeSeq2(seq,seq2,false);}
	}
	/**
	    @brief 再生速度
	    @param[in] 再生速度
	 */
	public void setTick(float tick){m_tick=tick;}
}
