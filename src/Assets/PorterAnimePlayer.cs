/*
 * Draws a porter animation part by part and places a rider animation at one of its "rider_1" or
 * "rider_2" parts, or only works out where the rider would go. parentPiroListMake walks the part
 * tree of the current frame and fills m_prioList with each part's combined matrix, alpha, flips
 * and cell. draw and calcRiderCenter then walk that list: draw emits one textured quad per visible
 * part, and both record the rider's position in m_riderCenter and m_riderCenterLocal. m_ridePoint
 * is stored from the caller before calcParentSort runs, so the list build can see which ride point
 * is in use.
 */
using UnityEngine;
using System.Collections.Generic;

// ***************************
// PorterAnime関連
// ***************************
public class PorterAnimePlayer : SS5AnimePlayer
{
	/// <summary>
	/// Copied from the ridepoint argument of draw or calcRiderCenter; parentPiroListMake reads it
	/// only to decide whether to track the two rider parts.
	/// </summary>
	protected int	m_ridePoint;		//!< rider乗るポイント
	/// <summary>
	/// The last part named "rider_1" met while building the list with ride point 1; it is cleared
	/// when a root-level build starts.
	/// </summary>
	protected SS5PrioSet	m_keepRidePoint1PS = null;	//!< ridePoint1の退避場所
	protected SS5PrioSet	m_keepRidePoint2PS = null;	//!< ridePoint2の退避場所


	/// <summary>
	/// Rider position after the caller's matrix is applied; it is updated only when a rider object
	/// is passed in.
	/// </summary>
	protected Vector2		m_riderCenter = new Vector2();		//!< ライダー描画位置
	/// <summary>
	/// The rider part's own translation (m03, m13) before the caller's matrix; it is updated
	/// whenever a rider part is reached, even with a null rider.
	/// </summary>
	protected Vector2		m_riderCenterLocal = new Vector2();	//!< ライダー描画位置

	public PorterAnimePlayer()
	{
	}


	/********************************************************************/
	/*!
	 *  @brief	親子関係ありのパーツを描画する
	 *  @patam	mtx	各パーツ共通
	 *  @patam	color	各パーツ共通
	 *  @return	なし
	 */
	/********************************************************************/
	public void draw(Matrix4x4 mtx, Color color, RiderAnimePlayer rider, int slope, int ridepoint, int gravity = 0)
	{
		// テクスチャがセットされているかどうかのチェック
		if (isLoadedTexture() == false) {
			return;
		}

		// seqInfo is not read in this method.
		SeqInfoSS5 seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);

		CellInfoSS5		cell;
		TRSInfoSS5 		trs;
		VertInfoSS5		vert;
		UVTInfoSS5		uvT;

		Matrix4x4	mtxFrm = mtx;
		Matrix4x4	mtxLocal;
		Texture		tex;
		string		texFname;
		AtlasInfo	atlasInfo = null;

		bool		bRideSet = false;

		StMaterialInfo matInfo;

		if (m_atlasTex == null)
		{
			// Without an atlas, every quad is batched with the material of the first texture, even
			// though each part may sample another texture entry.
			matInfo = ResourceBinder.getMaterialInfo(m_texInfo[0].m_texPath);
		}
		else
		{
			matInfo = ResourceBinder.getMaterialInfo(m_atlasTex.getTexturePath());
		}

		m_ridePoint = ridepoint;

		calcParentSort();

		float   now_alpha = 0;
	
		// settingファイルで定義した順番で描画
		int		num = m_prioList.Count;
		// The list is in draw order, so parts before the rider entry end up under the rider and
		// parts after it end up over it.
		for (int i=0; i<num; i++)
		{
			// With ride point 0, each "rider_1" entry places the rider and is never drawn as a
			// quad; a later "rider_1" overwrites the recorded centre.
			if (ridepoint == 0) {
				if (m_prioList[i].name == "rider_1") {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						// slope 1 lets the rider inherit the part's full rotation and scale. Any
						// other value keeps only the translated position, upright, and flips Y
						// when gravity is 1.
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						rider.drawR(mtxLocal, color);

						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}

					continue;
				}
			}
			else {
				// With a non-zero ride point, only the first "rider_1" or "rider_2" entry in list
				// order hosts the rider. Later rider entries fall through and are drawn like
				// ordinary parts.
				if ((bRideSet == false) && (m_prioList[i].name == "rider_1")) {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						rider.drawR(mtxLocal, color);

						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}

					bRideSet = true;
					continue;
				}
				else if ((bRideSet == false) && (m_prioList[i].name == "rider_2")) {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						rider.drawR(mtxLocal, color);

						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}

