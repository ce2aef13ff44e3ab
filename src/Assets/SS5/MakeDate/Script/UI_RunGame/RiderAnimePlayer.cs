/*
 * Draws an SS5 animation like the base player, with an optional vertical flip. drawR walks the
 * already-computed priority list and skips parts with no cell, null parts and hidden parts. For
 * each remaining part it builds a quad and its UVs, taken from the part's own texture or from its
 * region of an atlas. It tints the quad and appends four vertices plus indices to the shared
 * orthographic draw manager. Because drawR is declared with new rather than override, only calls
 * made through a RiderAnimePlayer reference reach it.
 */
using UnityEngine;

/************************************************************
// Function.
************************************************************/
public class RiderAnimePlayer : SS5AnimePlayer
{
	//	Ｙ反転フラグ
	protected bool						m_reversV;
	

	//	コンストラクタ
	public RiderAnimePlayer() : base()
	{
	}

	//	描画用
	public new void drawR( Matrix4x4 mtx, Color color )
	{
		// Nothing is drawn until the textures are loaded.
		if( isLoadedTexture() == false )
		{
			return;
		}

		
		SeqInfoSS5 seq = m_animation.getSeq( m_seqIdx, m_seq2Idx );

		CellInfoSS5 cell;
		TRSInfoSS5 trs;
		VertInfoSS5 vert;
		UVTInfoSS5 uvT;

		Matrix4x4 finalMtx = mtx;
		//	テクスチャから参照しているマテリアルを引っ張ってきて、そのマテリアルを使う用にする
		Texture tex;
		string texPath;
		StMaterialInfo matInfo;
		// One material is looked up per call, from the first texture entry or from the atlas
		// texture, and every quad added below uses it.
		if( m_atlasTex == null )
		{
			//	１枚絵
			matInfo = ResourceBinder.getMaterialInfo( m_texInfo[ 0 ].m_texPath );
		}
		else
		{
			matInfo = ResourceBinder.getMaterialInfo( m_atlasTex.getTexturePath() );
		}

		//	親の再順序変更
		calcParentSortKeep();

		//	Ｙだけ反転
		if( m_reversV == true )
		{
			// Post-multiplying a (1, -1, 1) scale applies the flip after each part's own transform
			// but before the caller's matrix, so the whole figure mirrors about its local origin.
			Matrix4x4 revT = StMath.createMat44S( new Vector3( 1.0f, -1.0f, 1.0f ) );
			finalMtx *= revT;
		}
		
		
		//	各パーツへの座標計算を行う
		Matrix4x4 partsMat;
		float alpha = 0.0f;
		{
			float lx, rx, ty, by;
			float u0 = 0.0f;
			float u1 = 0.0f;
			float v0 = 0.0f;
			float v1 = 0.0f;


			int max = m_prioList.Count;
			for( int idx = 0; idx < max; idx++ )
			{
				if( m_prioList[ idx ].cellIdx == -1 )
				{
					continue;
				}
				
				// Bit 0x04 of the part flag marks a null part, which has no image.
				if( ( m_prioList[ idx ].flag & 0x04 ) != 0 )	//	NULLパーツの場合
				{
					continue;
				}
				
				if( m_prioList[ idx ].hide == 1 )	//	非表示の場合
				{
					continue;
				}

				//	すでに座標が設定されている情報を取得
				cell = m_prioList[ idx ].cell;
				partsMat = m_prioList[ idx ].mtx;
				alpha = m_prioList[ idx ].alpha;
				trs = m_prioList[ idx ].trs;
				vert = m_prioList[ idx ].vert;
				uvT = m_prioList[ idx ].uvT;
				
				//	テクスチャの割り当て
				if( m_atlasTex == null )
				{
					//	非アトラス化
					tex = m_texInfo[ cell.texID ].m_tex;
					texPath = m_texInfo[ cell.texID ].m_texPath;

					//	テクスチャがない場合
					if( tex == null )
					{
						continue;
					}

					//	UVの切り取り位置
					u0 = (float)cell.x / (float)tex.width;
					u1 = (float)( cell.x + cell.width ) / (float)tex.width;
					v0 = (float)1.0f - (float)cell.y / (float)tex.height;
					v1 = (float)1.0f - (float)( cell.y + cell.height ) / (float)tex.height;

					//	UV変更による切り取り位置の変更反映
					u0 += uvT.uvTX;
					u1 += uvT.uvTX;
					v0 -= uvT.uvTY;
					v1 -= uvT.uvTY;
				}
				else
				{
					//	アトラス化
					texPath = m_texInfo[ cell.texID ].m_texPath;
					AtlasInfo ai = m_atlasTex.getInfo( texPath );
					if( ai == null )
					{
						continue;
					}

					//	UVの切り取り位置
					u0 = (float)( cell.x + ai.m_x ) / (float)m_atlasTex.getWidth();
					u1 = (float)( cell.x + ai.m_x + cell.width ) / (float)m_atlasTex.getWidth();
					v0 = (float)1.0f - (float)( cell.y + ai.m_y ) / (float)m_atlasTex.getHeight();
					v1 = (float)1.0f - (float)( cell.y + ai.m_y + cell.height ) / (float)m_atlasTex.getHeight();

					// The UV animation offset is scaled by the source image's share of the atlas,
					// so a shift of 1.0 still moves one source-image width rather than one atlas
					// width.
					float bsizeX = (float)ai.m_width / (float)m_atlasTex.getWidth();
					float bsizeY = (float)ai.m_height / (float)m_atlasTex.getHeight();

					//	UV変更による切り取り位置の変更反映
					u0 += uvT.uvTX * bsizeX;
					u1 += uvT.uvTX * bsizeX;
					v0 -= uvT.uvTY * bsizeY;
					v1 -= uvT.uvTY * bsizeY;

					tex = m_atlasTex.getTexture();
					texPath = m_atlasTex.getTexturePath();
				}

				//	追加描画モードの場合は頂点座標の移動変換とスケール変換を行わない
				if( finalMtx.isIdentity == false )
				{
					// An identity matrix is skipped, and the part matrix is then used alone.
					partsMat = finalMtx * partsMat;
				}

				//	原点を左上にする
				lx = -( cell.width / 2.0f ) - ( cell.pivotX ) - ( trs.pivotX );
				// Corners are measured from the cell centre and shifted by both the cell pivot and
				// the animated pivot. Example: width 64 with both pivots zero gives lx -32 and rx
				// 32, with y increasing upward.
				rx =	cell.width / 2.0f  - ( cell.pivotX ) - ( trs.pivotX );
				ty =	cell.height / 2.0f - ( cell.pivotY ) - ( trs.pivotY );
				by = -( cell.height / 2.0f ) - ( cell.pivotY ) - ( trs.pivotY );


				//	４隅の座標
				Vector3[] vPos ={	new Vector3( lx + vert.lt_x, ty + vert.lt_y, 0.0f ),
									new Vector3( rx + vert.rt_x, ty + vert.rt_y, 0.0f ),
									new Vector3( lx + vert.lb_x, by + vert.lb_y, 0.0f ),
									new Vector3( rx + vert.rb_x, by + vert.rb_y, 0.0f ) };

				//	反転情報を反映
				if( m_prioList[ idx ].flipH != 0 )
				{
					// Flips swap the UV ends, so the quad's geometry is unchanged and only the
					// image mirrors.
					float tu = u0;
					u0 = u1;
					u1 = tu;
				}
				if( m_prioList[ idx ].flipV != 0 )
				{
					float tv = v0;
					v0 = v1;
					v1 = tv;
				}


				//	座標変更
				vPos[ 0 ] = partsMat.MultiplyPoint( vPos[ 0 ] );
				vPos[ 1 ] = partsMat.MultiplyPoint( vPos[ 1 ] );
				vPos[ 2 ] = partsMat.MultiplyPoint( vPos[ 2 ] );
				vPos[ 3 ] = partsMat.MultiplyPoint( vPos[ 3 ] );
				
				//	(テスト)画像引き伸ばし版
				if( m_uvSqueezeFlag == true )
				{
					// Insets each UV edge by m_uvSqueezeParam texels of the bound texture, which
					// is the atlas in the atlas case, so the image stretches slightly over the
					// quad.
					u0 += ( m_uvSqueezeParam / tex.width );
					v0 -= ( m_uvSqueezeParam / tex.height );
					u1 -= ( m_uvSqueezeParam / tex.width );
					v1 += ( m_uvSqueezeParam / tex.height );
				}

				//	UV座標
				Vector2[] vUV ={ new Vector2( u0, v0 ),
								 new Vector2( u1, v0 ),
								 new Vector2( u0, v1 ),
								 new Vector2( u1, v1 ) };


				//	色計算
				//	パーツの色計算
				Color cc = new Color( color.r, color.g, color.b, color.a );
				// The part colour is packed as ARGB, one byte each, from bit 24 down to bit 0.
				// Each channel multiplies the caller's colour, and the part's alpha then scales
				// alpha once more.
				cc.a = cc.a * convertColorU8toF32( (byte)( ( m_prioList[ idx ].color >> 24 ) & 0xff ) );
				cc.r = cc.r * convertColorU8toF32( (byte)( ( m_prioList[ idx ].color >> 16 ) & 0xff ) );
				cc.g = cc.g * convertColorU8toF32( (byte)( ( m_prioList[ idx ].color >>  8 ) & 0xff ) );
				cc.b = cc.b * convertColorU8toF32( (byte)( ( m_prioList[ idx ].color >>  0 ) & 0xff ) );
				//	インスタンスパーツに設定された色計算
				cc.a = cc.a * alpha;


				//	頂点追加
				StRenderer.m_drawManagerOrtho.addVertex( vPos[ 0 ], vUV[ 0 ], cc );
				// Vertex order is left-top, right-top, left-bottom, right-bottom, matching vUV.
				// The four indices from m_indexTemp rely on this order.
				StRenderer.m_drawManagerOrtho.addVertex( vPos[ 1 ], vUV[ 1 ], cc );
				StRenderer.m_drawManagerOrtho.addVertex( vPos[ 2 ], vUV[ 2 ], cc );
				StRenderer.m_drawManagerOrtho.addVertex( vPos[ 3 ], vUV[ 3 ], cc );


				//	(条件判断を含めると重いため)単三角で登録
				StRenderer.m_drawManagerOrtho.addIndexAndMaterial2( matInfo, 4, m_indexTemp );
			}
		}
	}
	
	//	Ｙを反転させるかのフラグをセット
	public void setReversV( bool flag )
	{
		// The flag takes effect on the next drawR call.
		m_reversV = flag;
	}
}
