/*
 * Plays a sprite animation whose data and textures come from ResourceBinder. load or setSsaPath
 * sets the animation data and restarts at sequence 0. tick advances the current frame by elapsed
 * time. draw walks the sprites of the current frame's cell, combines each sprite's transform and
 * colour with its parent chain, and pushes one textured quad per sprite into a StRenderer draw
 * manager. tick, restartSeq, draw and calcGetSprite share the playback state: sequence index,
 * frame index, timers and loop counters. draw and calcGetSprite also save the corners and matrix
 * of one chosen sprite for callers to read back. An animation must be set before tick, draw or
 * calcGetSprite, since each of them dereferences m_animation.
 */
using UnityEngine;

/// <summary>
/// プレイヤー
/// </summary>
public class SsaPlayer
{
	/// <summary>
	/// True while tick advances frames. restartSeq sets it when the sequence's m_totalFrame is
	/// above 2, and tick clears it when a counted loop runs out. checkAnimEnd returns its negation.
	/// </summary>
	private bool m_isActive;
	private int m_seqIdx = 0;
	private float m_uvSqueezeParam = 1.0f;
	/// <summary>
	/// Position inside the current sequence's m_frameIdxList, not an index into the animation's
	/// frame table.
	/// </summary>
	private short m_frameIdx;
	/// <summary>
	/// m_userDataHead..m_userDataTail is the span of user data entries that restartSeq matched to
	/// the current sequence; m_userDataIdx is rewound to the head whenever an endless sequence
	/// wraps.
	/// </summary>
	private short m_userDataIdx;
	private ushort m_userDataHead;
	private ushort m_userDataTail;
	/// <summary>
	/// m_loopCount counts finished passes; m_loopNum is the limit copied from the sequence's
	/// m_loopCount.
	/// </summary>
	private ushort m_loopCount;
	private ushort m_loopNum;
	/// <summary>
	/// m_totalTime is the time elapsed in the whole sequence and wraps at its m_totalFrame; m_time
	/// is the time elapsed inside the current frame.
	/// </summary>
	private float m_totalTime;
	private float m_time;
	/// <summary>
	/// Position within the cell of the sprite whose corners are captured; -1 means none, and
	/// calcGetSprite returns at once for any negative value.
	/// </summary>
	private int m_getSpriteNumber = -1;
	/// <summary>
	/// The four captured corners, in the same left-top, right-top, left-bottom, right-bottom order
	/// as the quad vertices.
	/// </summary>
	private Vector3 m_getSpriteLT = new Vector3();
	private Vector3 m_getSpriteRT = new Vector3();
	private Vector3 m_getSpriteLB = new Vector3();
	private Vector3 m_getSpriteRB = new Vector3();
	private Matrix4x4 m_getSpriteMat = new Matrix4x4();
	private bool m_uvSqueezeFlag;
	private bool m_perspective;
	/// <summary>
	/// When it is 1, draw neither renders nor captures the chosen sprite, so the corners must come
	/// from calcGetSprite.
	/// </summary>
	private int m_getSpriteFlag;
	
	private SpriteStudioAnime m_animation;
	/// <summary>
	/// Indexed by a rect's m_srcId. It starts with 16 slots, and load replaces it with one slot per
	/// source file.
	/// </summary>
	private StTextureInfo[]   m_texInfo = new StTextureInfo[16];	// テクスチャ情報
	private string m_ssaPath;
	
	public SsaPlayer()
	{
		init();
	}

	/// <summary>
	/// Two triangles, (0,1,2) and (1,3,2), over the quad vertices LT, RT, LB, RB; every quad that
	/// draw adds uses this one index list.
	/// </summary>
	public static int[] m_indexTemp = { 0, 1, 2, 1, 3, 2 };
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
		// Resets playback and empties the texture slots. m_ssaPath, the perspective, UV squeeze
		// and chosen-sprite settings are kept, and with m_animation null nothing can play until an
		// animation is set again.
		m_isActive = false;
		m_seqIdx = 0;
		m_frameIdx = 0;
		m_userDataIdx = 0;
		m_userDataHead = 0;
		m_userDataTail = 0;
		m_loopCount = 0;
		m_loopNum = 0;
		m_totalTime = 0.0f;
		m_time = 0.0f;
		m_animation = null;
		