					bRideSet = true;
					continue;
				}
			}

			// Parts with no cell, with flag bit 4 set, or with hide set to 1 produce no quad.
			if (m_prioList[i].cellIdx == -1) {
				continue;
			}

			if ((m_prioList[i].flag & 4) != 0) {
				continue;
			}

			if (m_prioList[i].hide == 1) {
				continue;
			}

			// プライオリティリストから、描画に必要な情報抽出
			cell = (CellInfoSS5)m_prioList[i].cell;
			mtxLocal = m_prioList[i].mtx;

			now_alpha = m_prioList[i].alpha;

			trs = (TRSInfoSS5)m_prioList[i].trs;
			vert = (VertInfoSS5)m_prioList[i].vert;
			uvT = (UVTInfoSS5)m_prioList[i].uvT;

			float	tu0, tu1, tv0, tv1;

			if (m_atlasTex == null)
			{
				// Cell rectangles are in texels, so UVs are fractions of the texture size.
				// Example: cell.x 32 and width 64 on a 256-wide texture give tu0 0.125 and tu1
				// 0.375.
				tex = m_texInfo[cell.texID].m_tex;
				texFname = m_texInfo[cell.texID].m_texPath;

				// NotFindTextureで本来のテクスチャがセットされていない場合、描画をスキップ
				if (tex == null) {
					continue;
				}

				tu0 = (float)cell.x / (float)tex.width;
				tu1 = (float)(cell.x + cell.width) / (float)tex.width;
			
				// V is mirrored (1 - y/height) because cell y runs downward, while Unity UVs start
				// at the bottom; the uvT scroll is subtracted for the same reason.
				tv0 = 1.0f - ((float)cell.y / (float)tex.height); 
				tv1 = 1.0f - ((float)(cell.y + cell.height) / (float)tex.height); 

				tu0 += uvT.uvTX;
				tu1 += uvT.uvTX;
			
				tv0 -= uvT.uvTY;
				tv1 -= uvT.uvTY;
			}
			else
			{
				// The atlas entry is looked up once per call, from the texID of the first part
				// that reaches this point. Later parts reuse that entry, whatever their texID.
				if (atlasInfo == null)
				{
					texFname = m_texInfo[cell.texID].m_texPath;
					atlasInfo = m_atlasTex.getInfo(texFname);
				}

				if (atlasInfo == null)
				{
					continue;
				}

				// The cell is offset by its sub-image's position within the atlas before dividing
				// by the atlas size.
				tu0 = (float)(cell.x + atlasInfo.m_x) / (float)m_atlasTex.getWidth();
				tu1 = (float)(cell.x + atlasInfo.m_x + cell.width) / (float)m_atlasTex.getWidth();
			
				tv0 = 1.0f - ((float)(cell.y + atlasInfo.m_y) / (float)m_atlasTex.getHeight()); 
				tv1 = 1.0f - ((float)(cell.y + atlasInfo.m_y + cell.height) / (float)m_atlasTex.getHeight()); 

				// 拡縮率考慮
				float	afu = (float)atlasInfo.m_width / (float)m_atlasTex.getWidth();
				float	afv = (float)atlasInfo.m_height / (float)m_atlasTex.getHeight();

				// The UV scroll is relative to the sub-image, so it is scaled by the sub-image's
				// share of the atlas. Example: a 512-wide entry in a 1024-wide atlas gives afu
				// 0.5, so a scroll of 0.2 moves U by 0.1.
				tu0 += uvT.uvTX * afu;
				tu1 += uvT.uvTX * afu;
			
				tv0 -= uvT.uvTY * afv;
				tv1 -= uvT.uvTY * afv;

				tex = m_atlasTex.getTexture();
				texFname = m_atlasTex.getTexturePath();
			}

			// 親行列を乗算
			if (mtx.isIdentity == false) {
				mtxLocal = mtxFrm * mtxLocal;
			}

			// pivotを考慮
			float	x0 = -(cell.width / 2f) - (float)cell.pivotX - trs.pivotX;
			float	x1 = (cell.width / 2f) - (float)cell.pivotX - trs.pivotX;
			float	y0 = (cell.height / 2f) - (float)cell.pivotY - trs.pivotY;
			float	y1 = -(cell.height / 2f) - (float)cell.pivotY - trs.pivotY;
			// Corners are in the order left-top, right-top, left-bottom, right-bottom, the same
			// order as the uvs array below and the four addVertex calls.
			Vector3[] verts = new Vector3[4]{
				new Vector3(x0 + vert.lt_x, y0 + vert.lt_y, 0f),
				new Vector3(x1 + vert.rt_x, y0 + vert.rt_y, 0f),
				new Vector3(x0 + vert.lb_x, y1 + vert.lb_y, 0f),
				new Vector3(x1 + vert.rb_x, y1 + vert.rb_y, 0f),
			};

			// A flip is done by swapping the UV edges, not by mirroring the vertices.
			if (m_prioList[i].flipH != 0) {
				float	temp = tu0;
				tu0 = tu1;
				tu1 = temp;
			}

			if (m_prioList[i].flipV != 0) {
				float	temp = tv0;
				tv0 = tv1;
				tv1 = temp;
			}

			verts[0] = mtxLocal.MultiplyPoint(verts[0]);
			verts[1] = mtxLocal.MultiplyPoint(verts[1]);
			verts[2] = mtxLocal.MultiplyPoint(verts[2]);
			verts[3] = mtxLocal.MultiplyPoint(verts[3]);

			// Squeezing pulls each UV edge inward by m_uvSqueezeParam texels of the sampled
			// texture.
			if (m_uvSqueezeFlag == true)
			{
				tu0 += m_uvSqueezeParam / tex.width;
				tv0 -= m_uvSqueezeParam / tex.height;
				tu1 -= m_uvSqueezeParam / tex.width;
				tv1 += m_uvSqueezeParam / tex.height;
			}

			Vector2[] uvs = new Vector2[4]{
				new Vector2(tu0, tv0),
				new Vector2(tu1, tv0),
				new Vector2(tu0, tv1),
				new Vector2(tu1, tv1),
			};

			Color	mesh_color = new Color(color.r, color.g, color.b, color.a);
			// The part colour is packed with alpha in bits 24 to 31, then red, green and blue.
			// Each byte is passed through convertColorU8toF32 and scales the caller's colour.
			mesh_color.a *= convertColorU8toF32((byte)((m_prioList[i].color >> 24) & 0xff));
			mesh_color.r *= convertColorU8toF32((byte)((m_prioList[i].color >> 16) & 0xff));
			mesh_color.g *= convertColorU8toF32((byte)((m_prioList[i].color >> 8) & 0xff));
			mesh_color.b *= convertColorU8toF32((byte)((m_prioList[i].color >> 0) & 0xff));

			// アルファ値は必ず乗算する
			mesh_color.a *= now_alpha;

			StRenderer.m_drawManagerOrtho.addVertex(verts[0], uvs[0], mesh_color);
			StRenderer.m_drawManagerOrtho.addVertex(verts[1], uvs[1], mesh_color);
			StRenderer.m_drawManagerOrtho.addVertex(verts[2], uvs[2], mesh_color);
			StRenderer.m_drawManagerOrtho.addVertex(verts[3], uvs[3], mesh_color);

			// The four vertices just added are emitted as one quad with m_indexTemp and the
			// material chosen at the top.
			StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(matInfo, 4, m_indexTemp);
		}	
	}	


	/********************************************************************/
	/*!
	 *  @brief	ライダーの座標を決める
	 *  @patam	mtx	各パーツ共通
	 *  @patam	color	各パーツ共通
	 *  @return	なし
	 */
	/********************************************************************/
	public void calcRiderCenter(Matrix4x4 mtx, Color color, RiderAnimePlayer rider, int slope, int ridepoint, int gravity = 0)
	{
		// テクスチャがセットされているかどうかのチェック
		if (isLoadedTexture() == false) {
			return;
		}

		// seqInfo is not read in this method.
		SeqInfoSS5 seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);

		Matrix4x4	mtxFrm = mtx;
		Matrix4x4	mtxLocal;

		bool		bRideSet = false;

		// Set before calcParentSort for the same reason as in draw: the list build reads
		// m_ridePoint.
		m_ridePoint = ridepoint;

		// 親子関係用のプライオリティリスト作成
		calcParentSort();

		// settingファイルで定義した順番で処理
		int		num = m_prioList.Count;
		// Uses the same rider selection and matrix rules as draw but issues no drawing. Without
		// the continue, non-rider entries simply fall through the loop.
		for (int i=0; i<num; i++)
		{
			if (ridepoint == 0) {
				if (m_prioList[i].name == "rider_1") {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						// With a null rider, only m_riderCenterLocal changes, and m_riderCenter
						// keeps its previous value.
						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}
				}
			}
			else {
				if ((bRideSet == false) && (m_prioList[i].name == "rider_1")) {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}

					bRideSet = true;
				}
				else if ((bRideSet == false) && (m_prioList[i].name == "rider_2")) {
					mtxLocal = m_prioList[i].mtx;
					m_riderCenterLocal.x = mtxLocal.m03;
					m_riderCenterLocal.y = mtxLocal.m13;

					if (rider != null) {
						if (slope == 1) {
							mtxLocal = mtxFrm * mtxLocal;
						}
						else {
							mtxLocal = StMath.matrixIdentity();

							Matrix4x4	mtxTemp = mtxFrm * m_prioList[i].mtx;
							mtxLocal.m03 = mtxTemp.m03;
							mtxLocal.m13 = mtxTemp.m13;

							if( gravity == 1 ) {
								mtxLocal.m11 = -1f;
							}
							else {
								mtxLocal.m11 = 1f;
							}
						}

						m_riderCenter.x = mtxLocal.m03;
						m_riderCenter.y = mtxLocal.m13;
					}

					bRideSet = true;
				}
			}
		}	

	}	


	/** 親子関係用のプライオリティリスト作成
	@param idx			AnimeDataの配列
	@param pPS			親の構成要素
	@param start=0		リストの第0階層の始まり
	@return				なし
	*/
	public override void parentPiroListMake(int idx, SS5PrioSet pPS, int start=0)
	{
		// Children are searched only from start onward, and a parent recurses with j+1. A part
		// placed before its parent in partPtr is therefore never reached.
		SeqInfoSS5	seqInfo=m_seqInfo;
		PartInfoSS5	part;
		TRSInfoSS5	trs;
		int			i, j;
		short		cellIdx;
		byte		flag;
		float		alpha;
		int			hide = 0;

		SS5PrioSet	ps;
		SS5PrioSet	pPset;
		pPset=pPS;

		// キープポイント初期化
		if (idx == -1) {
			m_keepRidePoint1PS = null;
			m_keepRidePoint2PS = null;
		}

		for(i=(int)seqInfo.numPart,j=start; j<i; j++){
			part=seqInfo.partPtr[j];

			if(part.parentIndex!=idx){
				continue;
			}

			ps=new SS5PrioSet();
			ps.id = j;
			ps.name = part.name;
			// A missing per-frame track falls back to a default: priority 0, the shared default
			// TRS/vert/UVT, opaque white (uint.MaxValue), no cell (-1), flag 0 and alpha 1.
			if (part.prio == null) {
				ps.prio = 0;
			}
			else {
				ps.prio = part.prio[m_frameIdx];
			}

			if (part.trsIdx == null) {
				trs = COMMON_DEF_TRS;
				ps.trs = trs;
			}
			else {
				trs = m_animation.getTRS(part.trsIdx[m_frameIdx]);
				ps.trs = trs;
			}

			if (part.vertIdx == null) {
				ps.vert = COMMON_DEF_VERT;
			}
			else {
				ps.vert = m_animation.getVert(part.vertIdx[m_frameIdx]);
			}

			if (part.uvTIdx == null) {
				ps.uvT = COMMON_DEF_UVT;
			}
			else {
				ps.uvT = m_animation.getUVT(part.uvTIdx[m_frameIdx]);
			}

			if (part.color == null) {
				ps.color = uint.MaxValue;
			}
			else {
				ps.color = part.color[m_frameIdx];
			}

			if (part.cell == null) {
				cellIdx = -1;
			}
			else {
				cellIdx = part.cell[m_frameIdx];
			}
			ps.cellIdx = cellIdx;

			if (part.flag == null) {
				flag = 0;
			}
			else {
				flag = part.flag[m_frameIdx];
			}
			ps.flag = flag;

			if (part.alpha == null) {
				alpha = 1f;
			}
			else {
				alpha = part.alpha[m_frameIdx];
			}

			// 行列算出
			Vector3		trans = new Vector3(trs.transX, trs.transY, 0f);
			Vector3		scale = new Vector3(trs.scaleX, trs.scaleY, 1f);

			// Root parts use their own TRS. Children are pre-multiplied by the parent's combined
			// matrix, so ps.mtx maps straight from part space to animation space. A zero rotation
			// uses the translate-scale builder instead of Matrix4x4.TRS.
			if (idx == -1)
			{
				if (trs.rotZ == 0f)
				{
					ps.mtx = StMath.createMat44TS(trans, scale);
				}
				else
				{
					ps.mtx = Matrix4x4.TRS(trans, Quaternion.AngleAxis(trs.rotZ, new Vector3(0f, 0f, 1f)), scale);
				}
			}
			else
			{
				if (trs.rotZ == 0f)
				{
					ps.mtx = pPset.mtx * StMath.createMat44TS(trans, scale);
				}
				else
				{
					ps.mtx = pPset.mtx * Matrix4x4.TRS(trans, Quaternion.AngleAxis(trs.rotZ, new Vector3(0f, 0f, 1f)), scale);
				}
			}

			// The parent's inheritFlag is read even for root parts, so pPS must be non-null when
			// idx is -1.
			if ((pPset.inheritFlag & 1) != 0) {
				ps.alpha = alpha * pPset.alpha;
			}
			else {
				ps.alpha = alpha;
			}

			// Inherit bit 2 copies flipH and bit 4 copies flipV from the parent. Flag bits 1 and 2
			// then toggle the result. Example: an inherited flipH 1 with flag bit 1 set gives
			// flipH 0.
			if ((pPset.inheritFlag & 2) != 0) {
				ps.flipH = pPset.flipH;
			}

			if ((pPset.inheritFlag & 4) != 0) {
				ps.flipV = pPset.flipV;
			}

			if ((flag & 1) != 0) {
				if (ps.flipH != 0) {
					ps.flipH = 0;
				}
				else {
					ps.flipH = 1;
				}
			}

			if ((flag & 2) != 0) {
				if (ps.flipV != 0) {
					ps.flipV = 0;
				}
				else {
					ps.flipV = 1;
				}
			}

			ps.hide = hide;

			// Roots take their own inheritFlag. Children with inheritType 0 copy the parent's
			// flags, so the parent's settings carry on down the subtree.
			if (part.parentIndex == -1) {
				ps.inheritFlag = part.inheritFlag;
			}
			else {
				if (part.inheritType == 0) {
					ps.inheritFlag = pPset.inheritFlag;
				}
				else {
					ps.inheritFlag = part.inheritFlag;
				}
			}

			// Parts without a cell are not added to the list, but the recursion below still visits
			// their children using their matrix.
			if (cellIdx != -1)
			{
				ps.cell = m_animation.getCell(cellIdx);

				m_prioList.Add(ps);
			}

			// ride探し
			if (m_ridePoint == 1) {
				if (ps.name == "rider_1") {
					m_keepRidePoint1PS = ps;
				}
				else if (ps.name == "rider_2") {
					m_keepRidePoint2PS = ps;
				}
			}

			// noChildを見る
			if (part.noChild == 0) {
				parentPiroListMake(j, ps, j+1);
			}
		}

		// 最後にキープポイント処理
		if ((idx == -1) && (m_ridePoint == 1) && (m_keepRidePoint1PS != null) && (m_keepRidePoint2PS != null)) {
			m_prioList.Remove(m_keepRidePoint1PS);
		}
	}


	/********************************************************************/
	/*!
	 *  @brief	ライダーの座標を返す
	 *  @return	ライダーの座標
	 */
	/********************************************************************/
	public Vector2 getRiderCenter() {
		// Returns a copy of the value left by the latest draw or calcRiderCenter that had a
		// non-null rider.
		return m_riderCenter;
	}

	/// <summary>
	/// Returns a copy of the last rider part translation, taken before the caller's matrix was
	/// applied.
	/// </summary>
	public Vector2 getRiderCenterLocal() {
		return m_riderCenterLocal;
	}
};
