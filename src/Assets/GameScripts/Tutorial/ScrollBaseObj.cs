/*
 * Scrolls one layer each frame from touch input: a touch that starts inside the set area begins a
 * drag, and the drag moves the position directly. On release, recent finger movement becomes a
 * speed that decays each frame. The position is clamped to the limits given by setVirtical or
 * setHorizon, and in vertical mode a sound effect plays each time the position has moved more than
 * m_baseSeInterval since the last one. An optional vertical bar, built by createBarV and placed by
 * setBarTrans, follows the position. Instances are added to ScrollManager under a key, and sleep
 * saves and restores the active state.
 */
using UnityEngine;


public class ScrollBaseObj : BaseObj
{
	public enum TYPE
	{
		VERTICAL = 0,
		HORIZON,
		MAX
	};

	protected bool		m_sleepFlag			= false;				// スリープ状態
	protected bool		m_sleepKeepActive	= false;				// スリープ時のアクティブキープ状態

	protected int		m_phase				= 0;
	protected TYPE		m_type				= TYPE.VERTICAL;
	
	protected float		m_width = 0;
	protected float		m_height = 0;

	protected float		m_limitTop;
	protected float		m_limitBottom;
	protected float		m_limitLeft;
	protected float		m_limitRight;

	protected float		m_speed;

	protected string	m_key = string.Empty;			// 識別キー

	protected bool		m_isActive		= true;			// アクティブ状態

	protected Vector2	m_centerPos		= new Vector2();	// 中心位置
	protected bool		m_baseSeFlag	= true;				// 画面スクロールのSE発生のフラグ
	protected float		m_baseSeTrans	= 0.0f;				// 最後にSEを鳴らした移動量（縦スクロール時のみ）
	protected float		m_baseSeInterval	= 96.0f;		// SEを鳴らす距離（縦スクロール時のみ）

	// スクロールバー
	protected		float		m_scrollMax	= 0;		// スクロール範囲.
	protected		float		m_barHeight	= 0;		// バー高さ.
	protected		float		m_scrollRatio = 0.0f;	// スクロール比率.

	// バー表示用のオブジェクト
	protected		TexObj		m_barBaseObj	= null;
	protected		TexObj		m_barEdgeObj	= null;	// バー縁部分
	protected		TexObj		m_barObj		= null;

	protected		Vector3		m_barTrans;
	

	protected		Vector2		m_touch_old	= new Vector2();

	// 履歴用
	protected		Vector2		m_touch_old2	= new Vector2();
	protected		Vector2		m_touch_old3	= new Vector2();
	protected		Vector2		m_touch_old4	= new Vector2();

	// コンストラクタ
	public ScrollBaseObj()
	{
	}


	// 初期化
	public override void init()
	{
	}

