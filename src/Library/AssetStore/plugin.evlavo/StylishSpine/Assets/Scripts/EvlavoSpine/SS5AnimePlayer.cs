/*
 * Plays one SS5 animation obtained through ResourceBinder. load or setSsaPath fetch the SS5Anime
 * and select sequence 0. tick then advances a float time that picks the current frame and runs
 * root-part user data. Before each draw, calcParentSort walks the part tree from the roots,
 * combining per-frame track values with parent matrices, alpha and flips into SS5PrioSet entries
 * sorted by priority. draw and draw2 turn each visible entry into four vertices plus the shared
 * six-entry index list on one of StRenderer's draw managers. COMMON_DEF_INIT must run before the
 * first sort so parts without tracks get default values.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class SS5AnimePlayer {

    /// <summary>
    /// Sets only the length of the initial m_texInfo array; load replaces that array with one sized
    /// to the animation's source file count. draw and draw2 also use it as the 16-bit shift that
    /// extracts the red byte of a part color.
    /// </summary>
    public const int TEXTUER_MAX = 16;      ///< テクスチャは最大16枚

    /// <summary>
    /// Bits of the per-frame part flag byte stored in SS5PrioSet.flag; the two flip bits toggle
    /// whatever flip the part inherited rather than setting it.
    /// </summary>
    private const int PART_FLAG_FLIP_H = 0x01;          ///< 左右反転
    private const int PART_FLAG_FLIP_V = 0x02;          ///< 上下反転
    private const int PART_FLAG_INVISIBLE = 0x04;       ///< 非表示
    private const int PART_FLAG_COLOR_BLEND = 0x08;     ///< カラーブレンド加算
    private const int PART_TYPE_INSTANCE = 0x02;        ///< アルファ加算するパーツ種別
    /// <summary>
    /// Bits read from the parent's inheritFlag in parentPiroListMake to decide what a child takes
    /// over from its parent.
    /// </summary>
    private const int INHERIT_ALPHA = 0x01;             ///< 親のアルファを継承
    private const int INHERIT_FLIP_H = 0x02;            ///< 親の左右反転を継承
    private const int INHERIT_FLIP_V = 0x04;            ///< 親の上下反転を継承
    /// <summary>
    /// Bits tested against UserDataInfoSS5.type; getUserDataRect and userDataExecStr each check
    /// only their own bit.
    /// </summary>
    private const int USERDATA_TYPE_RECT = 0x02;        ///< ユーザーデータ 矩形
    private const int USERDATA_TYPE_TEXT = 0x08;        ///< ユーザーデータ 文字列
    /// <summary>
    /// Marker in a root part's per-frame userdataIdx array meaning that frame has no user data.
    /// </summary>
    private const short USERDATA_NONE = -1;             ///< ユーザーデータ無し

    protected bool                    m_isActive;         ///< 再生アクティブ中
    protected bool                    m_isReverse;        ///< 逆再生
    protected int                     m_seqIdx;           ///< シーケンスINDEX
    protected int                     m_seq2Idx;          ///< シーケンス2その１INDEX(通常は指定しない)
    protected short                   m_frameIdx;         ///< シーケンスフレームINDEX
    /// <summary>
    /// Starts at -1, which no frame index equals, so the first calcParentSort after construction or
    /// a sequence change always rebuilds the draw list.
    /// </summary>
    protected short                   m_frameIdxOld = -1; ///< シーケンスフレームINDEX古い
    protected short                   m_userDataIdx;      ///< ユーザーデータINDEX
    protected ushort                  m_userDataHead;     ///< ユーザーデータ数先頭(現状未使用)
    protected ushort                  m_userDataTail;     ///< ユーザーデータ数終端(現状未使用)
    protected int                     m_keepSeq = -1;     ///< 状態保持用シーケンス登録場所
    protected int                     m_keepSeq2 = -1;    ///< 状態保持用シーケンスその１INDEX登録場所
    /// <summary>
    /// Last frame whose user data tick handled; keeps one frame's data from running again while
    /// several ticks in a row stay on that frame.
    /// </summary>
    protected int                     m_userDataFrameOld = -1; ///< ユーザーデータを処理したフレーム

    protected ushort                  m_loopCount;        ///< ループ回数(現状未使用)
    protected ushort                  m_loopNum;          ///< ループ総数(現状未使用)
    protected float                   m_totalTime;        ///< 総時間(現状未使用)
    /// <summary>
    /// Playback position in frames as a float; tick truncates it to get m_frameIdx, so 3.7 means
    /// frame 3.
    /// </summary>
    protected float                   m_time;             ///< 時間
    protected bool                    m_uvSqueezeFlag;    ///< UVを縮める(１ドット面相当)
    /// <summary>
    /// init leaves this and the two flags below untouched, so they can be set before load and still
    /// apply to the textures it resolves.
    /// </summary>
    protected bool                    m_resNoRegist;      ///< リソースをバインダ登録しない
    protected bool                    m_perspective;      ///< 3Dモードの透視投影モードで描画する

    protected SS5Anime                m_animation;        ///< アニメ情報
    protected string                  m_animationPath;    ///< リソースファイルここから

    protected TextureAtlas            m_atlasTex;         ///< アトラステクスチャ情報

    /// <summary>
    /// Indexed by CellInfoSS5.texID in draw; entries may stay null, and isLoadedTexture skips null
    /// entries.
    /// </summary>
    protected StTextureInfo[] m_texInfo = new StTextureInfo[TEXTUER_MAX];          ///< テクスチャインデックス管理情報


    protected SeqInfoSS5              m_seqInfo;          ///< 再生中のシーケンス

    /// <summary>
    /// Rebuilt by calcParentSort; holds only parts that have a cell on the current frame, ordered
    /// by ascending prio and then part index, which is the order draw emits them.
    /// </summary>
    protected List<SS5PrioSet>  m_prioList = new List<SS5PrioSet>();         ///< 再生中のシーケンスを整形して描画順にソートしたリスト
    protected List<SS5PartsOffset>    m_partsTransList;  ///< パーツの外部オフセット指定
    protected List<SS5PartsOffset>    m_partsScaleList;  ///< パーツの外部オフセット指定
    protected List<SS5PartsFlag>      m_partsHideList;   ///< パーツの外部フラグ指定
    /// <summary>
    /// One sorted list per frame index of the sequence named by the two fields below; slots for
    /// frames not yet built hold null.
    /// </summary>
    protected List<List<SS5PrioSet>>  m_calcSortKeepList;///< 計算済のソートリストを何度も使えるように保持する
    protected int                     m_calcSortKeepSeq1 = -1; ///< ケアシーケンス１
    protected int                     m_calcSortKeepSeq2 = -1; ///< ケアシーケンス２

    /// <summary>
    /// Measured in texels; see the squeeze step in draw.
    /// </summary>
    protected float                   m_uvSqueezeParam = 1.0f;   ///< UVを縮めるパラメータ

    /// @brief コンストラクタ
    public SS5AnimePlayer() {
        // init leaves m_animation null, so load or setSsaPath must run before tick, changeSeq or
        // draw.
        init();
    }

    /// @brief 共通初期化
    public static TRSInfoSS5      COMMON_DEF_TRS = null;        ///< 初期化時のTRSの初期値
    public static VertInfoSS5     COMMON_DEF_VERT = null;       ///< 初期化時の頂点変形の初期値
    public static UVTInfoSS5      COMMON_DEF_UVT = null;        ///< 初期化時のUV移動の初期値
    public static uint            COMMON_DEF_COLOR = 0xffffffff;///< 初期化時のカラーブレンド
    public static short           COMMON_DEF_CELL = -1;         ///< 初期化時のセル初期値
    public static byte            COMMON_DEF_FLAG = 0x00;       ///< 初期化時のフラグ値
    public static float           COMMON_DEF_ALPHA = 1.0f;      ///< 初期化時のパーツアルファ
    /// <summary>
    /// Fills the shared default TRS (no translation, unit scale, no rotation or pivot), zero vertex
    /// offsets and zero UV shift. parentPiroListMake hands these same objects to every part whose
    /// track is null, so they must not be modified through an SS5PrioSet. This must run before the
    /// first sort, or such a part gets a null trs and the matrix step fails when it reads
    /// trs.transX.
    /// </summary>
    public static void COMMON_DEF_INIT() {
        COMMON_DEF_TRS = new TRSInfoSS5();
        COMMON_DEF_TRS.transX = 0.0f;
        COMMON_DEF_TRS.transY = 0.0f;
        COMMON_DEF_TRS.rotZ = 0.0f;
        COMMON_DEF_TRS.scaleX = 1.0f;
        COMMON_DEF_TRS.scaleY = 1.0f;
        COMMON_DEF_TRS.pivotX = 0.0f;
        COMMON_DEF_TRS.pivotY = 0.0f;

        COMMON_DEF_VERT = new VertInfoSS5();
        COMMON_DEF_VERT.lb_x = 0;
        COMMON_DEF_VERT.lb_y = 0;
        COMMON_DEF_VERT.lt_x = 0;
        COMMON_DEF_VERT.lt_y = 0;
        COMMON_DEF_VERT.rb_x = 0;
        COMMON_DEF_VERT.rb_y = 0;
        COMMON_DEF_VERT.rt_x = 0;
        COMMON_DEF_VERT.rt_y = 0;

        COMMON_DEF_UVT = new UVTInfoSS5();
        COMMON_DEF_UVT.uvTX = 0.0f;
        COMMON_DEF_UVT.uvTY = 0.0f;
    }

    /// @brief 初期化
    public void init() {
        // Resets playback counters and drops the animation; texture info, the atlas, part offset
        // lists, the sort cache and m_seqInfo are kept.
        m_isActive = false;
        m_seqIdx = 0;
        m_seq2Idx = 0;
        m_frameIdx = 0;
        m_frameIdxOld = -1;
        m_userDataIdx = 0;
        m_userDataHead = 0;
        m_userDataTail = 0;
        m_loopCount = 0;
        m_loopNum = 0;
        m_totalTime = 0.0f;
        m_time = 0.0f;

        m_animation = null;
    }

    public void setResNoRegist(bool flag) {
        m_resNoRegist = flag;
    }
    public void setPerspectiveFlag(bool flag) {
        m_perspective = flag;
    }
    /// <summary>
    /// param is in texels; draw moves each UV edge inward by param divided by the texture size.
    /// </summary>
    public void setUVSqueezeFlag(bool flag, float param=1.0f) {
        m_uvSqueezeFlag = flag;
        m_uvSqueezeParam = param;
    }

    /// @brief アニメーションデータパスを自分で設定して再生 ※このユーザーは、親ディレクトリまでしか指定できないので注意です！！
    /// @param path...パス文字列
    /// @return 成否
    public bool load(string path) {
        // Order matters: init clears the old animation, changeSeq needs m_animation in order to
        // set m_seqInfo, and texture paths are then resolved relative to the directory part of
        // path.
        init();

        m_animationPath = path;
        m_animation = ResourceBinder.getSsa5(path);

        // シーケンスを無難な設定にしておく。
        changeSeq(0, false);

        // resPath is path up to, but not including, the last '/'; a path with no '/' leaves it
        // null, and source names are then used unchanged as texture paths.
        int idx = path.LastIndexOf("/");
        string resPath = null;
        if ( idx != -1 ) {
            resPath = path.Substring(0, idx);
        }

        // テクスチャ
        m_texInfo = new StTextureInfo[m_animation.getNumSrcFile()];
        string texPath = null;
        StTextureInfo info = null;
        for ( int i = 0; i < m_animation.getNumSrcFile(); ++i ) {
            if ( resPath == null ) {
                texPath = m_animation.getSrcFileName((uint)i);
            } else {
                string src = null;
                src = m_animation.getSrcFileName((uint)i);
                // 簡易版
                while(true) {
                    int tmpIdx = src.LastIndexOf("../");
                    if ( tmpIdx == -1 ) {
                        texPath = resPath + src + ".png";
                        break;
                    } else {
                        string[] tmpParts = src.Split( '/' );
                        string tmpStrSrc = null;
                        for ( int j=1; j<tmpParts.Length; ++j ) {
                            if ( j == 1 ) {
                                tmpStrSrc = tmpParts[j];
                            } else {
                                tmpStrSrc = tmpStrSrc + "/" + tmpParts[j];
                            }
                        }
                        src = tmpStrSrc;

                        tmpIdx = resPath.LastIndexOf("/");
                        if ( tmpIdx != -1 ) {
                            // Keeps a trailing '/' so the remaining src can be appended directly;
                            // if resPath has no '/', it stays as it is and only src shrinks.
                            resPath = resPath.Substring(0, tmpIdx) + "/";
                        }
                    }
                }
            }
            // In this mode the texture comes straight from Resources; Path.ChangeExtension with
            // null strips ".png", because Resources.Load takes paths without extensions.
            if ( m_resNoRegist ) {
                info = new StTextureInfo();
                info.m_texPath = texPath;
                info.m_tex = Resources.Load( Path.ChangeExtension(texPath, null), typeof(Texture)) as Texture;
            } else {
                info = ResourceBinder.getTextureInfo(texPath);
            }
            m_texInfo[i] = info;
        }

        return true;
    }

    /// @brief アニメーションデータパスを自分で設定
    /// @param path... パス文字列
    /// @return 成否
    public bool setSsaPath(string path) {
        // Same as load up to the sequence reset, but resolves no textures, so m_texInfo keeps
        // whatever it held.
        init();

        m_animationPath = path;
        m_animation = ResourceBinder.getSsa5(path);

        // シーケンスを無難な設定にしておく。
        changeSeq(0, false);

        return true; 
    }

    /// @brief アニメーションデータパスを取得
    /// @return パス文字列
    public string getAnimPath() {
        return m_animationPath;
    }

    /// @brief テクスチャパスのインデックスに外部で作成したテクスチャ情報をセットする
    public void setTextureInfo(int idx, StTextureInfo info) {
        // idx must lie inside m_texInfo, whose length is the animation's source file count after
        // load, or 16 before it.
        m_texInfo[idx] = info;
    }

    /// @brief テクスチャパスのインデックスに外部で作成したテクスチャ情報をゲットする
    public StTextureInfo getTextureInfo(int idx) {
        return m_texInfo[idx];
    }

    /// @brief テクスチャパスをバインダ経由で行うよう変更する
    public void setTexturePath(int idx, string path) {
        // A null path leaves the slot unchanged.
        if ( path == null )
            return;

        if ( m_resNoRegist ) {
            StTextureInfo info = new StTextureInfo();
            info.m_texPath = path;
            info.m_tex = Resources.Load( Path.ChangeExtension(path, null), typeof(Texture)) as Texture;
            m_texInfo[idx] = info;
        } else {
            m_texInfo[idx] = ResourceBinder.getTextureInfo(path);
        }
    }

    /// @brief テクスチャパスのインデックスからパスを取得
    public string getTexturePath(int idx) {
        return m_texInfo[idx].m_texPath;
    }

    /// @brief テクスチャアトラス情報のセット
    public void setTextureAtlas(TextureAtlas texAt) {
        m_atlasTex = texAt;
    }

    /// @brief テクスチャアトラス情報のゲット
    public TextureAtlas getTextureAtlas() {
        return m_atlasTex;
    }

    /// @brief テクスチャのロードが完了しているか
    /// @return true:テクスチャロード完了 false:ロード未完了を含む
    public bool isLoadedTexture() {
        // With an atlas set, this reports loaded without checking the per-file entries; otherwise
        // null entries are skipped, so an array holding only nulls also counts as loaded.
        if (m_texInfo == null)
            return false;

        if (m_atlasTex != null) {
            return true;
        }

        for (int i = 0; i < m_texInfo.Length; ++i) {
            if (m_texInfo[i] != null && !m_texInfo[i].isLoaded())
                return false;
        }

        return true;
    }

    /// @brief アニメ再生時間を進める
    /// @param time 進める時間. １が１フレーム 初期値１
    public void tick(float time = 1.0f) {

        // A sequence must already be selected. loopType 0 wraps around, 1 stops at the end and
        // deactivates, and other values get neither treatment here.
        SeqInfoSS5 seqInfo = m_seqInfo;

        if ( m_isReverse ) {
            m_time -= time;
            m_frameIdx = (short)m_time;
            // Example with numFrame 10: m_time 0.0 minus 1 gives -1 and frame -1, so it wraps to
            // m_time 9 and frame 9. A single addition of numFrame assumes each step is shorter
            // than one whole sequence.
            if ( seqInfo.loopType == 0 ) {
                if (m_frameIdx < 0) {
                    m_time += (float)seqInfo.numFrame;
                    m_frameIdx = (short)m_time;
                }
            } else if ( seqInfo.loopType == 1 ) {
                if (m_frameIdx < 0) {
                    m_isActive = false;
                    m_time = 0.0f;
                    m_frameIdx = 0;
                }
            }
        } else {
            m_time += time;
            m_frameIdx = (short)m_time;
            if ( seqInfo.loopType == 0 ) {
                // Example with numFrame 10: m_time 9.5 plus 1 gives 10.5 and frame 10, so m_time
                // becomes 0.5 and the frame becomes 0.
                if (m_frameIdx >= seqInfo.numFrame) {
                    m_time -= (float)seqInfo.numFrame;
                    m_frameIdx = (short)m_time;
                }
            } else if ( seqInfo.loopType == 1 ) {
                // Playback stops with m_time at numFrame and the frame held on the last one, 9 for
                // 10 frames; checkAnimEnd then reports true.
                if (m_frameIdx >= seqInfo.numFrame) {
                    m_isActive = false;
                    m_time = (float)seqInfo.numFrame;
                    m_frameIdx = (short)(seqInfo.numFrame-1);
                }
            }
        }

        // Only part 0 is checked for user data.
        PartInfoSS5 partInfo = seqInfo.partPtr[0];
            // ユーザーデータ解析 ルートパーツだけにある
            if ( partInfo.userdataIdx != null ) {
                // Returning here skips only the user data; time and frame were already updated
                // above.
                if (m_userDataFrameOld == m_frameIdx) {
                    return;
                }
                m_userDataFrameOld = m_frameIdx;
                if ( partInfo.userdataIdx[m_frameIdx] != USERDATA_NONE ) {
                    // ユーザーデータ制御を行う
                    userDataExecStr();
                }
            }
    }

    /// @brief アニメシーケンスの変更を行う
    /// @param seq 変更先シーケンス番号
    /// @return 無し
    public void changeSeq( int seq, bool sameSkip = false ) {
        // An out-of-range seq is only logged; the current sequence and time stay as they were.
        if ( m_animation.getNumSeq() <= seq ) {
            Debug.Log("changeSeq : too large seq No!\n");
            return;
        }
        if ( seq < 0 ) {
            Debug.Log("changeSeq : seq is not under 0!\n");
            return;
        }

        // With sameSkip only seq is compared, so a sequence already running with a seq2 other than
        // 0 also counts as a match and is not reset.
        if ( (sameSkip == true) && (m_seqIdx == seq) ) {
            return; // スキップ処理
        }

        /*
         * シーケンスデータ開始
         */
        m_isActive = true;
        // Restarts forward play at time 0; m_frameIdxOld -1 forces the next calcParentSort to
        // rebuild even if frame 0 was the last frame built.
        m_isReverse = false;
        m_seqIdx = seq;
        m_seq2Idx = 0;
        m_time = 0.0f;
        m_frameIdx = 0;
        m_frameIdxOld = -1;
        m_seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);
    }
    public void changeSeq2( int seq, int seq2, bool sameSkip = false ) {
        if ( m_animation.getNumSeq() <= seq ) {
            Debug.Log("changeSeq : too large seq No!\n");
            return;
        }
        if ( seq < 0 ) {
            Debug.Log("changeSeq : seq is not under 0!\n");
            return;
        }
        // seq2 is range-checked against the count for the requested seq, after seq itself has
        // passed its checks.
        if ( m_animation.getNumSeq2(seq) <= seq2 ) {
            Debug.Log("changeSeq : too large seq2 No!\n");
            return;
        }
        if ( seq2 < 0 ) {
            Debug.Log("changeSeq : seq2 is not under 0!\n");
            return;
        }

        if ( (sameSkip == true) && (m_seqIdx == seq) && (m_seq2Idx == seq2) ) {
            return; // スキップ処理
        }

        /*
         * シーケンスデータ開始
         */
        m_isActive = true;
        m_isReverse = false;
        m_seqIdx = seq;
        m_seq2Idx = seq2;
        m_time = 0.0f;
        m_frameIdx = 0;
        m_frameIdxOld = -1;
        m_seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);
    }

    /// @brief アニメシーケンスの変更を行う（逆再生）
    /// @param seq 変更先シーケンス番号
    /// @return 無し
    public void changeSeqRevers( int seq, bool sameSkip = false ) {
        if ( m_animation.getNumSeq() <= seq ) {
            Debug.Log("changeSeq : too large seq No!\n");
            return;
        }
        if ( seq < 0 ) {
            Debug.Log("changeSeq : seq is not under 0!\n");
            return;
        }

        if ( (sameSkip == true) && (m_seqIdx == seq) ) {
            return; // スキップ処理
        }

        /*
         * シーケンスデータ開始
         */
        m_isActive = true;
        // Reverse play starts at m_time numFrame on the last frame; m_seqInfo has to be fetched
        // first because both values come from its numFrame.
        m_isReverse = true;
        m_seqIdx = seq;
        m_seq2Idx = 0;
        m_frameIdxOld = -1;
        m_seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);
        m_time = (float)m_seqInfo.numFrame;
        m_frameIdx = (short)(m_seqInfo.numFrame - 1);
    }
    public void changeSeq2Revers( int seq, int seq2, bool sameSkip = false ) {
        if ( m_animation.getNumSeq() <= seq ) {
            Debug.Log("changeSeq : too large seq No!\n");
            return;
        }
        if ( seq < 0 ) {
            Debug.Log("changeSeq : seq is not under 0!\n");
            return;
        }
        if ( m_animation.getNumSeq2(seq) <= seq2 ) {
            Debug.Log("changeSeq : too large seq2 No!\n");
            return;
        }
        if ( seq2 < 0 ) {
            Debug.Log("changeSeq : seq2 is not under 0!\n");
            return;
        }

        if ( (sameSkip == true) && (m_seqIdx == seq) && (m_seq2Idx == seq2) ) {
            return; // スキップ処理
        }

        /*
         * シーケンスデータ開始
         */
        m_isActive = true;
        m_isReverse = true;
        m_seqIdx = seq;
        m_seq2Idx = seq2;
        m_frameIdxOld = -1;
        m_seqInfo = m_animation.getSeq(m_seqIdx, m_seq2Idx);
        m_time = (float)m_seqInfo.numFrame;
        m_frameIdx = (short)(m_seqInfo.numFrame - 1);
    }

    /// @brief アニメのループフラグを変更する
    public void setLoopType(uint flag) {
        // Writes into the current SeqInfoSS5, which tick reads on every step; with no sequence
        // selected nothing happens.
        if ( m_seqInfo != null ) {
            m_seqInfo.loopType = flag;
        }
    }

    /// @brief アニメシーケンスの再始動を行う
    public void restartSeq() {
        // Keeps the current sequence and direction; time goes back to 0 even in reverse play.
        m_isActive = true;
        m_time = 0.0f;
        m_frameIdx = 0;
        m_frameIdxOld = -1;
    }

    /// @brief アニメシーケンス番号の取得
    /// @return アニメシーケンス番号
    public int getSeqNum() {
        return m_seqIdx;
    }

    /// @brief アニメシーケンスNo2番号の取得
    /// @return アニメシーケンス番号
    public int getSeq2Num() {
        return m_seq2Idx;
    }

    /// @brief シーケンスがあるか？
    public bool checkSeq(int seq) {
        // Same bounds as changeSeq, without logging.
        if ( m_animation.getNumSeq() <= seq ) {
            return false;
        }
        if ( seq < 0 ) {
            return false;
        }
        return true;
    }

    /// @brief シーケンス2その中のシーケンス番号がある？
    public bool checkSeq2(int seq, int seq2) {
        if ( m_animation.getNumSeq() <= seq ) {
            return false;
        }
        if ( seq < 0 ) {
            return false;
        }
        if ( m_animation.getNumSeq2(seq) <= seq2 ) {
            return false;
        }
        if ( seq2 < 0 ) {
            return false;
        }
        return true;
    }

    /// @brief アニメフレームを指定する
    public void setFrame( short frame ) {
        // Frames at or past numFrame are ignored; time is set to the whole frame, so the next
        // tick(1) moves on exactly one frame. calcParentSort still rebuilds because it compares
        // frame indices.
        if (frame < m_seqInfo.numFrame) {
            m_frameIdx = frame;
            m_time = (float)frame;
        }
    }

    /// @brief アニメフレーム数の取得
    /// @return アニメフレーム数
    public uint getFrameTotal() {
        return m_seqInfo.numFrame;
    }

    /// @brief アニメフレーム位置の取得
    /// @return アニメフレーム位置
    public short getFrame() {
        return m_frameIdx;
    }

    /// @brief アニメ再生終了
    /// @return true:アニメ再生終了 false:アニメ再生中
    public bool checkAnimEnd() {
        return ! m_isActive;
    }

    /// @brief モデルビュー行列の指定で描画
    /// @param mtx.... モデルビュー行列
    public void draw(Matrix4x4 mtx, Color color) {

        // 未ロード
        if (! isLoadedTexture())
            return;


        SeqInfoSS5 seq;
        seq = m_seqInfo;

        // カラー
        CellInfoSS5 cell;
        TRSInfoSS5 trs;
        VertInfoSS5 vert;
        UVTInfoSS5 uvt;

        // モデルビュー行列
        Matrix4x4 amtx = mtx;

        // Builds the sorted part list for m_frameIdx, or reuses it if that frame was the last one
        // built; draw uses this variant, not the caching one.
        calcParentSort();

        Texture tex;
        string strPath;
        Matrix4x4 partsMtx;
        float alpha                               = 0;

        float xmin, xmax, ymin, ymax;
        float zu = 0.0f; // u座標
        float zv = 0.0f; // v座標
        float zu2 = 0.0f; // u座標
        float zv2 = 0.0f; // v座標

        int prioListCount = m_prioList.Count;
        for (int i = 0; i < prioListCount; i++) {
            if (m_prioList[i].cellIdx == -1)
                continue;
            // Parts hidden by their frame flag or by hide are skipped, but their children, which
            // are already in the list, are still drawn according to their own flags.
            if ((m_prioList[i].flag & PART_FLAG_INVISIBLE) != 0)
                continue;
            if (m_prioList[i].hide == 1)
                continue;

            cell = m_prioList[i].cell;
            partsMtx = m_prioList[i].mtx;
            alpha = m_prioList[i].alpha;
            trs = m_prioList[i].trs;
            vert = m_prioList[i].vert;
            uvt = m_prioList[i].uvT;

            // Without an atlas, the cell rectangle is normalized by the texture size and v is
            // flipped from a top-left pixel origin to Unity's bottom-left UV origin. Example: cell
            // x 32, y 0, width 64, height 32 on a 256x128 texture gives u from 0.125 to 0.375 and
            // v from 1.0 to 0.75. The UV shift is added in these same normalized units.
            if (m_atlasTex == null) {
                tex = m_texInfo[cell.texID].m_tex;
                strPath = m_texInfo[cell.texID].m_texPath;

                if (tex == null)
                    continue;

                zu = cell.x / (float)tex.width;
                zu2 = (cell.x + cell.width) / (float)tex.width;
                zv = 1.0f - cell.y / (float)tex.height;
                zv2 = 1.0f - (cell.y + cell.height) / (float)tex.height;
                zu += uvt.uvTX;
                zu2 += uvt.uvTX;
                zv -= uvt.uvTY;
                zv2 -= uvt.uvTY;
            } else {
                // With an atlas, the cell is offset by the sub-image found under the source
                // texture path, and the UV shift is scaled by that sub-image's share of the atlas,
                // so it stays relative to the source texture. Parts whose source is not in the
                // atlas are skipped. strPath is then replaced by the atlas path, so the material
                // lookup uses the atlas.
                strPath = m_texInfo[cell.texID].m_texPath;
                AtlasInfo ai = m_atlasTex.getInfo(strPath);
                if ( ai == null ) // テクスチャアトラス未登録
                    continue;

                zu = (float)(cell.x + ai.m_x) / (float)m_atlasTex.getWidth();
                zu2 = (float)(cell.x + ai.m_x + cell.width)/ (float)m_atlasTex.getWidth();
                zv = 1.0f - (float)(cell.y + ai.m_y) / (float)m_atlasTex.getHeight();
                zv2 = 1.0f - (float)(cell.y + ai.m_y + cell.height) / (float)m_atlasTex.getHeight();

                float ai_texw = (float)ai.m_width / (float)m_atlasTex.getWidth();
                float ai_texh = (float)ai.m_height / (float)m_atlasTex.getHeight();
                zu += uvt.uvTX * ai_texw;
                zu2 += uvt.uvTX * ai_texw;
                zv -= uvt.uvTY * ai_texh;
                zv2 -= uvt.uvTY * ai_texh;

                tex = m_atlasTex.getTexture();
                strPath = m_atlasTex.getTexturePath();
            }

            // The caller's matrix is applied on the left, taking part-local coordinates into the
            // caller's space; an identity matrix skips the multiply.
            if (amtx.isIdentity == false) {
                partsMtx = amtx * partsMtx;
            }

            // The quad is centered on the cell and shifted by the cell pivot plus the frame's TRS
            // pivot; a width of 64 with both pivots 0 gives x from -32 to 32.
            xmin = -(cell.width / 2.0f) - cell.pivotX- trs.pivotX;
            xmax = (cell.width / 2.0f) - cell.pivotX- trs.pivotX;
            ymax = (cell.height / 2.0f) - cell.pivotY- trs.pivotY;
            ymin = -(cell.height / 2.0f) - cell.pivotY- trs.pivotY;

            // Corner order is left-top, right-top, left-bottom, right-bottom, matching
            // m_indexTemp; each corner gets its per-frame vertex offset before the matrix is
            // applied.
            Vector3[] vArr = new Vector3[4] {
                new Vector3(xmin + vert.lt_x, ymax + vert.lt_y, 0),
                new Vector3(xmax + vert.rt_x, ymax + vert.rt_y, 0),
                new Vector3(xmin + vert.lb_x, ymin + vert.lb_y, 0),
                new Vector3(xmax + vert.rb_x, ymin + vert.rb_y, 0)
            };

            // Flips swap the UV edges instead of moving vertices, so the quad's position and pivot
            // are unaffected.
            if (m_prioList[i].flipH != 0) {
                float tmpU = zu;
                zu = zu2;
                zu2 = tmpU;
            }
            if (m_prioList[i].flipV != 0) {
                float tmpV = zv;
                zv = zv2;
                zv2 = tmpV;
            }

            vArr[0] = partsMtx.MultiplyPoint(vArr[0]);
            vArr[1] = partsMtx.MultiplyPoint(vArr[1]);
            vArr[2] = partsMtx.MultiplyPoint(vArr[2]);
            vArr[3] = partsMtx.MultiplyPoint(vArr[3]);

            // Moves each UV edge by param texels; with param 1 on a 256-wide texture, u changes by
            // 1/256 on each side. In atlas mode tex is the atlas texture.
            if (m_uvSqueezeFlag) {
                zu += m_uvSqueezeParam / (float)tex.width;
                zv -= m_uvSqueezeParam / (float)tex.height;
                zu2 -= m_uvSqueezeParam / (float)tex.width;
                zv2 += m_uvSqueezeParam / (float)tex.height;
            }

            Vector2[] uvArr = new Vector2[4] {
                new Vector2(zu, zv),
                new Vector2(zu2, zv),
                new Vector2(zu, zv2),
                new Vector2(zu2, zv2)
            };

            // カラー
            Color col = new Color(color.r, color.g, color.b, color.a);
            // The part color is packed ARGB, one byte each at shifts 24, 16, 8 and 0, and each
            // byte scales the caller's channel. Example: 0x80FF0000 keeps red, zeros green and
            // blue, and brings alpha to about 0.502 before the part alpha multiplies in.
            col.a *= convertColorU8toF32((byte)((m_prioList[i].color >> 24) & 0xff));
            col.r *= convertColorU8toF32((byte)((m_prioList[i].color >> TEXTUER_MAX) & 0xff));
            col.g *= convertColorU8toF32((byte)((m_prioList[i].color >> 8) & 0xff));
            col.b *= convertColorU8toF32((byte)((m_prioList[i].color >> 0) & 0xff));
            col.a *= alpha;

            // Blend state is set per quad before its vertices are queued: ADD for parts with the
            // color blend flag, MUL otherwise.
            if ((m_prioList[i].flag & PART_FLAG_COLOR_BLEND) != 0) {
                StRenderer.setBlendType(StRenderer.COLOR_BLEND.ADD); // ADD
            } else {
                StRenderer.setBlendType(StRenderer.COLOR_BLEND.MUL); // MIX 
            }

            // m_perspective picks which draw manager receives the quad; either one gets the same
            // four vertices and the shared index list with a vertex count of 4.
            if ( m_perspective ) {
                StRenderer.m_drawManager.addVertex(vArr[0], uvArr[0], col);
                StRenderer.m_drawManager.addVertex(vArr[1], uvArr[1], col);
                StRenderer.m_drawManager.addVertex(vArr[2], uvArr[2], col);
                StRenderer.m_drawManager.addVertex(vArr[3], uvArr[3], col);
                StRenderer.m_drawManager.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(strPath), 4, m_indexTemp);
            } else {
                StRenderer.m_drawManagerOrtho.addVertex(vArr[0], uvArr[0], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[1], uvArr[1], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[2], uvArr[2], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[3], uvArr[3], col);
                StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(ResourceBinder.getMaterialInfo(strPath), 4, m_indexTemp);
            }
        }

        // Restores MUL so whatever draws next starts from that color blend.
        StRenderer.setBlendType(StRenderer.COLOR_BLEND.MUL); // MIX 
    }

    /// @brief モデルビュー行列の指定で描画
    /// @param mtx.... モデルビュー行列
    public void draw2(Matrix4x4 mtx, Color color) {

        // 未ロード
        if (! isLoadedTexture())
            return;


        SeqInfoSS5 seq;
        seq = m_seqInfo;

        // カラー
        CellInfoSS5 cell;
        TRSInfoSS5 trs;
        VertInfoSS5 vert;
        UVTInfoSS5 uvt;

        // モデルビュー行列
        Matrix4x4 amtx = mtx;

        calcParentSort();

        Texture tex;
        string strPath;
        Matrix4x4 partsMtx;
        float alpha                               = 0;
        float xmin, xmax, ymin, ymax;
        float zu = 0.0f; // u座標
        float zv = 0.0f; // v座標
        float zu2 = 0.0f; // u座標
        float zv2 = 0.0f; // v座標

        int prioListCount = m_prioList.Count;
        for (int i = 0; i < prioListCount; i++) {
            if (m_prioList[i].cellIdx == -1)
                continue;
            if ((m_prioList[i].flag & PART_FLAG_INVISIBLE) != 0)
                continue;
            if (m_prioList[i].hide == 1)
                continue;

            cell = m_prioList[i].cell;
            partsMtx = m_prioList[i].mtx;
            alpha = m_prioList[i].alpha;
            // Unlike draw, draw2 drops fully transparent parts before any UV work.
            if ( alpha == 0 ) continue;

            trs = m_prioList[i].trs;
            vert = m_prioList[i].vert;
            uvt = m_prioList[i].uvT;

            if (m_atlasTex == null) {
                tex = m_texInfo[cell.texID].m_tex;
                strPath = m_texInfo[cell.texID].m_texPath;

                if (tex == null)
                    continue;

                zu = cell.x / (float)tex.width;
                zu2 = (cell.x + cell.width) / (float)tex.width;
                zv = 1.0f - cell.y / (float)tex.height;
                zv2 = 1.0f - (cell.y + cell.height) / (float)tex.height;
                zu += uvt.uvTX;
                zu2 += uvt.uvTX;
                zv -= uvt.uvTY;
                zv2 -= uvt.uvTY;
            } else {
                strPath = m_texInfo[cell.texID].m_texPath;
                AtlasInfo ai = m_atlasTex.getInfo(strPath);
                if ( ai == null ) // テクスチャアトラス未登録
                    continue;

                zu = (float)(cell.x + ai.m_x) / (float)m_atlasTex.getWidth();
                zu2 = (float)(cell.x + ai.m_x + cell.width)/ (float)m_atlasTex.getWidth();
                zv = 1.0f - (float)(cell.y + ai.m_y) / (float)m_atlasTex.getHeight();
                zv2 = 1.0f - (float)(cell.y + ai.m_y + cell.height) / (float)m_atlasTex.getHeight();

                float ai_texw = (float)ai.m_width / (float)m_atlasTex.getWidth();
                float ai_texh = (float)ai.m_height / (float)m_atlasTex.getHeight();
                zu += uvt.uvTX * ai_texw;
                zu2 += uvt.uvTX * ai_texw;
                zv -= uvt.uvTY * ai_texh;
                zv2 -= uvt.uvTY * ai_texh;

                tex = m_atlasTex.getTexture();
                strPath = m_atlasTex.getTexturePath();
            }

            if (amtx.isIdentity == false) {
                partsMtx = amtx * partsMtx;
            }

            xmin = -(cell.width / 2.0f) - cell.pivotX- trs.pivotX;
            xmax = (cell.width / 2.0f) - cell.pivotX- trs.pivotX;
            ymax = (cell.height / 2.0f) - cell.pivotY- trs.pivotY;
            ymin = -(cell.height / 2.0f) - cell.pivotY- trs.pivotY;

            Vector3[] vArr = new Vector3[4] {
                new Vector3(xmin + vert.lt_x, ymax + vert.lt_y, 0),
                new Vector3(xmax + vert.rt_x, ymax + vert.rt_y, 0),
                new Vector3(xmin + vert.lb_x, ymin + vert.lb_y, 0),
                new Vector3(xmax + vert.rb_x, ymin + vert.rb_y, 0)
            };

            if (m_prioList[i].flipH != 0) {
                float tmpU = zu;
                zu = zu2;
                zu2 = tmpU;
            }
            if (m_prioList[i].flipV != 0) {
                float tmpV = zv;
                zv = zv2;
                zv2 = tmpV;
            }

            vArr[0] = partsMtx.MultiplyPoint(vArr[0]);
            vArr[1] = partsMtx.MultiplyPoint(vArr[1]);
            vArr[2] = partsMtx.MultiplyPoint(vArr[2]);
            vArr[3] = partsMtx.MultiplyPoint(vArr[3]);

            if (m_uvSqueezeFlag) {
                zu += m_uvSqueezeParam / (float)tex.width;
                zv -= m_uvSqueezeParam / (float)tex.height;
                zu2 -= m_uvSqueezeParam / (float)tex.width;
                zv2 += m_uvSqueezeParam / (float)tex.height;
            }
            
            Vector2[] uvArr = new Vector2[4] {
                new Vector2(zu, zv),
                new Vector2(zu2, zv),
                new Vector2(zu, zv2),
                new Vector2(zu2, zv2)
            };

            // カラー
            Color col = new Color(color.r, color.g, color.b, color.a);
            col.a *= convertColorU8toF32((byte)((m_prioList[i].color >> 24) & 0xff));
            col.r *= convertColorU8toF32((byte)((m_prioList[i].color >> TEXTUER_MAX) & 0xff));
            col.g *= convertColorU8toF32((byte)((m_prioList[i].color >> 8) & 0xff));
            col.b *= convertColorU8toF32((byte)((m_prioList[i].color >> 0) & 0xff));
            col.a *= alpha;

            // draw2 also sets the alpha blend per quad: ADD when the part type has the
            // PART_TYPE_INSTANCE bit, MUL otherwise. Materials come from getMaterial2Info instead
            // of getMaterialInfo.
            if ((m_prioList[i].type & PART_TYPE_INSTANCE) != 0) {
                StRenderer.setAlphaBlendType(StRenderer.ALPHA_BLEND.ADD); // ADD for 2D 
            } else {
                StRenderer.setAlphaBlendType(StRenderer.ALPHA_BLEND.MUL); // MIX for 2D 
            }
            if ((m_prioList[i].flag & PART_FLAG_COLOR_BLEND) != 0) {
                StRenderer.setBlendType(StRenderer.COLOR_BLEND.ADD); // ADD 
            } else {
                StRenderer.setBlendType(StRenderer.COLOR_BLEND.MUL); // MIX 
            }

            if ( m_perspective ) {
                StRenderer.m_drawManager.addVertex(vArr[0], uvArr[0], col);
                StRenderer.m_drawManager.addVertex(vArr[1], uvArr[1], col);
                StRenderer.m_drawManager.addVertex(vArr[2], uvArr[2], col);
                StRenderer.m_drawManager.addVertex(vArr[3], uvArr[3], col);
                StRenderer.m_drawManager.addIndexAndMaterial2(ResourceBinder.getMaterial2Info(strPath), 4, m_indexTemp);
            } else {
                StRenderer.m_drawManagerOrtho.addVertex(vArr[0], uvArr[0], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[1], uvArr[1], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[2], uvArr[2], col);
                StRenderer.m_drawManagerOrtho.addVertex(vArr[3], uvArr[3], col);
                StRenderer.m_drawManagerOrtho.addIndexAndMaterial2(ResourceBinder.getMaterial2Info(strPath), 4, m_indexTemp);
            }
        }

        // Only the color blend is restored; the alpha blend stays as the last quad set it.
        StRenderer.setBlendType(StRenderer.COLOR_BLEND.MUL); // MIX
    }

    /// <summary>
    /// Maps 0..255 to 0..1, so 255 gives 1.0 and 51 gives 0.2.
    /// </summary>
    public float convertColorU8toF32(byte c)
    {
        float tmp = (float)c;
        return tmp / 255.0f;
    }

    /// <summary>
    /// Two triangles over draw's corner order: (left-top, right-top, left-bottom) and (right-top,
    /// right-bottom, left-bottom). The array is static and shared by every player, so it must not
    /// be modified.
    /// </summary>
    public static int[] m_indexTemp = new int[6] {0,1,2,1,3,2};

    /// @brief Prioでソートするときに使う関数
	public static int sortFunc(SS5PrioSet elem1, SS5PrioSet elem2) {
        // Sorts ascending by prio, with ties broken by part index; this total order makes
        // List.Sort, which is not stable, give the same result every time. Lower prio is queued
        // first.
        int ret = 0;
		if (elem1.prio > elem2.prio) {
			ret = 1;   // 入れ替える
        } else if (elem1.prio < elem2.prio) {
			ret = -1;  // いれかえない
		} else if (elem1.id > elem2.id) {
			ret = 1;   // 入れ替える
		} else if (elem1.id < elem2.id) {
			ret = -1;  // いれかえない
		}
		return ret;
	}

    /// @brief ソート用関数
    public void calcParentSort()
    {
        // 同じフレームならやり直さない
        if (m_frameIdx != m_frameIdxOld)
        {
            // Clears in place; if m_prioList currently refers to a list cached by
            // calcParentSortKeep, that cache entry is emptied too.
            m_prioList.Clear ();

            // This seed entry acts as the parent of the root parts: identity matrix, full alpha,
            // no flips, and part 0's inheritFlag, which parentPiroListMake reads for the roots'
            // alpha and flip inheritance.
            SS5PrioSet pset = new SS5PrioSet ();
            pset.alpha = 1.0f;
            pset.flipH = 0;
            pset.flipV = 0;
            pset.hide = 0;
            pset.rot = 0;
            pset.inheritFlag = 0;
            pset.mtx = StMath.matrixIdentity();
            if (m_seqInfo.numPart != 0) {
                pset.inheritFlag = m_seqInfo.partPtr[0].inheritFlag;
            }
            // -1 is the parentIndex of root parts, and the scan starts at part 0.
            parentPiroListMake (-1, pset, 0);

            // プライオリティ値からソートする
            m_prioList.Sort ((System.Comparison<SS5PrioSet>)sortFunc);
        }
        // Runs on both paths, recording which frame the list now matches.
        m_frameIdxOld = m_frameIdx;
    }

    /// @brief ソート用関数
    /// @brief 保存機能つきに切り替え
    public void calcParentSortKeep()
    {
        // アニメが変わったらリストを忘れる
        if ( (m_seqIdx != m_calcSortKeepSeq1) || (m_seq2Idx != m_calcSortKeepSeq2) ) {
            // The cache is dropped whenever seq or seq2 differs from the pair it was built for;
            // the first call creates it because both keys start at -1.
            if (m_calcSortKeepList == null ) {
                m_calcSortKeepList = new List<List<SS5PrioSet>>();
            } else {
                m_calcSortKeepList.Clear();
            }
            m_calcSortKeepSeq1 = m_seqIdx;
            m_calcSortKeepSeq2 = m_seq2Idx;
        }

        // Set first, so a later calcParentSort on the same frame does not rebuild over the cached
        // list.
        m_frameIdxOld = m_frameIdx;
        // A cached frame hands back the same list object each time, so entries read through
        // getPrioSet are shared with the cache, and changes to them persist for that frame.
        if (m_calcSortKeepList.Count > m_frameIdx && m_calcSortKeepList[m_frameIdx] != null) {
            m_prioList = m_calcSortKeepList[m_frameIdx];
            return;
        }
        // A new list every time, since the previous one may now be stored in the cache.
        m_prioList = new List<SS5PrioSet>();

        SS5PrioSet pset = new SS5PrioSet ();
        pset.alpha = 1.0f;
        pset.flipH = 0;
        pset.flipV = 0;
        pset.hide = 0;
        pset.rot = 0;
        pset.inheritFlag = 0;
        pset.mtx = StMath.matrixIdentity();
        if (m_seqInfo.numPart != 0) {
            pset.inheritFlag = m_seqInfo.partPtr[0].inheritFlag;
        }
        parentPiroListMake (-1, pset, 0);

        // プライオリティ値からソートする
        m_prioList.Sort ((System.Comparison<SS5PrioSet>)sortFunc);
        // Pads with null until the frame index is a valid slot, so frames can be cached in any
        // order; caching frame 5 first leaves slots 0 to 4 null.
        while (m_calcSortKeepList.Count <= m_frameIdx) {
            m_calcSortKeepList.Add(null);
        }
        m_calcSortKeepList[m_frameIdx] = m_prioList;
    }

    /// @brief パーツ名でプライオリティ設定を引き出す
    public SS5PrioSet getPrioSet(string pname) {
        // Searches the list built for the last sorted frame and returns the first match by name,
        // or null. Parts with no cell on that frame are not in the list.
        for ( int i=0; i<m_prioList.Count; ++i ) {
            if ( pname == m_prioList[i].name ) {
                return (m_prioList[i]);
            }
        }
        return null;
    }

    /// @brief プライオリティ値でパーツのマトリクスを引き出す
    public Matrix4x4 getPrioPartsMatrix(int prio) {
        // The matrix is part-local to the animation, without the matrix passed to draw; identity
        // is returned when no entry has that priority.
        for ( int i=0; i<m_prioList.Count; ++i ) {
            if ( prio == m_prioList[i].prio ) {
                return m_prioList[i].mtx;
            }
        }
        return Matrix4x4.identity;
    }

    /// @brief パーツの外部オフセット指定
    public void addPartsOffsetTrans(SS5PartsOffset po) {
        // Created on the first add; resetting drops the whole list, so the next add starts a fresh
        // one.
        if ( m_partsTransList == null ) {
            m_partsTransList = new List<SS5PartsOffset>();
        }
        m_partsTransList.Add(po);
    }

    /// @brief パーツの外部オフセット指定をリセット
    public void resetPartsOffsetTrans() {
        m_partsTransList = null;
    }

    /// @brief パーツの外部拡大オフセット指定
    public void addPartsOffsetScale(SS5PartsOffset po) {
        if ( m_partsScaleList == null ) {
            m_partsScaleList = new List<SS5PartsOffset>();
        }
        m_partsScaleList.Add(po);
    }

    /// @brief パーツの外部拡大オフセット指定をリセット
    public void resetPartsOffsetScale() {
        m_partsScaleList = null;
    }

    /// @brief パーツの外部フラグ指定
    public void addPartsFlagHide(SS5PartsFlag pf) {
        if ( m_partsHideList == null ) {
            m_partsHideList = new List<SS5PartsFlag>();
        }
        m_partsHideList.Add(pf);
    }

    /// @brief パーツの外部フラグ指定をリセット
    public void resetPartsFlagHide() {
        m_partsHideList = null;
    }

    /// @brief 現在のフレームでユーザーデータを獲得
    public StRectI getUserDataRect() {
        SeqInfoSS5 seq = m_seqInfo;
        PartInfoSS5 partInfo = seq.partPtr[0];
        // A rect is returned only when the current frame's root-part entry has the RECT bit; any
        // other case gives null.
        if ( partInfo.userdataIdx == null ) {
            return null;
        }
        short userdataIdx = partInfo.userdataIdx[m_frameIdx];
        if ( userdataIdx != USERDATA_NONE ) {
            UserDataInfoSS5 userData = m_animation.getUdata(userdataIdx);
            if ( (userData.type & USERDATA_TYPE_RECT) != 0 ) {
                // Arguments follow the stored left, top, right, bottom order.
                StRectI rect = new StRectI( userData.left, userData.top, userData.right, userData.bottom );
                return rect;
            }
        }
        return null;
    }
    /// @brief 現在のフレームでユーザーデータを解析して実行する
    public void userDataExecStr()
    {
        SeqInfoSS5 seq = m_seqInfo;
        PartInfoSS5 partInfo = seq.partPtr[0];
        if ( partInfo.userdataIdx == null ) {
            return;
        }
        short userdataIdx = partInfo.userdataIdx[m_frameIdx];
        if ( userdataIdx != USERDATA_NONE ) {
            UserDataInfoSS5 userData = m_animation.getUdata(userdataIdx);
            if ( (userData.type & USERDATA_TYPE_TEXT) != 0 ) {
                string str = userData.str;
                // Text user data has the form "command:argument", and only "SE" or "se" is acted
                // on; "SE:12" calls StSound.playSe(12). A string without ':' makes resArr[1] throw
                // IndexOutOfRangeException, a non-numeric argument makes int.Parse throw
                // FormatException, and other commands are ignored.
                string[] resArr = str.Split( ':' );
                switch ( resArr[0] ) {
                case "SE":
                case "se":
                    StSound.playSe(int.Parse(resArr[1]));
                    break;
                default:
                    break;
                }
            }
        }
    }

    /// @brief 親パーツのソートのためのリストを作成
    /// @param idx....親のパーツ番号
    /// @param pPS....親のパーツの計算済プライオリティセット
    /// @param start...スタートする子供パーツ番号
    public virtual void parentPiroListMake(int idx, SS5PrioSet pPS, int start = 0)
    {
        // 子供要素・・・
        SeqInfoSS5 seq = m_seqInfo;
        PartInfoSS5 partInfo;
        TRSInfoSS5 trs;
        short cellIdx;
        byte flag;
        float alpha;
        int hide = 0;

        // Depth-first: each part whose parentIndex equals idx is resolved for m_frameIdx and added
        // if it has a cell. The walk then recurses with that part as parent, scanning from the
        // slot just after it, so a child listed before its parent in partPtr is never reached.
        // Each call scans to the end of the part array.
        SS5PrioSet pp = pPS;
        for (int i=start; i<seq.numPart; ++i) {
            partInfo = seq.partPtr[i];
            if ( partInfo.parentIndex == idx ) {
                // 子供を登録する
                SS5PrioSet ps = new SS5PrioSet();
                // id is the part index and serves as the sort tie-breaker. Every per-frame track
                // below may be null, which means a fixed default: prio 0, shared default TRS,
                // vertex and UV values, opaque white, no cell, no flags, alpha 1. Otherwise the
                // track is indexed by the current frame.
                ps.id = i;
                ps.name = partInfo.name;
                ps.type = partInfo.type;

                // プライオリティ
                if ( partInfo.prio == null ) {
                    ps.prio = 0;
                } else {
                    ps.prio = partInfo.prio[m_frameIdx];
                }

                // trs
                if ( partInfo.trsIdx == null ) {
                    trs = COMMON_DEF_TRS;
                    ps.trs = trs;
                } else {
                    // The TRS track holds indices into the animation's TRS table rather than the
                    // values themselves; the vertex and UV tracks work the same way.
                    trs = m_animation.getTRS(partInfo.trsIdx[m_frameIdx]);
                    ps.trs = trs;
                }

                // vert
                if ( partInfo.vertIdx == null ) {
                    ps.vert = COMMON_DEF_VERT;
                } else {
                    ps.vert = m_animation.getVert(partInfo.vertIdx[m_frameIdx]);
                }
                if ( partInfo.uvTIdx == null ) {
                    ps.uvT = COMMON_DEF_UVT;
                } else {
                    ps.uvT = m_animation.getUVT(partInfo.uvTIdx[m_frameIdx]);
                }

                // color
                if ( partInfo.color == null ) {
                    ps.color = 0xffffffff;
                } else {
                    ps.color = partInfo.color[m_frameIdx];
                }

                // cell
                if ( partInfo.cell == null ) {
                    // -1 marks a part with no cell; such a part is not added to the list, but its
                    // children are still visited.
                    cellIdx = -1;
                } else {
                    cellIdx = partInfo.cell[m_frameIdx];
                }
                ps.cellIdx = cellIdx;

                // flag
                if ( partInfo.flag == null ) {
                    flag = 0;
                } else {
                    flag = partInfo.flag[m_frameIdx];
                }
                ps.flag = flag;

                // 不透明度
                if ( partInfo.alpha == null ) {
                    alpha = 1.0f;
                } else {
                    alpha = partInfo.alpha[m_frameIdx];
                }

                // パーツマトリクス
                Vector3 trans = new Vector3(trs.transX, trs.transY, 0);
                Vector3 scale = new Vector3(trs.scaleX, trs.scaleY, 1);

                // A child's matrix is its parent's matrix times its local TRS, so a child at trans
                // (10,0) under a parent scaled by 2 lands 20 units from the parent's origin. rotZ
                // is in degrees about Z, and zero rotation uses the translate-scale builder
                // instead.
                if (idx == -1) {
                    // rootは個別に計算しとく
                    if ( trs.rotZ == 0 ) {
                        ps.mtx = StMath.createMat44TS(trans, scale);
                    } else {
                        ps.mtx = Matrix4x4.TRS(trans, Quaternion.AngleAxis(trs.rotZ,new Vector3(0,0,1)), scale);
                    }
                } else {
                    if ( trs.rotZ == 0 ) {
                        ps.mtx = pp.mtx * StMath.createMat44TS(trans, scale);
                    } else {
                        ps.mtx = pp.mtx * Matrix4x4.TRS(trans, Quaternion.AngleAxis(trs.rotZ,new Vector3(0,0,1)), scale);
                    }
                }

                // アルファ
                if ( (pp.inheritFlag & INHERIT_ALPHA) != 0 ) {
                    // The bit tested belongs to the parent's inheritFlag. Example: own alpha 0.5
                    // under a parent with alpha 0.8 and INHERIT_ALPHA gives 0.4; without the bit,
                    // the parent's alpha is ignored.
                    ps.alpha = alpha * pp.alpha;
                } else {
                    ps.alpha = alpha;
                }

                // fliph
                if ( (pp.inheritFlag & INHERIT_FLIP_H) != 0 ) {
                    // Inherited flips are copied first and the part's own flip bits then toggle
                    // them, so a flipped part under a flipped parent that passes flips on ends up
                    // unflipped.
                    ps.flipH = pp.flipH;
                }
                // flipv
                if ( (pp.inheritFlag & INHERIT_FLIP_V) != 0 ) {
                    ps.flipV = pp.flipV;
                }


                if ( (flag & PART_FLAG_FLIP_H) != 0 ) {
                    if ( ps.flipH != 0 ) {
                        ps.flipH = 0;
                    } else {
                        ps.flipH = 1;
                    }
                }
                if ( (flag & PART_FLAG_FLIP_V) != 0 ) {
                    if ( ps.flipV != 0 ) {
                        ps.flipV = 0;
                    } else {
                        ps.flipV = 1;
                    }
                }
                ps.hide = hide;

                // Roots take their own inheritFlag; other parts take their parent's flag when
                // inheritType is 0 and their own otherwise. The result is what this part's
                // children read.
                if ( partInfo.parentIndex == -1 ) {
                    ps.inheritFlag = partInfo.inheritFlag;
                } else if ( partInfo.inheritType == 0 ) {
                    ps.inheritFlag = pp.inheritFlag;
                } else {
                    ps.inheritFlag = partInfo.inheritFlag;
                }

                if (cellIdx != -1) {
                    ps.cell = m_animation.getCell(cellIdx);
                    m_prioList.Add(ps);
                }
                // A noChild of 0 means the part may have children; any other value skips the
                // recursive scan.
                if ( partInfo.noChild == 0 ) {
                    parentPiroListMake(i, ps, i+1);
                }
            }
        }
    }

    /// <summary>
    /// Resolves the same texture paths as load, using the same "../" rule, and requests each one
    /// from ResourceBinder.getTextureInfo without keeping the result or touching any player. It
    /// goes through the binder regardless of any instance's m_resNoRegist.
    /// </summary>
    public static void loadPreceding(string path) {
        SS5Anime ani = ResourceBinder.getSsa5(path);

        int idx = path.LastIndexOf("/");
        string resPath = null;
        if ( idx != -1 ) {
            resPath = path.Substring(0, idx);
        }

        // テクスチャ
        string texPath = null;
        StTextureInfo info = null;
        for ( int i = 0; i < ani.getNumSrcFile(); ++i ) {
            if ( resPath == null ) {
                texPath = ani.getSrcFileName((uint)i);
            } else {
                string src = null;
                src = ani.getSrcFileName((uint)i);
                // 簡易版
                while(true) {
                    int tmpIdx = src.LastIndexOf("../");
                    if ( tmpIdx == -1 ) {
                        texPath = resPath + src + ".png";
                        break;
                    } else {
                        string[] tmpParts = src.Split( '/' );
                        string tmpStrSrc = null;
                        for ( int j=1; j<tmpParts.Length; ++j ) {
                            if ( j == 1 ) {
                                tmpStrSrc = tmpParts[j];
                            } else {
                                tmpStrSrc = tmpStrSrc + "/" + tmpParts[j];
                            }
                        }
                        src = tmpStrSrc;

                        tmpIdx = resPath.LastIndexOf("/");
                        if ( tmpIdx != -1 ) {
                            resPath = resPath.Substring(0, tmpIdx) + "/";
                        }
                    }
                }

            }
            info = ResourceBinder.getTextureInfo(texPath);
        }

    }
}
