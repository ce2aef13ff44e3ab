/*
 * One row of the receive box: a touchable base with an item icon, name, info and dates for one
 * ReceiveItem. exec hides rows whose screen y leaves a fixed vertical band and skips their
 * children's exec. It runs a two-state press check on the action button, which exists only for
 * pending rows, and sets m_pressFlag for one frame on release. The parent list calls drawBase,
 * drawIcon, drawReceived and drawFont in layers; each of these returns early for hidden rows.
 * setup must run first, since the getters and the icon check read m_data and m_iconObj.
 */
using UnityEngine;

// 受け取りBOXのすうしたひとつ
public class ReceiveBoxSingleObj : ButtonBaseObj
{
	/// <summary>
	/// Press state: 0 waiting for a touch in the button rect, 1 held after a touch began inside it.
	/// </summary>
	protected int	m_state;

	protected bool			m_drawFlag;

	protected ReceiveItem	m_data;

	protected SS5AnimeObj	m_baseObj;
	protected SS5AnimeObj	m_buttonObj;
	protected IconSingleObj m_iconObj;
	protected SS5AnimeObj	m_receivedObj;

	protected FontObj		m_itemNameFontObj;
	protected FontObj		m_infoFontObj;
	protected FontObj		m_dateFontObj;
	protected FontObj		m_date2FontObj;

	/// <summary>
	/// Visible band for the row's world y; a row above m_drawTop or below m_drawBottom is neither
	/// drawn by the layer methods nor has its children exec'd.
	/// </summary>
	protected float m_drawTop		= DisplayPos.TOP - 50f + 77f;
	protected float m_drawBottom	= DisplayPos.BOTTOM - 77f;

	protected Vector2		m_scPos = new Vector2();

//////////////////////////////////////////////////////////////////////////

	// コンストラクタ
	public ReceiveBoxSingleObj()
	{
	}

	// 初期化
	override public void init()
	{
	}

	// 動作
	override public void exec()
	{
		// Cleared every frame so it is true only in the frame the release is detected.
		m_pressFlag	= false;

		// 描画判定
		m_scPos.Set(m_mat.m03, m_mat.m13);

		// m_scPos comes from m_mat before this frame's calcMatrix, so visibility uses the previous
		// frame's position.
		m_drawFlag = true;
		if(m_drawTop < m_scPos.y)
		{
			m_drawFlag = false;
		}
		if(m_drawBottom > m_scPos.y)
		{
			m_drawFlag = false;
		}

		// While inactive, the press state is reset and no touch is read, but the matrix and
		// visible children still update.
		if(!isActive())
		{
			m_state = 0;

			calcMatrix();
			if(!m_drawFlag)
			{
				return;
			}
			if(m_baseObj != null)
			{
				m_baseObj.exec();
			}
			if(m_buttonObj != null)
			{
				m_buttonObj.exec();
			}
			if(m_iconObj != null)
			{
				m_iconObj.exec();
			}
			if(m_receivedObj != null)
			{
				m_receivedObj.exec();
			}
			if(m_itemNameFontObj != null)
			{
				m_itemNameFontObj.exec();
			}
			if(m_infoFontObj != null)
			{
				m_infoFontObj.exec();
			}
			if(m_dateFontObj != null)
			{
				m_dateFontObj.exec();
			}
			if(m_date2FontObj != null)
			{
				m_date2FontObj.exec();
			}
			return;
		}

		// Touch is handled only when the action button exists, so history rows never set
		// m_pressFlag.
		if(m_buttonObj != null)
		{
			// The button's world position minus the camera position gives the point the rect
			// checks are made against.
			Vector2	tp = new Vector2(m_buttonObj.getMatrix().m03, m_buttonObj.getMatrix().m13);
			if(CameraManager.m_traseCamera != null)
			{
				tp.x -= CameraManager.m_traseCamera.transform.position.x;
				tp.y -= CameraManager.m_traseCamera.transform.position.y;
			}

			// A touch starting in the rect moves to state 1. Holding keeps it there, releasing
			// inside the rect counts as a press, and anything else cancels back to 0.
			switch(m_state)
			{
			case 0:
				// 矩形タッチ判定
				if(checkRectTrigger(tp.x, tp.y, m_width, m_height))
				{	// 決定ボタン押された
					m_state ++;
				}
				break;

			case 1:
				// 矩形ホールド中判定
				if(checkRectHold(tp.x, tp.y, m_width, m_height))
				{
				}
				else
				if(checkTriggerRelease(tp.x, tp.y, m_width, m_height))
				{
					m_pressFlag = true;
					m_state = 0;
				}
				else
				{
					m_state = 0;
				}
				break;
			}

			// 押したときに縮小
			if(m_touchScaleMode == 1)
			{
				switch(m_state)
				{
				case 1:
					m_buttonObj.setScaleX(0.9f);
					m_buttonObj.setScaleY(0.9f);
					break;

				default:
					m_buttonObj.setScaleX(1.0f);
					m_buttonObj.setScaleY(1.0f);
					break;
				}
			}
		}

		calcMatrix();
		if(!m_drawFlag)
		{
			return;
		}
		if(m_baseObj != null)
		{
			m_baseObj.exec();
		}
		if(m_buttonObj != null)
		{
			m_buttonObj.exec();
		}
		if(m_iconObj != null)
		{
			m_iconObj.exec();
		}
		if(m_receivedObj != null)
		{
			m_receivedObj.exec();
		}
		if(m_itemNameFontObj != null)
		{
			m_itemNameFontObj.exec();
		}
		if(m_infoFontObj != null)
		{
			m_infoFontObj.exec();
		}
		if(m_dateFontObj != null)
		{
			m_dateFontObj.exec();
		}
		if(m_date2FontObj != null)
		{
			m_date2FontObj.exec();
		}
	}