	// 毎フレーム
	public override void exec()
	{
		// While inactive, the drag and inertia are cleared, and neither the range clamp nor the
		// bar update runs.
		if(m_isActive == false){
			m_phase = 0;
			m_speed = 0.0f;
			return;
		}

		// 毎フレーム感性に乗る
		// タッチして動かしても、ある程度慣性が乗る

		switch(m_phase){
		// Free state: the speed is applied, then moved 0.9 toward zero; once it is within ±1 it
		// snaps to 0. For example, speed 3.0 moves 3.0, then 2.1, then 1.2, and then stops.
		case 0:
			if(m_type == TYPE.VERTICAL){
				m_trans.y += m_speed;
			}else{
				m_trans.x += m_speed;
			}

			if(m_speed > 1.0f){
				m_speed -= 0.9f;
			}else
			if(m_speed < -1.0f){
				m_speed += 0.9f;
			}else{
				m_speed = 0.0f;
 			}
			// The touch area is centred on m_centerPos and is m_width by m_height in size. All
			// history slots take the start point, so even a very short drag gives a release speed
			// measured from a real point.
			if(StTouch.touchRectTrigger(0, m_centerPos.x, m_centerPos.y, m_width, m_height)){
				m_touch_old.x = StTouch.getTriggerPos(0).x;
				m_touch_old.y = StTouch.getTriggerPos(0).y;
				m_speed = 0.0f;


				m_touch_old4.x = m_touch_old.x;
				m_touch_old4.y = m_touch_old.y;
				m_touch_old3.x = m_touch_old.x;
				m_touch_old3.y = m_touch_old.y;
				m_touch_old2.x = m_touch_old.x;
				m_touch_old2.y = m_touch_old.y;

				m_phase++;
			}
			break;
		case 1:
			// ドラッグ表示反映
			if(StTouch.getHold(0)){
				// The finger's movement since the last frame is added to both axes; the range
				// clamp below then zeroes the axis this scroll does not use.
				if(StTouch.touchRectHold(0, 0.0f, 0.0f, 2000, 2000)){
					m_trans.x += StTouch.getHoldPos(0).x - m_touch_old.x;
					m_trans.y += StTouch.getHoldPos(0).y - m_touch_old.y;	
				}

				// After this shift, m_touch_old3 holds the hold position from two frames before
				// the current one, and that value is used to measure the speed on release.
				m_touch_old4.x = m_touch_old3.x;
				m_touch_old4.y = m_touch_old3.y;
				m_touch_old3.x = m_touch_old2.x;
				m_touch_old3.y = m_touch_old2.y;
				m_touch_old2.x = m_touch_old.x;
				m_touch_old2.y = m_touch_old.y;

				m_touch_old.x = StTouch.getHoldPos(0).x;
				m_touch_old.y = StTouch.getHoldPos(0).y;

				
			}else{
				// 慣性を乗せる
				if(m_type == TYPE.VERTICAL){
					// For example, if m_touch_old3.y is 100 and the release is at 140, the speed
					// is 40, and after the division by 4 the layer coasts at 10 per frame.
					m_speed = StTouch.getReleasePos(0).y - m_touch_old3.y;
				}else{
					m_speed = StTouch.getReleasePos(0).x - m_touch_old3.x;
				}
				m_speed /=4.0f;	// speed計算は２フレーム前のベクトルから計算してる。なので慣性が強く乗ってしまう。それを緩和する係数
				m_phase = 0;
			}
			break;
		}

		// 範囲制限
		if(m_type == TYPE.VERTICAL){
			// The vertical range is m_limitBottom up to m_limitTop; setVirtical never leaves the
			// top limit below 0.
			m_trans.x = 0.0f;
			if(m_trans.y < m_limitBottom){
				m_trans.y = m_limitBottom;
			}else
			if(m_trans.y > m_limitTop){
				m_trans.y = m_limitTop;
			}
			// The sound fires when the distance from the last sound position passes the interval.
			// With 96, a steady scroll from 0 to 200 plays near 97 and again near 194.
			if(m_baseSeFlag && Mathf.Abs(m_trans.y - m_baseSeTrans) > m_baseSeInterval){
				StSound.playSe(7);
				m_baseSeTrans = m_trans.y;
			}
		}else{
			m_trans.y = 0.0f;
			if(m_trans.x < m_limitLeft){
				m_trans.x = m_limitLeft;
			}else
			if(m_trans.x > m_limitRight){
				m_trans.x = m_limitRight;
			}
		}


		this.calcMatrix();
		
		// createBarV creates all three bar parts together, so checking the base is enough before
		// updating them.
		if(m_barBaseObj != null){
			barExec();
			m_barBaseObj.exec();
			m_barEdgeObj.exec();
			m_barObj.exec();
		}
	}


	/**
		描画.
	*/
	public override void draw()
	{
		if(m_barBaseObj != null){
			m_barBaseObj.draw();
		}
		if(m_barEdgeObj != null){
			m_barEdgeObj.draw();
		}
		if(m_barObj != null){
			m_barObj.draw();
		}
	}