		for(int i = 0; i < m_texInfo.Length; i++){
			m_texInfo[i] = null;
		}
	}
	
	// パース用のフラグを設定
	public void setPerspectiveFlag(bool flag)
	{
		// Selects StRenderer.m_drawManager over m_drawManagerOrtho in draw, and adds a y mirror to
		// the ancestor matrix in calcGetSprite.
		m_perspective = flag;
	}

	/// <summary>
	/// ファイルロード
	/// </summary>
	public bool load(string path)
	{
		// Clears state first so textures and counters from an earlier file do not carry over.
		init ();
		
		//Ssa
		m_ssaPath = path;
		m_animation = ResourceBinder.getSsa(path);

		// Goes through restartSeq, so m_animation must already be assigned at this point.
		changeSeq (0);

		//Tex
		int idx = path.LastIndexOf("/");
		string texFilePath = null;
		if(idx != -1){
			texFilePath = path.Substring(0, idx) + "/"; 
		}
		
		m_texInfo = new StTextureInfo[m_animation.getNumSrcFile()];
		string filename = null;
		
		for(int i = 0; i < m_animation.getNumSrcFile(); i++)
		{
			if(texFilePath == null){
				filename = m_animation.getSrcFileName((uint)i);
			}else{
				filename = texFilePath + m_animation.getSrcFileName((uint)i);
			}
			// Each source name gets ".png" appended, so "body" becomes "anim/chara/body.png" in
			// the example above.
			filename += ".png";
			m_texInfo[i] = ResourceBinder.getTextureInfo(filename);
		}
		// Reports true in every case; a missing texture shows up later through isLoadedTexture.
		return true;
	}

	/// <summary>
	/// SSA　ロード
	/// </summary>
	public bool setSsaPath( string path )
	{
		//Ssa
		m_ssaPath = path;
		// Unlike load, it neither calls init nor touches the textures, so slots filled by
		// setTexturePath stay in place.
		m_animation = ResourceBinder.getSsa(path);
		
		changeSeq (0);

		return true;
	}

	/// <summary>
	/// テクスチャロード
	/// </summary>
	public bool setTexturePath( int index, string path )
	{
		// Only slot numbers below 16 are accepted; the slot is later chosen by a rect's m_srcId.
		if ( index >= 16 ) {
			return false;
		}
		m_texInfo [index] = ResourceBinder.getTextureInfo (path);

		return true;
	}

	/// <summary>
	/// 全てのテクスチャがロード済みかチェック
	/// </summary>
	/// <returns><c>true</c>, if loaded texture was ised, <c>false</c> otherwise.</returns>
	public bool isLoadedTexture()
	{
		if ( m_texInfo == null ) {
			return false;
		}
		
		// Empty slots are skipped, so only an assigned texture that still reports not loaded makes
		// this return false.
		for ( int i = 0; i < m_texInfo.Length; i++ ) {
			if( m_texInfo[i] != null && m_texInfo[i].isLoaded() == false ){
				return false;
			}
		}
		
		return true;
	}

	
	// アニメーションをすすめる
	// time uint ms
	public void tick( float time = 1 )
	{
		// seqInfo and frameInfo are fetched even when the player is inactive, so an animation must
		// be set.
		SsaSeqInfo seqInfo = m_animation.getSeq((uint)m_seqIdx);
		SsaFrameInfo frameInfo = m_animation.getFrame(seqInfo.m_frameIdxList[m_frameIdx]); 
		if ( m_isActive ) {
			m_totalTime += time;
			m_time += time;
			if ( m_totalTime >= seqInfo.m_totalFrame ) {
				m_totalTime -= seqInfo.m_totalFrame;
			}
			// One large step can cross several frames. With 100-unit durations, m_time 30 and a
			// step of 250, m_time reaches 280, then drops to 180 and to 80 while the frame index
			// advances twice.
			while ( m_time >= frameInfo.m_duration ) {
				m_time -= frameInfo.m_duration;
				m_frameIdx++;
				if ( m_frameIdx >= seqInfo.m_numFrame ) {
					// Loop type 1 plays a fixed number of passes. With m_loopNum 2, the first end
					// raises the count to 1 and restarts at frame 0; the second end raises it to 2
					// and parks on the last frame with its full duration, then stops.
					if ( seqInfo.m_loopType == 1 ) {
						m_loopCount++;
						if ( m_loopCount >= m_loopNum ) {
							m_frameIdx = (short)(seqInfo.m_numFrame - 1);
							m_time = frameInfo.m_duration;
							m_totalTime = seqInfo.m_totalFrame;
							m_isActive = false;
							break;
						}
						m_frameIdx = 0;
					}
					else {
						// Any other loop type wraps to frame 0 without limit and rewinds the user
						// data cursor.
						m_frameIdx = 0;
						m_userDataIdx = (short)m_userDataHead;
					}
				}
				// Loads the new frame so the next pass of the loop compares against that frame's
				// own duration.
				frameInfo = m_animation.getFrame(seqInfo.m_frameIdxList[m_frameIdx]);
				continue;
			}
		}
	}

	// シーケンスを再スタートする
	public void restartSeq()
	{
		SsaSeqInfo seqInfo = m_animation.getSeq((uint)m_seqIdx);
		m_frameIdx = 0;
		m_totalTime = 0.0f;
		m_time = 0.0f;
		m_loopNum = seqInfo.m_loopCount;
		m_loopCount = 0;
		// Scans every user data entry. The head is the first entry whose m_seq matches, and the
		// tail is the head plus the number of matches. With no match, startIdx stays -1 and the
		// ushort casts give 65535 for both head and tail.
		int startIdx = -1;
		int userDataCnt = 0;
		for ( uint i = 0; i < m_animation.getNumUserData(); i++ ) {
			if ( m_animation.getUserData(i).m_seq == m_seqIdx ) {
				if ( startIdx == -1 ) {
					startIdx = (int)i;
				}
				userDataCnt++;
			}
		}
		m_userDataHead = (ushort)startIdx;
		m_userDataTail = (ushort)(startIdx + userDataCnt);
		m_userDataIdx = (short)m_userDataHead;
		// Sequences with m_totalFrame of 2 or less stay inactive and sit on frame 0.
		if ( seqInfo.m_totalFrame > 2 ) {
			m_isActive = true;
		}
		else {
			m_isActive = false;
		}
	}

	/// <summary>
	/// Changes the seq.
	/// </summary>
	public void changeSeq( int seq, bool sameSkip = false )
	{
		if ( seq >= m_animation.getNumSeq() ) {
			//seqIdxが大きすぎてアウト
			Debug.Log("changeSeq : too large seq No!\n");
		}
		else if ( seq < 0 ) {
			//seqIdxが0以下でアウト
			Debug.Log("changeSeq : seq is not under 0!\n");
		}
		// With sameSkip, asking for the current sequence does nothing. Without it, the current
		// sequence restarts from frame 0.
		if ( sameSkip ) {
			if ( m_seqIdx == seq ) {
				return;
			}
		}
		m_seqIdx = seq;
		restartSeq();
	}

	/// <summary>
	/// Gets the seq number.
	/// </summary>
	public int getSeqNum()
	{
		return m_seqIdx;		//m_seqIdxを返す;
	}

	/// <summary>
	/// Checks the anim end.
	/// </summary>
	public bool checkAnimEnd()
	{
		// Also true for a sequence that never became active because its m_totalFrame is 2 or less.
		if ( m_isActive ) {
			return false;
		}
		return true;
	}


	/// <summary>
	/// 描画
	/// </summary>
	public void draw( Matrix4x4 mtx, Color color )
	{
		// Nothing is emitted until every assigned texture reports loaded.
		if ( isLoadedTexture() == false) {
			return;
		}
		
		SsaSeqInfo seqInfo = m_animation.getSeq((uint)m_seqIdx);
		SsaFrameInfo frameInfo = m_animation.getFrame(seqInfo.m_frameIdxList[m_frameIdx]);
		SsaCellInfo cellInfo = m_animation.getCell(frameInfo.m_cellIdx);
		
		Texture m_tex = null;
		string m_matPath = null;
		
		Matrix4x4 frameMtx = Matrix4x4.identity;
		Matrix4x4 vertexMtx = Matrix4x4.identity;
		
		//座標反転
		Matrix4x4 invert = new Matrix4x4();
		invert = Matrix4x4.Scale(new Vector3(1.0f, -1.0f, 1.0f));
		
		// column 0
		if(mtx.isIdentity){
			// The caller's matrix is applied outside the frame's own matrix; the identity test
			// only saves a multiply.
			frameMtx = frameInfo.m_mtx;
		}else{
			frameMtx = mtx * frameInfo.m_mtx;
		}
		
		for ( uint i = 0; i < cellInfo.m_numSprt; i++ ) {
			
			//特定の番号のスプライトの事前取得処理はスキップ
			if ( i == m_getSpriteNumber ) {
				if(m_getSpriteFlag == 1) {
					continue;
				}
			}
			
		    SsaSpriteInfo spriteInfo = m_animation.getSprite(cellInfo.m_sprtIdxList[i]);
			// A sprite with rect index -1 has no image to place.
			if ( spriteInfo.m_rectIdx == -1 ) {
				continue;
			}
			SsaRectInfo rectInfo = m_animation.getRect((uint)spriteInfo.m_rectIdx);
			
			// The rect's source id picks both the texture, used for its size in the UVs, and the
			// path used to look up the material.
			m_tex = m_texInfo[rectInfo.m_srcId].m_tex;
			m_matPath = m_texInfo[rectInfo.m_srcId].m_texPath;
			
			int parentId = cellInfo.m_parentList[i];
			Matrix4x4 rootMtx = Matrix4x4.identity;
			Color rootColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Vector3 scalingFactor = new Vector3();
			Vector3 translation = new Vector3();
			// Climbs the parent chain. Each ancestor's transform is multiplied on the left, so the
			// result is root × … × parent. Y is negated, 57.29578 turns radians into degrees, and
			// ancestor colours multiply together. The walk stops at -1 or at an id equal to this
			// sprite's own index.
			while ( true ) {
				if ( parentId == -1 || parentId == i ) {
					break;
				}
				SsaSpriteInfo rootInfo = m_animation.getSprite(cellInfo.m_sprtIdxList[parentId]);
				
				translation.Set(rootInfo.m_posX, -rootInfo.m_posY, 0);
				scalingFactor.Set(rootInfo.m_scaleX, rootInfo.m_scaleY, 1);
				if(rootMtx.isIdentity){
					rootMtx.SetTRS(translation, 
					              Quaternion.AngleAxis( rootInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)), 
					              scalingFactor);
				}else{
					rootMtx = Matrix4x4.TRS(translation, 
					                      Quaternion.AngleAxis( rootInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)),  
					                      scalingFactor) * rootMtx;
				}
				rootColor.r = rootColor.r * rootInfo.m_color.r;
				rootColor.g = rootColor.g * rootInfo.m_color.g;
				rootColor.b = rootColor.b * rootInfo.m_color.b;
				rootColor.a = rootColor.a * rootInfo.m_color.a;
				parentId = cellInfo.m_parentList[parentId];
			}
			
			//頂点カラー,フレーム全体カラー,ステートアルファ値,セルカラー値の順で乗算
			rootColor.r = rootColor.r * color.r;
			rootColor.g = rootColor.g * color.g;
			rootColor.b = rootColor.b * color.b;
			rootColor.a = rootColor.a * color.a * frameInfo.m_alpha;
			rootColor.r = rootColor.r * spriteInfo.m_color.r;
			rootColor.g = rootColor.g * spriteInfo.m_color.g;
			rootColor.b = rootColor.b * spriteInfo.m_color.b;
			rootColor.a = rootColor.a * spriteInfo.m_color.a;
			// A fully transparent sprite adds no vertices and is not captured either.
			if(rootColor.a == 0.0f){
				continue;
			}
			if(!frameMtx.isIdentity){
				rootMtx = frameMtx * rootMtx;
			}
			
			// The quad is the rect's size in texels, offset by the sprite origin. A rect from 10
			// to 42 by 20 to 52 with origin (16,16) spans x from -16 to 16 and y from 16 to -16.
			float textureWidth = rectInfo.m_right-rectInfo.m_left;
			float textureHeight = rectInfo.m_bottom-rectInfo.m_top;
			
			float left = -spriteInfo.m_orgX;
			float right = -spriteInfo.m_orgX + textureWidth;
			float top = spriteInfo.m_orgY;
			float bottom = spriteInfo.m_orgY - textureHeight;
			// u is the texel position over the texture width. v is flipped because rect rows count
			// from the top, so rect top 20 on a 256-high texture gives v0 = 1 - 0.078 = 0.922.
			float u0 = (float)rectInfo.m_left / (float)m_tex.width;
			float u1 = (float)rectInfo.m_right / (float)m_tex.width;
			float v0 = 1.0f - (float)rectInfo.m_top / (float)m_tex.height;
			float v1 = 1.0f - (float)rectInfo.m_bottom / (float)m_tex.height;
			Vector3[] pos =	{new Vector3(left, top, 0),  new Vector3(right, top, 0), new Vector3(left, bottom, 0), new Vector3(right, bottom, 0)};
			
			translation.Set(spriteInfo.m_posX, -spriteInfo.m_posY, 0);
			scalingFactor.Set(spriteInfo.m_scaleX, spriteInfo.m_scaleY, 1);
			// The sprite's own transform is innermost, giving a final matrix of frame × ancestors
			// × sprite.
			vertexMtx.SetTRS(translation, Quaternion.AngleAxis( spriteInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)), scalingFactor);

			// column 1
			// column 2
			if(!rootMtx.isIdentity){
				vertexMtx = rootMtx * vertexMtx;
			}

			pos[0] = vertexMtx.MultiplyPoint(pos[0]);
			pos[1] = vertexMtx.MultiplyPoint(pos[1]);
			pos[2] = vertexMtx.MultiplyPoint(pos[2]);
			pos[3] = vertexMtx.MultiplyPoint(pos[3]);

			// Flag bit 1 swaps u0 and u1 to mirror horizontally, and bit 2 swaps v0 and v1 to
			// mirror vertically.
			if ( ( spriteInfo.m_flag & 1 ) != 0 ) {
				float wkU = u0;
				u0 = u1;
				u1 = wkU;
			}
			if ( ( spriteInfo.m_flag & 2 ) != 0 ) {
				float wkV = v1;
				v1 = v0;
				v0 = wkV;
			}
			
			// Adds m_uvSqueezeParam texels to u0 and v0 and subtracts it from u1 and v1. A param
			// of 1 on a 256-wide texture shifts u by 1/256.
			if(m_uvSqueezeFlag){
				u0 += m_uvSqueezeParam / m_tex.width;
				v1 -= m_uvSqueezeParam / m_tex.height;
				u1 -= m_uvSqueezeParam / m_tex.width;
				v0 += m_uvSqueezeParam / m_tex.height;
			}

			//UV値を仮置き
			Vector2[] uv = {new Vector2(u0, v1),  new Vector2(u1, v1), new Vector2(u0, v0), new Vector2(u1, v0)};
			
			// Each quad adds four vertices, then the shared six indices with the material looked
			// up by texture path.
			if(m_perspective == true){
				StRenderer.m_drawManager.addVertex(pos[0], uv[0], rootColor);
				StRenderer.m_drawManager.addVertex(pos[1], uv[1], rootColor);
				StRenderer.m_drawManager.addVertex(pos[2], uv[2], rootColor);
				StRenderer.m_drawManager.addVertex(pos[3], uv[3], rootColor);
				StRenderer.m_drawManager.addIndexAndMaterial ( ResourceBinder.getMaterial(m_matPath), 4, SsaPlayer.m_indexTemp );
			}else{
				StRenderer.m_drawManagerOrtho.addVertex(pos[0], uv[0], rootColor);
				StRenderer.m_drawManagerOrtho.addVertex(pos[1], uv[1], rootColor);
				StRenderer.m_drawManagerOrtho.addVertex(pos[2], uv[2], rootColor);
				StRenderer.m_drawManagerOrtho.addVertex(pos[3], uv[3], rootColor);
				StRenderer.m_drawManagerOrtho.addIndexAndMaterial ( ResourceBinder.getMaterial(m_matPath), 4, SsaPlayer.m_indexTemp );
			}

			// 画像をはめることができる４点データを保持
			if ( i== m_getSpriteNumber ) {
				m_getSpriteLT = new Vector3( pos[0].x, pos[0].y, pos[0].z);
				m_getSpriteRT = new Vector3( pos[1].x, pos[1].y, pos[1].z);
				m_getSpriteLB = new Vector3( pos[2].x, pos[2].y, pos[2].z);
				m_getSpriteRB = new Vector3( pos[3].x, pos[3].y, pos[3].z);
				m_getSpriteMat = vertexMtx;
			}
		}
	}


	// 現在のフレーム番号を取得する

	public int getNowFrame()
	{
		return m_frameIdx;
	}
	
	// 現在のフレーム番号を設定する
	public void setNowFrame(int frameIdx)
	{
		// Only the index changes; m_time and the loop counters keep their values.
		m_frameIdx = (short)frameIdx;
	}
	
	// UVスクイーズを適応するか設定する
	public void setUVSqueezeFlag(bool flag, float param = 1.0f)
	{
		m_uvSqueezeFlag = flag;
		m_uvSqueezeParam = param;
	}
	
	// 番号で取得するスプライト番号を指定する
	public void setGetSpriteNumber(int num)
	{
		m_getSpriteNumber = num;
	}
	
	// スプライト取得時の取得方法を設定する
	public void setGetSpriteFlag(int flag)
	{
		m_getSpriteFlag = flag;
	}

	// 取得したスプライトの４頂点取得	
	public Vector3 getGetSpriteVertex(int idx)
	{
		// 0 is left-top, 1 right-top, 2 left-bottom, and any other value right-bottom.
		if(idx == 0){
			return m_getSpriteLT;
		}
		if(idx == 1){
			return m_getSpriteRT;
		}
		if(idx == 2){
			return m_getSpriteLB;
		}
		return m_getSpriteRB;
	}
	
	// 取得したスプライトの変換行列
	public Matrix4x4 getGetSpriteMatrix()
	{
		return m_getSpriteMat;
	}
	
	// getSpriteNumberで設定したスプライトの４点データを取得する
	public void calcGetSprite( Matrix4x4 mtx )
	{
		// Repeats draw's transform path for the chosen sprite only, without drawing, colour, the
		// alpha test or the texture-loaded check, so it still works when flag 1 makes draw skip
		// that sprite.
		if ( m_getSpriteNumber < 0 ) {
			return;
		}
		
		SsaSeqInfo seqInfo = m_animation.getSeq((uint)m_seqIdx);
		SsaFrameInfo frameInfo = m_animation.getFrame(seqInfo.m_frameIdxList[m_frameIdx]);
		SsaCellInfo cellInfo = m_animation.getCell(frameInfo.m_cellIdx);
		Matrix4x4 frameMtx = Matrix4x4.identity;
		Matrix4x4 vertexMtx = Matrix4x4.identity;
		
		//座標反転
		Matrix4x4 invert = new Matrix4x4();
		invert = Matrix4x4.Scale(new Vector3(1.0f, -1.0f, 1.0f));
		
		// column 0
		if(mtx.isIdentity){
			frameMtx = frameInfo.m_mtx;
		}else{
			frameMtx = mtx * frameInfo.m_mtx;
		}
		
		int i = m_getSpriteNumber;
		
		// An index past the cell's sprite count returns early and leaves the earlier capture in
		// place.
		if ( (int)i >= cellInfo.m_numSprt ) {
			return;
		}
		SsaSpriteInfo spriteInfo = m_animation.getSprite(cellInfo.m_sprtIdxList[i]);
		if ( spriteInfo.m_rectIdx == -1 ) {
			return;
		}
		
		//親のGlobalMatrixを計算する
		SsaRectInfo rectInfo = m_animation.getRect((uint)spriteInfo.m_rectIdx);
		
		int parentId = cellInfo.m_parentList[i];
		Matrix4x4 rootMtx = Matrix4x4.identity;
		Vector3 scalingFactor = new Vector3();
		Vector3 translation = new Vector3();
		while ( true ) {
			if ( parentId == -1 || parentId == i ) {
				break;
			}
			SsaSpriteInfo rootInfo = m_animation.getSprite(cellInfo.m_sprtIdxList[parentId]);
			
			translation.Set(rootInfo.m_posX, -rootInfo.m_posY, 0);
			scalingFactor.Set(rootInfo.m_scaleX, rootInfo.m_scaleY, 1);
			if(rootMtx.isIdentity){
				rootMtx.SetTRS(translation, 
				              Quaternion.AngleAxis( rootInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)), 
				              scalingFactor);
			}else{
				rootMtx = Matrix4x4.TRS(translation, 
				                      Quaternion.AngleAxis( rootInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)),  
				                      scalingFactor) * rootMtx;
			}
			parentId = cellInfo.m_parentList[parentId];
		}
		
		// In perspective mode the y mirror is applied even when the sprite has no parents, because
		// invert times identity is no longer identity.
		if(m_perspective){
			rootMtx = invert * rootMtx;
		}
		
		if(!frameMtx.isIdentity){
				rootMtx = frameMtx * rootMtx;
		}

		float textureWidth = rectInfo.m_right-rectInfo.m_left;
		float textureHeight = rectInfo.m_bottom-rectInfo.m_top;
		float left = -spriteInfo.m_orgX;
		float right = -spriteInfo.m_orgX + textureWidth;
		float top = spriteInfo.m_orgY;
		float bottom = spriteInfo.m_orgY - textureHeight;
		Vector3[] pos =	{new Vector3(left, top, 0),  new Vector3(right, top, 0), new Vector3(left, bottom, 0), new Vector3(right, bottom, 0)};
		
		translation.Set(spriteInfo.m_posX, -spriteInfo.m_posY, 0);
		scalingFactor.Set(spriteInfo.m_scaleX, spriteInfo.m_scaleY, 1);
		vertexMtx.SetTRS(translation, Quaternion.AngleAxis( spriteInfo.m_angle * 57.29578f, new Vector3(0, 0, 1)), scalingFactor);

		// column 1
		// column 2
		if(!rootMtx.isIdentity){
			vertexMtx = rootMtx * vertexMtx;
		}
		
		pos[0] = vertexMtx.MultiplyPoint(pos[0]);
		pos[1] = vertexMtx.MultiplyPoint(pos[1]);
		pos[2] = vertexMtx.MultiplyPoint(pos[2]);
		pos[3] = vertexMtx.MultiplyPoint(pos[3]);
		
		// 画像をはめることができる４点データを保持
		if ( i==m_getSpriteNumber ) {
			m_getSpriteLT = new Vector3( pos[0].x, pos[0].y, pos[0].z);
			m_getSpriteRT = new Vector3( pos[1].x, pos[1].y, pos[1].z);
			m_getSpriteLB = new Vector3( pos[2].x, pos[2].y, pos[2].z);
			m_getSpriteRB = new Vector3( pos[3].x, pos[3].y, pos[3].z);
			m_getSpriteMat = vertexMtx;
		}
		
		return;
	}
	
	//SsaのPathを取得
	public string getSsaPath()
	{
		// The path last passed to load or setSsaPath; init does not clear it.
		return m_ssaPath;
	}
}