	// 描画
	override public void draw()
	{
		// Unlike the layer methods, draw ignores m_drawFlag and draws every child at once.
		if(m_baseObj != null)
		{
			m_baseObj.draw();
		}
		if(m_buttonObj != null)
		{
			m_buttonObj.draw();
		}
		if(m_iconObj != null)
		{
			m_iconObj.draw();
		}
		if(m_receivedObj != null)
		{
			m_receivedObj.draw();
		}
		if(m_itemNameFontObj != null)
		{
			m_itemNameFontObj.draw();
		}
		if(m_infoFontObj != null)
		{
			m_infoFontObj.draw();
		}
		if(m_dateFontObj != null)
		{
			m_dateFontObj.draw();
		}
		if(m_date2FontObj != null)
		{
			m_date2FontObj.draw();
		}
	}

	// 解放
	override public void exit()
	{
		base.exit();
	}

//////////////////////////////////////////////////////////////////////////

	// 背景だけ描画
	public void drawBase()
	{
		// Base and action button are one layer, so the parent's alarm can sit between them and the
		// icons.
		if(!m_drawFlag)
		{
			return;
		}
		if(m_baseObj != null)
		{
			m_baseObj.draw();
		}
		if(m_buttonObj != null)
		{
			m_buttonObj.draw();
		}
	}

	// アイコン描画
	public void drawIcon()
	{
		if(!m_drawFlag)
		{
			return;
		}
		if(m_iconObj != null)
		{
			// Calls the icon's drawIcon rather than draw, matching the icon-only layer.
			m_iconObj.drawIcon();
		}
	}

	// 受取済み
	public void drawReceived()
	{
		if(!m_drawFlag)
		{
			return;
		}

		if(m_receivedObj != null)
		{
			m_receivedObj.draw();
		}
	}

	// フォント描画
	public void drawFont()
	{
		if(!m_drawFlag)
		{
			return;
		}

		if(m_itemNameFontObj != null)
		{
			m_itemNameFontObj.draw();
		}
		if(m_infoFontObj != null)
		{
			m_infoFontObj.draw();
		}
		if(m_dateFontObj != null)
		{
			m_dateFontObj.draw();
		}
		if(m_date2FontObj != null)
		{
			m_date2FontObj.draw();
		}
	}