	// 終了必ず呼んでください
	public override void exit()
	{
	}

	/**
		システムに登録.
	*/
	public virtual void regist(string key)
	{
		m_key	= key;
		ScrollManager.add(this);
	}

	/**
		システムから撤去.
	*/
	public virtual void registOut()
	{
		ScrollManager.remove(this);
	}

	/**
		スクロール位置リセット.
	*/
	public void reset()
	{
		m_phase	= 0;
		m_speed = 0.0f;
	}

	/**
		キーが一致しているか.
	*/
	public bool checkKey(string key)
	{
		if(key == m_key){
			return true;
		}

		return false;
	}

	/**
		キー取得.
	*/
	public string getKey()
	{
		return m_key;
	}

	/**
		アクティブ状態にする.
	*/
	public virtual void enable()
	{
		// While sleeping, only the saved state changes; it becomes active when sleep(false) is
		// called.
		if(m_sleepFlag){
			m_sleepKeepActive	= true;
		}else{
			m_isActive		= true;
		}
	}

	/**
		アクティブ状態を止める.
	*/
	public virtual void disable()
	{
		if(m_sleepFlag){
			m_sleepKeepActive	= false;
		}else{
		m_isActive		= false;
		}
	}

	/**
		アクティブ状態を取得.
	*/
	public virtual bool isActive()
	{
		return m_isActive;
	}


	
	/**
		スリープ状態の割り当て.
	*/
	public virtual void sleep(bool flag)
	{
		// スリープ状態のスクロール停止
		if(flag){
			// スリープ開始
			if(m_sleepFlag == false){
				// Saving happens only on entering sleep, so a repeated sleep(true) does not
				// overwrite the saved state with the forced false.
				m_sleepKeepActive	= m_isActive;
				m_isActive			= false;

				reset();
			}
		}else{
			// OFFにしたら元に戻す
			if(m_sleepFlag){
				// sleep(false) without a prior sleep leaves m_isActive as it is.
				m_isActive			= m_sleepKeepActive;
			}
		}

		m_sleepFlag	= flag;

	}

	/**
		スクロールの停止状態を確認.
	*/
	public virtual bool checkFinishScroll()
	{
		return false;
	}

	/**
		タッチ範囲を設定.
	*/
	public void setTouchArea(float x, float y, float w, float h)
	{
		m_centerPos.x	= x;
		m_centerPos.y	= y;
		
		m_width			= w;
		m_height		= h;
	}

	/**
		タッチ範囲を設定.
		@param l left   座標
		@param t top    座標
		@param r right  座標
		@param b bottom 座標
	*/
	public void setTouchAreaLTRB(float l, float t, float r, float b)
	{
		// The top edge is taken as the larger y. For example, l 0, t 200, r 100, b 0 gives a
		// centre at (50, 100) and a size of 100 by 200.
		m_centerPos.x	= l + (r-l) / 2.0f;
		m_centerPos.y	= b + (t-b) / 2.0f;
		
		m_width			= (r-l);
		m_height		= (t-b);
	}

	/**
		縦方向設定.
	*/
	public void setVirtical(float t, float b)
	{
		m_type			= TYPE.VERTICAL;
		m_limitTop		= t;
		m_limitBottom	= b;
		// For example, t -50 and b -300 become top 0, which gives m_scrollMax 300.
		if(m_limitTop <= 0){
			m_limitTop = 0;
		}
		m_scrollMax		= (m_limitTop - m_limitBottom);
	}
	
	/**
		横方向設定.
	*/
	public void setHorizon(float r, float l)
	{
		m_type			= TYPE.HORIZON;
		m_limitRight	= r;
		m_limitLeft		= l;
		// Here the value is left minus right, so it is positive only when the left limit is larger
		// than the right.
		m_scrollMax		= (m_limitLeft - m_limitRight);
	}

