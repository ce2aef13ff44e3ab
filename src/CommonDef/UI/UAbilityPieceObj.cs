/*
 * Builds a draggable user-ability block from the ability's 3x3 shape, with one animated cell per
 * filled slot, centred on the object's position. exec darkens every cell to half brightness while
 * m_ShadowFlag is set.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//	ユーザーアビリティのブロック (3x3 の形のマスを並べる、中心が位置)
//----------------------------------------------------------
public class UAbilityPieceObj : BaseObj
{
	public const float CELL = 112.0f;	// マスの大きさ

	public bool m_ShadowFlag = false;	// 暗くする

	protected int m_id;
	protected Vector2 m_basePos;		// 左上のマスの中心からブロックの中心まで
	protected List<SS5AnimeObj> m_cellList = new List<SS5AnimeObj>();

	public override void init()
	{
	}

	public override void exec()
	{
		float c = m_ShadowFlag ? 0.5f : 1.0f;
		setColor(c, c, c, 1.0f);
		calcMatrix();
		for (int i = 0; i < m_cellList.Count; i++) { m_cellList[i].exec(); }
	}

	public override void draw()
	{
		for (int i = 0; i < m_cellList.Count; i++) { m_cellList[i].draw(); }
	}

	public void setup(int id)
	{
		m_id = id;
		UserAbilityData data = UserAbilityManager.getUserAbility(id);

		// 右端・下端のマス
		int w = 0, h = 0;
		for (int i = 0; i < 9; i++)
		{
			if (data.m_shape[i] == 1) { w = Mathf.Max(w, i % 3); h = Mathf.Max(h, i / 3); }
		}
		// The offset is half the occupied width and height, measured from column 0 and row 0.
		// Cells 0, 3 and 4 give w = h = 1 and an offset of (56, -56), which places cell 0 at (-56,
		// 56) and cell 4 at (56, -56).
		m_basePos = new Vector2(w * CELL / 2, -h * CELL / 2);

		for (int i = 0; i < 9; i++)
		{
			if (data.m_shape[i] != 1) { continue; }
			SS5AnimeObj cell = new SS5AnimeObj();
			cell.load(PATH_ANIM.MENU_USERABILITY);
			// The cell's variant is chosen by the ability's m_target, counted from 1.
			cell.changeSeq2(2, data.m_target - 1);
			cell.setTransXYZ((i % 3) * CELL - m_basePos.x, -(i / 3) * CELL - m_basePos.y, 0);
			cell.setParentObj(this);
			m_cellList.Add(cell);
		}
	}

	public int getPieceID()
	{
		return m_id;
	}

	public Vector2 getBasePos()
	{
		return m_basePos;
	}
}
