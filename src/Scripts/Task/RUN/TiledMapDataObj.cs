/*
 * Draws a tile map into the orthographic draw list. Each tile number is looked up in a tile-sheet
 * texture, and every non-empty cell becomes one textured quad. Only cells inside the trace
 * camera's view, plus a margin, are visited, so the trace camera must exist. The MAP type draws
 * the back layer and then the front; the GUARD type draws only the guard layer, and only while the
 * target object has the HOLE_GUARD state. Subclasses replace drawMap to draw several areas through
 * the same drawArea.
 */
using UnityEngine;

//----------------------------------------------------------
//	タイルマップの描画 (マップチップのテクスチャから画面内のタイルだけ描く)
//----------------------------------------------------------
public class TiledMapDataObj : TexObj
{
	public enum TYPE
	{
		MAP = 0,	// 背面と前面
		GUARD,		// 穴ガード (穴ガード状態のときだけ描く)
	}

	protected TYPE			m_type = TYPE.MAP;
	protected TiledMapData	m_tiledData;

	public void setTiledData(TiledMapData data) { m_tiledData = data; }
	public void setType(TYPE type) { m_type = type; }

	public override void draw()
	{
		// Nothing is drawn until the texture has loaded.
		if (!isLoadedTexture() || (m_type == TYPE.GUARD && !MapData.m_targetObj.checkCharaSpState(CHARA_SP_STATE.HOLE_GUARD)))
		{
			return;
		}
		drawMap();
	}

	protected virtual void drawMap()
	{
		// A single-area map has no offset.
		drawArea(m_tiledData.m_dataBack, m_tiledData.m_dataFront, m_tiledData.m_dataGuard, 0, 0, m_tiledData.m_tileWidth, m_tiledData.m_tileHeight);
	}

	// 一区画分 (ofsW, ofsH はタイル単位のずれ、tw, th はタイルの大きさ)
	protected void drawArea(ushort[,] back, ushort[,] front, ushort[,] guard, int ofsW, int ofsH, float tw, float th)
	{
		if (m_type == TYPE.GUARD)
		{
			drawTiles(guard, ofsW, ofsH, tw, th);
			return;
		}
		drawTiles(back, ofsW, ofsH, tw, th);
		drawTiles(front, ofsW, ofsH, tw, th);
	}

	// タイル番号は 1 から (0 は空)、ワールド座標で描く
	protected void drawTiles(ushort[,] data, int ofsW, int ofsH, float tw, float th)
	{
		float texW = m_texInfo.m_tex.width;
		float texH = m_texInfo.m_tex.height;
		// Tiles per sheet row; Max keeps it at least 1 when a tile is wider than the texture. A
		// 512-wide sheet with 32-wide tiles gives 16.
		int cols = Mathf.Max(1, (int)(texW / tw));
		Vector3 cam = CameraManager.m_traseCamera.transform.position;
		// Converts the visible x range to columns, with one extra column on the left and two on
		// the right because the end is exclusive. ofsW shifts the result into area-local columns,
		// and it is clamped to the array. With cam.x + LEFT = 320 and tw = 32 the start is 10 - 1
		// = 9.
		int w0 = Mathf.Max(0, (int)((cam.x + DisplayPos.LEFT) / tw) - 1 - ofsW);
		int w1 = Mathf.Min(data.GetLength(1), (int)((cam.x + DisplayPos.RIGHT) / tw) + 2 - ofsW);
		// Row index grows as world y falls, hence the negation. ofsH is added here and subtracted
		// again when the position is computed.
		int h0 = Mathf.Max(0, (int)(-(cam.y + DisplayPos.TOP) / th) - 1 + ofsH);
		int h1 = Mathf.Min(data.GetLength(0), (int)(-(cam.y + DisplayPos.BOTTOM) / th) + 2 + ofsH);
		StMaterialInfo mat = ResourceBinder.getMaterialInfo(m_texInfo.m_texPath);
		for (int h = h0; h < h1; h++)
		{
			for (int w = w0; w < w1; w++)
			{
				// Stored values start at 1, so 0 becomes -1 and is skipped. A stored 18 is sheet
				// tile 17, which with 16 columns is column 1 of row 1.
				int id = data[h, w] - 1;
				if (id < 0)
				{
					continue;
				}
				float x = (w + ofsW) * tw;
				float y = -(h - ofsH) * th;
				// u comes from the sheet column. v counts rows from the texture top because UV
				// origin is bottom-left. For tile 17, tw 32, texW 512: u0 = 32/512 = 0.0625, u1 =
				// 0.125.
				float u0 = (id % cols) * tw / texW;
				float v1 = 1f - (id / cols) * th / texH;
				float u1 = u0 + tw / texW;
				float v0 = v1 - th / texH;
				// Vertices follow the m_indexTemp order, and the index call takes the last four.
				StRenderer.m_drawManagerOrtho.addVertex(new Vector3(x, y, 0f), new Vector2(u0, v1), m_calcColor);
				StRenderer.m_drawManagerOrtho.addVertex(new Vector3(x + tw, y, 0f), new Vector2(u1, v1), m_calcColor);
				StRenderer.m_drawManagerOrtho.addVertex(new Vector3(x, y - th, 0f), new Vector2(u0, v0), m_calcColor);
				StRenderer.m_drawManagerOrtho.addVertex(new Vector3(x + tw, y - th, 0f), new Vector2(u1, v0), m_calcColor);
				StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(mat, 4, m_indexTemp);
			}
		}
	}
}