	/**
		縦用の目盛りバー作成.
		@param height バー高さ.
	*/
	public void createBarV(float height)
	{
		m_barHeight		= height;

		if(m_scrollMax == 0){
			m_scrollRatio		= 1.0f;
		}else{
			// The ratio is the share of the track the bar fills. For example, height 200 and
			// m_scrollMax 600 give 200/800 = 0.25, which is a 50-tall bar. m_scrollMax must be set
			// by setVirtical before this call.
			m_scrollRatio		= m_barHeight / (m_scrollMax + m_barHeight);
		}

		// 背景
		m_barBaseObj	= new TexObj();
		m_barBaseObj.load("Graphics/Image/white01.png");
		m_barBaseObj.setSize(1,1);
		m_barBaseObj.setScaleXYZ(3.0f, m_barHeight, 1);
		m_barBaseObj.setColor(0.2f, 0.2f, 0.2f, 0.4f);

		// バー
		m_barObj	= new TexObj();
		m_barObj.load("Graphics/Image/white01.png");
		m_barObj.setSize(1,1);
		m_barObj.setScaleXYZ(5.0f, m_barHeight*m_scrollRatio, 1);
		m_barObj.setColor(0.4f, 0.4f, 0.4f, 1);

		// バー 縁
		m_barEdgeObj	= new TexObj();
		m_barEdgeObj.load("Graphics/Image/white01.png");
		m_barEdgeObj.setSize(1,1);
		m_barEdgeObj.setScaleXYZ(7.0f, m_barHeight*m_scrollRatio + 2, 1);
		m_barEdgeObj.setColor(0.6f, 0.6f, 0.6f, 1);
	}

	/**
		縦用の目盛りバー座標設定.
	*/
	public void setBarTrans(float x, float y, float z = 0)
	{
		m_barTrans.Set(x, y, z);
		// This uses the bar objects, so it must come after createBarV.
		m_barBaseObj.setTransXYZ(x, y+m_barHeight/2.0f, z);
		m_barEdgeObj.setTransXYZ(x-2.0f, y, z);
		m_barObj.setTransXYZ(x-1.0f, y, z);
	}

	/**
		縦用の目盛りバー更新.
	*/
	public void barExec()
	{
		// 縦用
		if(m_type == TYPE.VERTICAL){
			// The bar moves by position times ratio. With ratio 0.25, a position of 600 moves it
			// 150, which is the 200 track minus the 50 bar. The edge sits 1 higher because it is 2
			// taller.
			m_barEdgeObj.setTransY(m_barTrans.y - (m_trans.y * m_scrollRatio) + m_barHeight/2.0f+1);
			m_barObj.setTransY(m_barTrans.y - (m_trans.y * m_scrollRatio) + m_barHeight/2.0f+0);
		}

	}

	/**
		スクロール上限値を取得.
	*/
	public float getScrollMax()
	{
		return m_scrollMax;
	}

	/**
		スクロール位置設定.
	*/
	public void setScrollX(float x)
	{
		m_trans.x		= x;
		m_baseSeTrans	= x;
		if(m_trans.x < m_limitLeft){
			m_trans.x = m_limitLeft;
		}else
		if(m_trans.x > m_limitRight){
			m_trans.x = m_limitRight;
		}
	}

	public void setScrollY(float y)
	{
    	m_trans.y		= y;
		// Resetting the sound reference keeps a jump made by this setter from playing the scroll
		// sound on the next exec.
		m_baseSeTrans	= y;
		if(m_trans.y < m_limitBottom){
			m_trans.y = m_limitBottom;
		}else
		if(m_trans.y > m_limitTop){
			m_trans.y = m_limitTop;
		}
    }

	/**
		スクロール位置取得.
	*/
	public float getScrollX()
	{
		return m_trans.x;
	}

	/**
		スクロール位置取得.
	*/
	public float getScrollY()
	{
		return m_trans.y;
	}
}
