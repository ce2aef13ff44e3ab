/*
 * Drives one tappable support-user panel. setup builds only a base animation, while resetup
 * rebuilds the base and, when friend data is given, adds rank and name text, a FriendUAObj, a
 * friendship icon and an optional point display; both store non-null data in
 * GameGlobal.m_helperData. Each exec turns the base animation's translation, offset by the trace
 * camera, into a touch rectangle of m_width by m_height and runs a three-state touch machine, then
 * updates the children; draw renders them in the same order. A release inside the panel raises
 * m_pressFlag for that frame and records which side was hit, read through checkTouchUA.
 */
using UnityEngine;

// =========================================================================
//
public class SupportUserObj : ButtonBaseObj
{
	/// <summary>
	/// Touch state: 0 waits for a touch inside the rectangle, 1 waits for its release, 2 waits for
	/// the finger to lift after it left the panel.
	/// </summary>
	protected int			m_state;
	/// <summary>
	/// Set to 1 when the last accepted release landed 48 units or more right of the panel's x
	/// position, else 0; it keeps its value until the next release that has friend data.
	/// </summary>
	protected int			m_uaTouch;

	//	UI要素
	protected SS5AnimeObj	m_baseObj;			// ベース
	protected SS5AnimeObj	m_friendObj;		// 友情度別アイコン
	protected SS5AnimeObj	m_pointTitleObj;	// PT表記
	protected NumObj		m_pointNumObj;		// PT数値
	protected FriendUAObj	m_uaObj;			// UA
	protected FontObj		m_rankObj;			// レベル
	protected FontObj		m_nameObj;			// 名前

	protected FriendData	m_friendData;

