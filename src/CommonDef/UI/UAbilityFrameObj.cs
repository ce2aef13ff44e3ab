/*
 * Draws the 3x3 user-ability board and turns touch 0 into a cell result string. exec rebuilds
 * m_returnStr every frame from UserAbilityManager's mode and the touch state, and checkTouchframe
 * reports only that frame's value. checkFrame maps a screen point to a cell number through the
 * object's own matrix. In OPEN mode, draw adds a light over each unopened cell whose state is not
 * OFF.
 */
using UnityEngine;

//----------------------------------------------------------
//	ユーザーアビリティのボード (3x3 のマス、中心が位置)
//	マスの番号はビットの番号 (0:右下 … 8:左上、UserAbilityManager.m_uafr の 1 が開放済み)
//	タッチしたマスは "番号,TRIG" "番号,HOLD"、セット・移動中は指を離したブロックの左上のマスを "番号,RELE" で返す
//----------------------------------------------------------
public class UAbilityFrameObj : BaseObj
{
	protected SS5AnimeObj m_baseObj;
	protected SS5AnimeObj[] m_cellObj = new SS5AnimeObj[9];		// マス (開放・未開放)
	protected SS5AnimeObj[] m_lightObj = new SS5AnimeObj[9];	// 開放を選ぶ光
	protected TouchLightObj.STATE[] m_state = new TouchLightObj.STATE[9];

	protected string m_returnStr;
	protected int m_holdTime;

	public override void init()
	{
	}

	public override void exec()
	{
		// Cleared every frame, so a result is visible only in the frame that produced it.
		m_returnStr = null;
		UserAbilityManager.MODE mode = UserAbilityManager.m_mode;
		if (mode == UserAbilityManager.MODE.SET || mode == UserAbilityManager.MODE.MOVE)
		{
			// In SET and MOVE, every frame without a held touch yields a result (null off the
			// board), so it repeats until the mode changes. Subtracting m_SetPieceBasePos moves
			// the release point from the block's centre to its top-left cell.
			if (!StTouch.getHold(0)) { m_returnStr = checkFrame(StTouch.getReleasePos(0) - UserAbilityManager.m_SetPieceBasePos, ",RELE"); }
		}
		else if (StTouch.getTrigger(0))
		{
			m_holdTime = 0;
			m_returnStr = checkFrame(StTouch.getTriggerPos(0), ",TRIG");
		}
		else if (StTouch.getHold(0) && !StTouch.checkMinDrag(0, 16.0f) && ++m_holdTime == 10)
		{
			// The hold counter advances only while the touch stays within 16 of its start and
			// fires once on frame 10; a new trigger resets it.
			m_returnStr = checkFrame(StTouch.getHoldPos(0), ",HOLD");
		}

		calcMatrix();
		m_baseObj.exec();
		for (int i = 0; i < 9; i++)
		{
			m_cellObj[i].exec();
			m_lightObj[i].exec();
		}
	}

	public override void draw()
	{
		m_baseObj.draw();
		for (int i = 0; i < 9; i++)
		{
			m_cellObj[i].draw();
			// 開放を選ぶ時だけ未開放のマスに
			if (UserAbilityManager.m_mode == UserAbilityManager.MODE.OPEN && (UserAbilityManager.m_uafr & (1 << i)) == 0 && m_state[i] != TouchLightObj.STATE.OFF)
			{
				m_lightObj[i].draw();
			}
		}
	}

	public void setup()
	{
		m_baseObj = new SS5AnimeObj();
		m_baseObj.load(PATH_ANIM.MENU_USERABILITY);
		m_baseObj.changeSeq(0);
		m_baseObj.setParentObj(this);

		for (int i = 0; i < 9; i++)
		{
			int c = 8 - i;
			m_cellObj[i] = new SS5AnimeObj();
			m_cellObj[i].load(PATH_ANIM.MENU_USERABILITY);
			m_cellObj[i].changeSeq2(3, (UserAbilityManager.m_uafr >> i) & 1);
			// With c = 8 - i, cell 0 sits at x +CELL, y -CELL (column 2, row 2) and cell 8 at x
			// -CELL, y +CELL (column 0, row 0), matching the bit order of m_uafr.
			m_cellObj[i].setTransXYZ((c % 3 - 1) * UAbilityPieceObj.CELL, -(c / 3 - 1) * UAbilityPieceObj.CELL, 0);
			m_cellObj[i].setParentObj(this);

			m_lightObj[i] = new SS5AnimeObj();
			m_lightObj[i].load(PATH_ANIM.MENU_USERABILITY);
			m_lightObj[i].setParentObj(m_cellObj[i]);
			changeTouthState(i, TouchLightObj.STATE.ANIME);
		}
	}

	// 位置のマス ("番号" + type、ボードの外は null)
	protected string checkFrame(Vector2 pos, string type)
	{
		float x = pos.x - m_mat.m03 + UAbilityPieceObj.CELL * 1.5f;
		float y = m_mat.m13 + UAbilityPieceObj.CELL * 1.5f - pos.y;
		if (x < 0 || y < 0 || x >= UAbilityPieceObj.CELL * 3 || y >= UAbilityPieceObj.CELL * 3)
		{
			return null;
		}
		// The offsets make the board's top-left corner 0,0 with y growing downward. A touch at the
		// board's centre gives x = y = 1.5 CELL, which is column 1, row 1, and cell 8 - 3 - 1 = 4.
		return (8 - (int)(y / UAbilityPieceObj.CELL) * 3 - (int)(x / UAbilityPieceObj.CELL)) + type;
	}

	public string checkTouchframe()
	{
		return m_returnStr;
	}

	public bool checkBoard(Vector2 tpos)
	{
		return checkFrame(tpos, "") != null;
	}

	public void changeTouthState(int num, TouchLightObj.STATE state)
	{
		m_state[num] = state;
		// ON uses sequence 11 and every other state uses 10.
		m_lightObj[num].changeSeq(state == TouchLightObj.STATE.ON ? 11 : 10);
	}

	public TouchLightObj.STATE getTouthState(int num)
	{
		return m_state[num];
	}
}