	// セットアップ
	public void setup(ReceiveItem data, int type = 0)
	{
		// データ保存
		m_data = data;

		// サイズ設定
		setSize(160, 64);
		
		// The row's own touch size is 160x64; the base is frame 0 of the shared receive-box
		// animation.
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load("Graphics/UI/anim/receivesBOX.bytes");
		m_baseObj.changeSeq(0);
		m_baseObj.setParentObj(this);

		// Type 0 (pending) rows get the action button at x 344; other types get the received mark
		// instead.
		if(type == 0)
		{
			m_buttonObj = new SS5AnimeObj();
			m_buttonObj.load("Graphics/UI/anim/receivesBOX.bytes");
			m_buttonObj.changeSeq(11);
			m_buttonObj.setTransXYZ(344, 0, 0);
			m_buttonObj.setParentObj(this);
		}

		m_iconObj = new IconSingleObj();
		m_iconObj.setupReceiveBox(m_data);
		m_iconObj.setTransXYZ(-376, 0, 0);
		m_iconObj.setParentObj(this);

		if(type != 0)
		{
			m_receivedObj = new SS5AnimeObj();
			m_receivedObj.load("Graphics/UI/anim/receivesBOX.bytes");
			m_receivedObj.changeSeq(4);
			m_receivedObj.setTransXYZ(0, 0, 0);
			// The received mark is parented to the icon, so it sits at the icon's position.
			m_receivedObj.setParentObj(m_iconObj);
		}

		m_itemNameFontObj = new FontObj();
		m_itemNameFontObj.setSize(24);
		m_itemNameFontObj.setTransXYZ(-308, 36, 0);
		m_itemNameFontObj.setColor(1, 1, 1, 1);
		m_itemNameFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_itemNameFontObj.setParentObj(this);
		m_itemNameFontObj.text(m_data.m_name);
		m_itemNameFontObj.setStrWidthLimit(512);

		m_infoFontObj = new FontObj();
		m_infoFontObj.setSize(20);
		m_infoFontObj.setTransXYZ(-308, -40, 0);
		m_infoFontObj.setColor(1, 1, 1, 1);
		m_infoFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_infoFontObj.setParentObj(this);
		m_infoFontObj.text(m_data.m_info);
		m_infoFontObj.setStrWidthLimit(512);

		// 受取日限
		m_dateFontObj = new FontObj();
		m_dateFontObj.setSize(20);
		m_dateFontObj.setTransXYZ(-184, -2, 0);
		m_dateFontObj.setColor(1, 1, 1, 1);
		m_dateFontObj.setPlacement(FontObj.PLACE.LEFT);
		m_dateFontObj.setParentObj(this);
		// The receive limit is shown as converted by UserInfo.convertUtcUnixToJstStr.
		m_dateFontObj.text(UserInfo.convertUtcUnixToJstStr(m_data.m_dateLimit));

		// 履歴モード時
		if(m_data.m_dateRe != 0)
		{
			// The receive-time text is created only when m_dateRe is nonzero; otherwise the field
			// stays null and is skipped everywhere.
			m_date2FontObj = new FontObj();
			m_date2FontObj.setSize(16);
			m_date2FontObj.setTransXYZ(360, -46, 0);
			m_date2FontObj.setColor(1, 1, 1, 1);
			m_date2FontObj.setPlacement(FontObj.PLACE.RIGHT);
			m_date2FontObj.setParentObj(this);
			m_date2FontObj.text("受取り : " + UserInfo.getLastLoginStringUtc(m_data.m_dateRe));
		}
	}

	// 受け取りデータ取得
	public ReceiveItem getReceiveItem()
	{
		return m_data;
	}

	// アイコンタッチ確認
	public bool checkTouchIcon()
	{
		// Hidden rows never report an icon touch, so off-screen icons cannot be chosen.
		if(!m_drawFlag)
		{
			return false;
		}
		return m_iconObj.checkLongTouch();
	}

	// インデックス値
	public int getIndex()
	{
		// getIndex, getKind and getDate feed the parent list's comparators.
		return m_data.m_index;
	}

	// 種類値
	public int getKind()
	{
		return m_data.m_kind;
	}

	// 日付値
	public long getDate()
	{
		return m_data.m_date;
	}
}