	// =========================================================================
	//
	public SupportUserObj()
	{
	}
	public override void init()
	{
	}
	public override void exec()
	{
		if (m_baseObj == null)
		{
			return;
		}

		// Cleared every frame, so m_pressFlag is true only on the frame the release is detected.
		m_pressFlag = false;
		// While inactive, only the matrix and the base animation update; touch handling and the
		// child objects are skipped.
		if (!(this.isActive()))
		{
			calcMatrix();
			m_baseObj.exec();
			return;
		}

		// The panel position is the base matrix translation minus the trace camera position, so
		// the hit test runs in camera-relative coordinates.
		Vector2 unitVec = new Vector2(m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13);
		if (CameraManager.m_traseCamera != null)
		{
			unitVec.x -= CameraManager.m_traseCamera.transform.position.x;
			unitVec.y -= CameraManager.m_traseCamera.transform.position.y;
		}


		switch (m_state)
		{
		case 0:	// touch wait
			if (checkRectTrigger(unitVec.x, unitVec.y, m_width, m_height))
			{
				m_state++;
			}
			break;
		case 1:	// release wait
			// Holding inside the rectangle keeps state 1; moving out without a release falls
			// through to state 2, so no press fires.
			if(checkRectHold(unitVec.x, unitVec.y, m_width, m_height)){ }	// 押しっぱしチェック
			else if (checkTriggerRelease(unitVec.x, unitVec.y, m_width, m_height))
			{
				if (m_friendData != null)
				{
					// Example: panel x 100 and release at x 140 gives 0; release at x 160, past
					// 148, gives 1.
					if (StTouch.getReleasePos(0).x < unitVec.x + 48.0f)
					{
						m_uaTouch = 0;
					}
					else
					{
						m_uaTouch = 1;
					}
				}

				m_pressFlag = true;
				m_state = 0;
			}
			else
			{
				m_state++;
			}
			break;
		case 2:	// wait
			if (false == StTouch.getHold(0))
			{
				m_state = 0;
			}
			break;
		}

		calcMatrix();

		m_baseObj.exec();
		if (m_friendObj != null){	m_friendObj.exec();	}
		if (m_pointTitleObj != null){	m_pointTitleObj.exec();	}
		if (m_pointNumObj != null){	m_pointNumObj.exec();	}
		if (m_uaObj != null){	m_uaObj.exec();	}
		if (m_rankObj != null){	m_rankObj.exec();	}
		if (m_nameObj != null){	m_nameObj.exec();	}
	}
	public override void draw()
	{
		if (m_baseObj != null) { m_baseObj.draw(); }
		if (m_friendObj != null){	m_friendObj.draw();	}
		if (m_pointTitleObj != null){	m_pointTitleObj.draw();	}
		if (m_pointNumObj != null){	m_pointNumObj.draw();	}
		if (m_uaObj != null){	m_uaObj.draw();	}
		if (m_rankObj != null){	m_rankObj.draw();	}
		if (m_nameObj != null){	m_nameObj.draw();	}
	}
	public override void exit()
	{
		base.exit();
	}
	/// <summary>
	/// Creates only the sized base animation; the child displays appear only after resetup.
	/// </summary>
	public void setup(FriendData data)
	{
		m_friendData = data;

		setSize(440.0f, 128.0f);

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/preparation.bytes");
		m_baseObj.changeSeq(8, false);
		m_baseObj.setParentObj(this);

		if (m_friendData != null)
		{
			GameGlobal.m_helperData = m_friendData;
		}
	}
	public void resetup(FriendData data)
	{
		m_friendData = data;
		// All children are dropped first, so a call with null data leaves just the base animation.
		m_uaObj = null;
		m_rankObj = null;
		m_nameObj = null;
		m_friendObj = null;
		m_pointTitleObj = null;
		m_pointNumObj = null;

		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/preparation.bytes");

		if (m_friendData == null)
		{
			m_baseObj.changeSeq(8, false);
		}
		else
		{
			if (m_friendData.m_frend == 1)
			{
				m_baseObj.changeSeq2(8, 1, false);
			}
			else
			{
				m_baseObj.changeSeq2(8, 1, false);
			}
		}
		

		m_baseObj.setParentObj(this);

		if (m_friendData != null)
		{
			m_rankObj = new FontObj();
			m_rankObj.setTransXYZ(-90.0f, -16.0f, 0.0f);
			m_rankObj.setSize(24);
			m_rankObj.setColor(1,1,1,1);
			m_rankObj.text(m_friendData.m_rank.ToString());
			m_rankObj.setPlacement(FontObj.PLACE.LEFT);
			m_rankObj.setParentObj(this);

			m_nameObj = new FontObj();
			m_nameObj.setTransXYZ(-192.0f, 19.0f, 0.0f);
			m_nameObj.setSize(24);
			m_nameObj.setColor(1,1,1,1);
			m_nameObj.text(m_friendData.m_name);
			m_nameObj.setPlacement(FontObj.PLACE.LEFT);
			m_nameObj.setParentObj(this);

			m_uaObj = new FriendUAObj();
			m_uaObj.setTransXYZ(128.0f, -10.0f, 0.0f);
			m_uaObj.setup(m_friendData.m_uaSetData);
			// Parented to the base animation rather than to this panel, unlike the other children.
			m_uaObj.setParentObj(m_baseObj);

			m_friendObj = new SS5AnimeObj();
			m_friendObj.load("Graphics/UI/anim/preparation.bytes");
			if (m_friendData.m_frend == 1)	{ m_friendObj.changeSeq2(6, 0, false); }
			else							{ m_friendObj.changeSeq2(6, 1, false); }
			m_friendObj.setTransXYZ(-180.0f, -14.0f, 0.0f);
			m_friendObj.setParentObj(this);

			// The point title and number are built only when m_pointFlag is 0; otherwise both stay
			// null and exec and draw skip them.
			if (m_friendData.m_pointFlag == 0)
			{
				m_pointTitleObj = new SS5AnimeObj();
				m_pointTitleObj.load("Graphics/UI/anim/preparation.bytes");
				m_pointTitleObj.changeSeq2(9, 0, false);
				m_pointTitleObj.setTransXYZ(-92.0f, -45.0f, 0.0f);
				m_pointTitleObj.setParentObj(this);

				m_pointNumObj = new NumObj(3, 14.0f);
				m_pointNumObj.load("Graphics/UI/anim/organization.bytes");
				m_pointNumObj.setNumTransXYZ(-70.0f, -45.0f, 0.0f);
				m_pointNumObj.setNumSeq(8);
				m_pointNumObj.setNum(DatabaseManager.getFriendshipLvFreePoint(m_friendData.m_fLevel), true);
				m_pointNumObj.setParentObj(this);
			}
		}

		// With null data, the global helper keeps whatever value it already had.
		if (m_friendData != null)
		{
			GameGlobal.m_helperData = m_friendData;
		}
	}

	public FriendData getSupportData()
	{
		return m_friendData;
	}
	public bool checkTouchUA()
	{
		if (m_uaTouch == 1)
		{
			return true;
		}
		return(false);
	}
}
