/*
 * Builds and runs one row of a friend list screen. setup turns a FriendData record into a tree of
 * child animation, icon, font, number and button objects, laid out by the list TYPE. exec runs
 * each frame: it culls the row against a vertical band, and while the row is active it turns
 * touches into a result string. draw then renders the children when exec left the row inside that
 * band. setup must run first, because exec returns at once while m_baseObj is null. Callers read
 * results through press and getReturnStr, and the checkPress methods look up ButtonManager keys
 * built from the same openID strings that setup registers.
 */
using UnityEngine;

/// <summary>
/// フレンドリストシングルオブジェクト(フレンドを持つ)
/// </summary>
public class FriendListSingleObj : ButtonBaseObj
{
    /// <summary> リスト到達数分描画を止めた方がいいのでフラグを作る。 </summary>
    public bool m_drawFlag;

    /// <summary> drawTop </summary>
    public float m_drawTop = DisplayPos.TOP - 50.0f + 77.0f;
    /// <summary> drawBottom </summary>
    public float m_drawBottom = DisplayPos.BOTTOM - 77.0f;
    /// <summary> スクリーン座標 </summary>
    public Vector2 m_scPos = new Vector2();

    /// <summary>
    /// タイプ
    /// </summary>
    public enum TYPE
    {
        /// <summary> フレンドリスト </summary>
        F_LIST = 0,

        /// <summary> 受信リスト </summary>
        F_LIST_RECIVE,

        /// <summary> 送信リスト </summary>
        F_LIST_SEND,

        /// <summary> 援護リスト </summary>
        F_LIST_SUPPORT,

        /// <summary> ペアリスト </summary>
        F_LIST_PAIR,

        /// <summary> MAX </summary>
        MAX,
    }

    /// <summary> タイプ </summary>
    protected TYPE m_type;

    /// <summary> ステート </summary>
    protected int m_state;

    /// <summary> 番号 </summary>
    protected int m_number;

    /// <summary> 並び変え用KP </summary>
    protected int m_sortKP;

    /// <summary> 並び変え用速度 </summary>
    protected float m_sortSpeed;

    /// <summary> 担いではないが一応HOLD中を見よう。 </summary>
    protected float m_holdTime;

    /// <summary> リターンストリーング </summary>
    public string m_returnStr;

    /// <summary> ベースアニメ </summary>
    protected SS5AnimeObj m_baseObj;

    /// <summary> フレンドアイコン </summary>
    protected SS5AnimeObj m_friendIconObj;

    /// <summary> ペアアイコン </summary>
    protected SS5AnimeObj m_pairIconObj;

    /// <summary> NEW </summary>
    protected SS5AnimeObj m_newObj;

    /// <summary> ログインタイトル </summary>
    protected SS5AnimeObj m_loginTitleObj;

    /// <summary> 送信タイトル </summary>
    protected SS5AnimeObj m_sendTitleObj;

    /// <summary> 友情ゲ-ジ </summary>
    protected SS5AnimeObj m_flvGaugeObj;

    /// <summary> 友情ゲ-ジ </summary>
    protected SS5AnimeObj m_flvGaugeFilterObj;

    /// <summary> POINT FREE </summary>
    protected SS5AnimeObj m_pointFreeObj;

    /// <summary> POINT PAIR </summary>
    protected SS5AnimeObj m_pointPairObj;

    /// <summary> ポイント無料数値 </summary>
    protected NumObj m_pointFreeNumObj;

    /// <summary> ポイントペア数値 </summary>
    protected NumObj m_pointPairNumObj;

    /// <summary> ポーターアイコン </summary>
    protected IconSingleObj m_porterIconObj;

    /// <summary> ライダーアイコン </summary>
    protected IconSingleObj m_riderIconObj;

    /// <summary> 承認 </summary>
    protected MenuButtonObj m_decideButtonObj;

    /// <summary> 拒否 </summary>
    protected MenuButtonObj m_cancelButtonObj;

    /// <summary> 改造人間のきわめて簡易的なアイコン </summary>
    protected FriendUAObj m_uaObj;

    /// <summary> ユーザーランク </summary>
    protected FontObj m_rankObj;

    /// <summary> 名前 </summary>
    protected FontObj m_nameObj;

    /// <summary> ログイン日時 </summary>
    protected FontObj m_loginDateObj;

    /// <summary> 送信日時 </summary>
    protected FontObj m_sendDateObj;

    /// <summary> 友情レベル </summary>
    protected FontObj m_friendLvObj;

    /// <summary> フレンドデータ </summary>
    protected FriendData m_data;

    /// <summary>
    /// Per-frame update: culling first, then touch hit-testing, then matrix and child updates.
    /// Until setup has created m_baseObj it returns without touching m_pressFlag or m_returnStr, so
    /// they keep whatever values they had before.
    /// </summary>
    public override void exec()
    {
        if (m_baseObj == null)
        {
            return;
        }
        // Both results are cleared every frame, so a press or result string is only visible during
        // the frame that produced it.
        m_pressFlag = false;
        m_returnStr = null;

        // Takes the row's screen position from the translation part of its transform matrix (m03
        // is x, m13 is y).
        m_scPos.Set(m_mat.m03, m_mat.m13);
        // The row is drawn only while its y lies between m_drawBottom and m_drawTop. For example,
        // with m_drawTop at 500 and m_drawBottom at -400, y = 520 or y = -410 hides the row.
        // Hidden rows also skip execObj, so their children are not updated.
        m_drawFlag = true;
        if (m_drawTop < m_scPos.y)
        {
            m_drawFlag = false;
        }
        else if (m_drawBottom > m_scPos.y)
        {
            m_drawFlag = false;
        }

        // An inactive row still updates its matrix and children but does no hit-testing, so
        // m_pressFlag stays false.
        if (isActive() == false)
        {
            calcMatrix();
            if (m_drawFlag == false)
            {
                return;
            }
            execObj();
            return;
        }

        // The hit rectangles below are measured from the base animation's position, not the row's
        // own. Setup can shift that base by 56 on x.
        Vector2 basePos = new Vector2(m_baseObj.getMatrix().m03, m_baseObj.getMatrix().m13);
        // A loop that always runs once. Each break leaves the hit-testing early, so the first
        // target that matches decides the result.
        while (true)
        {
            //ホールドオブジェクト処理
            if (StTouch.getHold(0) == true)
            {
                //移動判定
                if (StTouch.checkMinDrag(0, 16.0f) == false)
                {
                    // The hold counter only advances on frames where the finger has not moved past
                    // the 16-unit drag check. A drag therefore delays or prevents the hold event.
                    m_holdTime += 1.0f;
                }

                // The counter goes up by exactly 1.0 from 0, so this equality is true on exactly
                // one frame, the tenth frame of a still hold. For example, frames 11, 12 and later
                // give 11.0, 12.0 and so on and never fire again until the counter is reset to 0.
                if (m_holdTime == 10.0f)
                {
                    Vector2 pos = StTouch.getHoldPos(0);

                    //縦判定
                    if (m_restrictT < pos.y)
                    {
                        // Touches above m_restrictT or below m_restrictB are ignored, which keeps
                        // rows that scroll under the screen's top or bottom bars from reacting.
                        break;
                    }
                    if (m_restrictB > pos.y)
                    {
                        break;
                    }

                    // Targets are tested in a fixed order: porter icon, rider icon, then the whole
                    // row. A touch on an icon is therefore reported as that icon and never as the
                    // row.
                    if (m_porterIconObj != null)
                    {
                        if (checkRectHold(m_porterIconObj.getMatrix().m03, m_porterIconObj.getMatrix().m13, 108.0f, 108.0f) == true)
                        {
                            m_pressFlag = true;
                            // The result has the form "target,number,kind". For example, row
                            // number 3 held on the porter icon gives "P,3,HOLD", and releasing on
                            // the rider icon gives "R,3,TRIG".
                            m_returnStr = "P," + m_number.ToString() + ",HOLD";
                            break;
                        }
                    }

                    if (m_riderIconObj != null)
                    {
                        if (checkRectHold(m_riderIconObj.getMatrix().m03, m_riderIconObj.getMatrix().m13, 108.0f, 108.0f) == true)
                        {
                            m_pressFlag = true;
                            m_returnStr = "R," + m_number.ToString() + ",HOLD";
                            break;
                        }
                    }

                    if (checkRectHold(basePos.x, basePos.y, m_width, m_height) == true)
                    {
                        m_pressFlag = true;
                        // The row is split at 288 units right of the base position. For example,
                        // with basePos.x at 56 the split is at x = 344: a touch left of that
                        // reports "BASE", and a touch at or right of it reports "UA".
                        if (StTouch.getHoldPos(0).x < basePos.x + 288.0f)
                        {
                            m_returnStr = "BASE," + m_number.ToString() + ",HOLD";
                        }
                        else
                        {
                            m_returnStr = "UA," + m_number.ToString() + ",HOLD";
                        }
                        break;
                    }
                }
            }
            else if ((StTouch.getRelease(0) == true) && (StTouch.checkMinDrag(0, 16.0f) == false))
            {
                // A tap path: release is accepted only when the touch was not dragged past 16
                // units, so a scroll gesture ending on the row does not count as a tap. The same
                // bounds and the same target order as the hold path apply, with the release
                // position.
                Vector2 pos = StTouch.getReleasePos(0);
                if (m_restrictT < pos.y)
                {
                    break;
                }
                if (m_restrictB > pos.y)
                {
                    break;
                }

                if (m_porterIconObj != null)
                {
                    if (checkTriggerRelease(m_porterIconObj.getMatrix().m03, m_porterIconObj.getMatrix().m13, 108.0f, 108.0f) == true)
                    {
                        m_pressFlag = true;
                        m_returnStr = "P," + m_number.ToString() + ",TRIG";
                        break;
                    }
                }

                if (m_riderIconObj != null)
                {
                    if (checkTriggerRelease(m_riderIconObj.getMatrix().m03, m_riderIconObj.getMatrix().m13, 108.0f, 108.0f) == true)
                    {
                        m_pressFlag = true;
                        m_returnStr = "R," + m_number.ToString() + ",TRIG";
                        break;
                    }
                }

                // Falls back to the whole row rectangle, whose size comes from m_width and
                // m_height.
                if (checkTriggerRelease(basePos.x, basePos.y, m_width, m_height) == true)
                {
                    m_pressFlag = true;
                    if (StTouch.getReleasePos(0).x < basePos.x + 288.0f)
                    {
                        m_returnStr = "BASE," + m_number.ToString() + ",TRIG";
                    }
                    else
                    {
                        m_returnStr = "UA," + m_number.ToString() + ",TRIG";
                    }
                    break;
                }
            }
            else
            {
                // The hold counter resets only when there is neither a hold nor a tap release. A
                // dragged release lands here, so the next hold must again last ten still frames.
                m_holdTime = 0;
            }
            break;
        }
        // The matrix is recalculated after input handling, and the culling check at the top of the
        // next frame reads the matrix from this call.
        calcMatrix();
        if (m_drawFlag == false)
        {
            return;
        }
        execObj();
    }

    public override void init()
    {
    }

    /// <param name="data"></param>
    /// <param name="type"></param>
    public void setup(FriendData data, TYPE type = TYPE.F_LIST)
    {
        // Builds every child object for one record. Which optional children exist depends on type
        // and on the data fields, and execObj and draw skip whichever are null.
        m_data = data;
        m_type = type;

        int friend = 0;
        // Only the value 1 counts as a friend; any other m_frend value is treated as not a friend.
        if (m_data.m_frend == 1)
        {
            friend = 1;
        }

        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/friend.bytes");
        // A friend and a non-friend get different base frames, sequence 0 and sequence 1 of group
        // 0.
        if (friend == 1)
        {
            m_baseObj.changeSeq2(0, 0, false);
        }
        else
        {
            m_baseObj.changeSeq2(0, 1, false);
        }
        m_baseObj.setParentObj(this);

        // The NEW badge appears only on the plain friend list, and only when
        // LocalSaveData.checkTstampFriendOpenID reports false for this openID.
        if (m_type == TYPE.F_LIST && LocalSaveData.checkTstampFriendOpenID(m_data.m_openID) == false)
        {
            m_newObj = new SS5AnimeObj();
            m_newObj.load("Graphics/UI/anim/friend.bytes");
            m_newObj.changeSeq(34, false);
            m_newObj.setTransXYZ(76.0f, 33.0f, 0.0f);
            m_newObj.setParentObj(m_baseObj);
        }

        if (friend == 1)
        {
            // The friendship gauge is built only for friends. If no level table entry is found,
            // rate stays 0.
            FriendshipLvTable currentTableData = DatabaseManager.getFriendshipLvTable(m_data.m_fLevel);
            float rate = 0.0f;
            if (currentTableData != null)
            {
                // Progress is measured inside the current level. For example, with the level
                // starting at 100 exp, the next level at 200 and m_fExp at 150, maxExp is 100,
                // currentExp is 50 and rate is 0.5.
                int maxExp = DatabaseManager.getFriendshipLvNextExp(m_data.m_fLevel) - currentTableData.m_exp;
                int currentExp = m_data.m_fExp - currentTableData.m_exp;
                // A span of zero or less would make the division meaningless, so the rate is
                // forced to 0 instead.
                if (maxExp <= 0)
                {
                    //これは最大値なので基本不可能とは思うが。
                    rate = 0.0f;
                }
                else
                {
                    rate = currentExp / (float)maxExp;
                }
            }

            m_flvGaugeObj = new SS5AnimeObj();
            m_flvGaugeObj.load("Graphics/UI/anim/friend.bytes");
            m_flvGaugeObj.changeSeq2(9, 0, false);
            m_flvGaugeObj.setTransXYZ(4.0f, -40.0f, 0.0f);
            m_flvGaugeObj.setParentObj(m_baseObj);

            m_flvGaugeFilterObj = new SS5AnimeObj();
            m_flvGaugeFilterObj.load("Graphics/UI/anim/friend.bytes");
            m_flvGaugeFilterObj.changeSeq2(10, 0, false);
            m_flvGaugeFilterObj.setTransXYZ(72.0f, -40.0f, 0.0f);
            // The filter's x scale shrinks as the rate grows. For example, rate 0 gives a scale of
            // 68, rate 0.5 gives 34, and rate 1 gives 0.
            m_flvGaugeFilterObj.setScaleX(68.0f * (1.0f - rate));
            m_flvGaugeFilterObj.setParentObj(m_baseObj);

            m_friendLvObj = new FontObj();
            m_friendLvObj.setTransXYZ(-108.0f, -39.0f, 0f);
            m_friendLvObj.setSize(20);
            m_friendLvObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
            m_friendLvObj.text(m_data.m_fLevel.ToString());
            m_friendLvObj.setPlacement(FontObj.PLACE.LEFT);
            m_friendLvObj.setParentObj(m_baseObj);
            m_friendLvObj.setShadow(FontObj.SHADOW.EDGE);
            m_friendLvObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);
        }

        // Sets the row's size to 960 by 128.
        setSize(960.0f, 128.0f);

        // Received requests get two buttons stacked at the left, approve and reject. The base
        // frame moves 56 right to make room, but the buttons are parented to this row, not to the
        // base, so the shift does not move them.
        if (m_type == TYPE.F_LIST_RECIVE)
        {
            m_baseObj.setTransX(56.0f);

            m_decideButtonObj = new MenuButtonObj();	//ボタンオブジェクト
            m_decideButtonObj.load("Graphics/UI/anim/friend.bytes");
            m_decideButtonObj.changeSeq(16);
            m_decideButtonObj.setTransXYZ(-492.0f, 34.0f, 0.0f);
            m_decideButtonObj.setParentObj(this);
            m_decideButtonObj.setSize(108.0f, 64.0f);
            m_decideButtonObj.setTouchAreaRestrictTopBottomBar();
            // The key is the label followed by the openID. checkPressD has to build the identical
            // string, so changing one side without the other breaks the lookup.
            m_decideButtonObj.regist("承認:" + m_data.m_openID.ToString());

            m_cancelButtonObj = new MenuButtonObj();	//ボタンオブジェクト
            m_cancelButtonObj.load("Graphics/UI/anim/friend.bytes");
            m_cancelButtonObj.changeSeq(15);
            m_cancelButtonObj.setTransXYZ(-492.0f, -34.0f, 0.0f);
            m_cancelButtonObj.setParentObj(this);
            m_cancelButtonObj.setSize(108.0f, 64.0f);
            m_cancelButtonObj.setTouchAreaRestrictTopBottomBar();
            m_cancelButtonObj.regist("拒否:" + m_data.m_openID.ToString());
        }
        else if (m_type == TYPE.F_LIST)
        {
            // The friend list has one centred button whose key starts with the unregister label,
            // and checkPressRegistOut reads it.
            m_baseObj.setTransX(56.0f);

            m_cancelButtonObj = new MenuButtonObj();	//ボタンオブジェクト
            m_cancelButtonObj.load("Graphics/UI/anim/friend.bytes");
            m_cancelButtonObj.changeSeq(18);
            m_cancelButtonObj.setTransXYZ(-492.0f, 0.0f, 0.0f);
            m_cancelButtonObj.setParentObj(this);
            m_cancelButtonObj.setSize(108.0f, 64.0f);
            m_cancelButtonObj.setTouchAreaRestrictTopBottomBar();
            m_cancelButtonObj.regist("登録解除:" + m_data.m_openID.ToString());
        }

        else if (m_type == TYPE.F_LIST_SEND)
        {
            // The sent list reuses the reject label for its single button, so checkPressC reports
            // presses both here and on the received list.
            m_baseObj.setTransX(56.0f);

            m_cancelButtonObj = new MenuButtonObj();	//ボタンオブジェクト
            m_cancelButtonObj.load("Graphics/UI/anim/friend.bytes");
            m_cancelButtonObj.changeSeq(17);
            m_cancelButtonObj.setTransXYZ(-492.0f, 0.0f, 0.0f);
            m_cancelButtonObj.setParentObj(this);
            m_cancelButtonObj.setSize(108.0f, 64.0f);
            m_cancelButtonObj.setTouchAreaRestrictTopBottomBar();
            m_cancelButtonObj.regist("拒否:" + m_data.m_openID.ToString());
        }

        // Porter and rider icons are parented to the base frame, so they follow its 56-unit shift.
        // exec hit-tests them with 108 by 108 rectangles around their positions.
        m_porterIconObj = new IconSingleObj();
        m_porterIconObj.setTransXYZ(-394.0f, 0.0f, 0.0f);
        m_porterIconObj.setupSimpleP(m_data.m_pID);
        m_porterIconObj.setParentObj(m_baseObj);

        m_riderIconObj = new IconSingleObj();
        m_riderIconObj.setTransXYZ(-278.0f, 0.0f, 0.0f);
        m_riderIconObj.setupSimpleR(m_data.m_rID);
        m_riderIconObj.setParentObj(m_baseObj);

        m_rankObj = new FontObj();
        m_rankObj.setTransXYZ(-112f, -9.0f, 0f);
        m_rankObj.setSize(20);
        m_rankObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_rankObj.text(m_data.m_rank.ToString());
        m_rankObj.setPlacement(FontObj.PLACE.LEFT);
        m_rankObj.setParentObj(m_baseObj);
        m_rankObj.setShadow(FontObj.SHADOW.EDGE);
        m_rankObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_nameObj = new FontObj();
        m_nameObj.setTransXYZ(-210.0f, 33.0f, 0f);
        m_nameObj.setSize(22);
        m_nameObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_nameObj.text(m_data.m_name);
        m_nameObj.setPlacement(FontObj.PLACE.LEFT);
        m_nameObj.setParentObj(m_baseObj);
        m_nameObj.setShadow(FontObj.SHADOW.EDGE);
        m_nameObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        // The login title and date are shown only when the formatted last-login string is neither
        // null nor empty.
        string lastLoginStr = UserInfo.getLastLoginStringUtc(m_data.m_date);
        if ((lastLoginStr != null) && (lastLoginStr != string.Empty))
        {
            m_loginTitleObj = new SS5AnimeObj();
            m_loginTitleObj.load("Graphics/UI/anim/friend.bytes");
            m_loginTitleObj.changeSeq2(29, 0, false);
            m_loginTitleObj.setTransXYZ(144.0f, -4.0f, 0.0f);
            m_loginTitleObj.setParentObj(m_baseObj);

            m_loginDateObj = new FontObj();
            m_loginDateObj.setTransXYZ(208.0f, 1f, 0f);
            m_loginDateObj.setSize(20);
            m_loginDateObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
            m_loginDateObj.text(UserInfo.getLastLoginStringUtc(m_data.m_date));
            m_loginDateObj.setPlacement(FontObj.PLACE.LEFT);
            m_loginDateObj.setParentObj(m_baseObj);
            m_loginDateObj.setShadow(FontObj.SHADOW.EDGE);
            m_loginDateObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

            // Support rows move the login title and date to the lower line, since their upper
            // right area is used by the point display.
            if (m_type == TYPE.F_LIST_SUPPORT)
            {
                m_loginTitleObj.setTransXYZ(128.0f, -42.0f, 0.0f);
                m_loginDateObj.setTransXYZ(192.0f, -39f, 0f);
            }
        }

        // Only received requests show the send date. That label is parented to this row rather
        // than to the base frame, so it does not take the 56-unit shift.
        if (m_type == TYPE.F_LIST_RECIVE)
        {
            m_sendTitleObj = new SS5AnimeObj();
            m_sendTitleObj.load("Graphics/UI/anim/friend.bytes");
            m_sendTitleObj.changeSeq2(28, 0, false);
            m_sendTitleObj.setTransXYZ(-152.0f, -40.0f, 0.0f);
            m_sendTitleObj.setParentObj(m_baseObj);

            m_sendDateObj = new FontObj();
            m_sendDateObj.setTransXYZ(-54.0f, -38f, 0f);
            m_sendDateObj.setSize(20);
            m_sendDateObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
            m_sendDateObj.text(UserInfo.convertUtcUnixToJstStr(m_data.m_dateSend));
            m_sendDateObj.setPlacement(FontObj.PLACE.LEFT);
            m_sendDateObj.setParentObj(this);
            m_sendDateObj.setShadow(FontObj.SHADOW.EDGE);
            m_sendDateObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);
        }

        // The point display appears only on support rows whose point flag is 0. The free point
        // value comes from the friendship level table.
        if ((type == TYPE.F_LIST_SUPPORT) &&
            (m_data.m_pointFlag == 0))
        {
            m_pointFreeObj = new SS5AnimeObj();
            m_pointFreeObj.load("Graphics/UI/anim/preparation.bytes");
            m_pointFreeObj.changeSeq2(9, 0, false);
            m_pointFreeObj.setTransXYZ(164.0f, 38.0f, 0.0f);
            m_pointFreeObj.setParentObj(m_baseObj);

            m_pointFreeNumObj = new NumObj(3, 14.0f);
            m_pointFreeNumObj.load("Graphics/UI/anim/organization.bytes");
            m_pointFreeNumObj.setNumTransXYZ(188.0f, 39.0f, 0.0f);
            m_pointFreeNumObj.setNumSeq(8);
            m_pointFreeNumObj.setNum(DatabaseManager.getFriendshipLvFreePoint(m_data.m_fLevel), true);
            m_pointFreeNumObj.setParentObj(m_baseObj);

            // The pair point line is added only for friends, and it always shows 1.
            if (m_data.m_frend == 1)
            {
                m_pointPairObj = new SS5AnimeObj();
                m_pointPairObj.load("Graphics/UI/anim/preparation.bytes");
                m_pointPairObj.changeSeq2(9, 1, false);
                m_pointPairObj.setTransXYZ(164.0f, 8.0f, 0.0f);
                m_pointPairObj.setParentObj(m_baseObj);

                m_pointPairNumObj = new NumObj(3, 14.0f);
                m_pointPairNumObj.load("Graphics/UI/anim/organization.bytes");
                m_pointPairNumObj.setNumTransXYZ(188.0f, 9.0f, 0.0f);
                m_pointPairNumObj.setNumSeq(8);
                m_pointPairNumObj.setNum(1, true);
                m_pointPairNumObj.setParentObj(m_baseObj);
            }
        }


        // The UA element sits at the right end of the row; exec's 288-unit split decides when a
        // touch there reports "UA".
        m_uaObj = new FriendUAObj();
        m_uaObj.setTransXYZ(382.0f, -9.0f, 0.0f);
        m_uaObj.setup(m_data.m_uaSetData);
        m_uaObj.setParentObj(m_baseObj);

        if (m_data != null)
        {
            // The sort KP is the porter's KP plus the rider's KP, both taken from the database
            // with their level and bonus values.
            m_sortKP = DatabaseManager.getKpPorter(m_data.m_pID, m_data.m_pLevel, m_data.m_pKpAdd) +
                        DatabaseManager.getKpRider(m_data.m_rID, m_data.m_rLevel, m_data.m_rKpAdd);
            // Porter speed is divided by 100 for sorting. For example, a database value of 250
            // gives 2.5.
            m_sortSpeed = (float)DatabaseManager.getSpeedPorter(m_data.m_pID, m_data.m_pLevel, m_data.m_pSpdAdd) / 100.0f;
        }

        // Registers the row itself under the bare openID string, alongside the prefixed keys its
        // buttons use.
        regist(m_data.m_openID.ToString());
    }

    /// <summary>
    /// Removes the button registrations made in setup before the base class cleanup runs. It checks
    /// for null because each list type creates a different set of buttons.
    /// </summary>
    public override void exit()
    {
        if (m_decideButtonObj != null)
        {
            m_decideButtonObj.registOut();
        }

        if (m_cancelButtonObj != null)
        {
            m_cancelButtonObj.registOut();
        }

        base.exit();
    }

    /// <summary>
    /// Updates the children that exist, in a fixed order. exec calls this only when the row is
    /// inside the draw band. m_baseObj is not null-checked here because exec returns earlier when
    /// it is null.
    /// </summary>
    public void execObj()
    {
        m_baseObj.exec();
        if (m_friendIconObj != null)
        {
            m_friendIconObj.exec();
        }
        if (m_pairIconObj != null)
        {
            m_pairIconObj.exec();
        }
        if (m_newObj != null)
        {
            m_newObj.exec();
        }
        if (m_loginTitleObj != null)
        {
            m_loginTitleObj.exec();
        }
        if (m_sendTitleObj != null)
        {
            m_sendTitleObj.exec();
        }
        if (m_flvGaugeObj != null)
        {
            m_flvGaugeObj.exec();
        }
        if (m_flvGaugeFilterObj != null)
        {
            m_flvGaugeFilterObj.exec();
        }

        if (m_decideButtonObj != null)
        {
            m_decideButtonObj.exec();
        }
        if (m_cancelButtonObj != null)
        {
            m_cancelButtonObj.exec();
        }

        if (m_pointFreeObj != null)
        {
            m_pointFreeObj.exec();
        }
        if (m_pointPairObj != null)
        {
            m_pointPairObj.exec();
        }
        if (m_pointFreeNumObj != null)
        {
            m_pointFreeNumObj.exec();
        }
        if (m_pointPairNumObj != null)
        {
            m_pointPairNumObj.exec();
        }
        

        if (m_uaObj != null)
        {
            m_uaObj.exec();	
        }
        if (m_porterIconObj != null)
        {
            m_porterIconObj.exec();
        }
        if (m_riderIconObj != null)
        {
            m_riderIconObj.exec();
        }
        if (m_rankObj != null)
        {
            m_rankObj.exec();	
        }
        if (m_nameObj != null)
        {
            m_nameObj.exec();	
        }
        if (m_loginDateObj != null)
        {
            m_loginDateObj.exec();
        }
        if (m_sendDateObj != null)
        {
            m_sendDateObj.exec();
        }
        if (m_friendLvObj != null)
        {
            m_friendLvObj.exec();
        }
    }

    /// <summary>
    /// Renders nothing when the last exec culled the row.
    /// </summary>
    public override void draw()
    {
        if (m_drawFlag == false)
        {
            return;
        }
        // The gauge and its filter are drawn before the base frame, which is the reverse of their
        // order in execObj.
        if (m_flvGaugeObj != null)
        {
            m_flvGaugeObj.draw();
        }
        if (m_flvGaugeFilterObj != null)
        {
            m_flvGaugeFilterObj.draw();
        }
        if (m_baseObj != null)
        {
            m_baseObj.draw();
        }
        if (m_friendIconObj != null)
        {
            m_friendIconObj.draw();
        }
        if (m_pairIconObj != null)
        {
            m_pairIconObj.draw();
        }

        if (m_newObj != null)
        {
            m_newObj.draw();
        }

        if (m_loginTitleObj != null)
        {
            m_loginTitleObj.draw();
        }
        if (m_sendTitleObj != null)
        {
            m_sendTitleObj.draw();
        }

        if (m_decideButtonObj != null)
        {
            m_decideButtonObj.draw();
        }
        if (m_cancelButtonObj != null)
        {
            m_cancelButtonObj.draw();
        }

        if (m_pointFreeObj != null)
        {
            m_pointFreeObj.draw();
        }
        if (m_pointPairObj != null)
        {
            m_pointPairObj.draw();
        }
        if (m_pointFreeNumObj != null)
        {
            m_pointFreeNumObj.draw();
        }
        if (m_pointPairNumObj != null)
        {
            m_pointPairNumObj.draw();
        }


        if (m_uaObj != null)
        {
            m_uaObj.draw();
        }

        // The icons draw through drawIcon instead of draw.
        if (m_porterIconObj != null)
        {
            m_porterIconObj.drawIcon();
        }
        if (m_riderIconObj != null)
        {
            m_riderIconObj.drawIcon();
        }

        if (m_rankObj != null)
        {
            m_rankObj.draw();
        }
        if (m_nameObj != null)
        {
            m_nameObj.draw();
        }
        if (m_loginDateObj != null)
        {
            m_loginDateObj.draw();
        }
        if (m_sendDateObj != null)
        {
            m_sendDateObj.draw();
        }
        if (m_friendLvObj != null)
        {
            m_friendLvObj.draw();
        }
    }

    /// <summary>
    /// 圧下チェック
    /// </summary>
    /// <returns></returns>
    public override bool press()
    {
        // Reports the flag set by exec's hit-testing. It is true only during the frame in which a
        // hold or tap matched.
        return m_pressFlag;
    }

    /// <summary>
    /// 番号設定
    /// </summary>
    /// <param name="num">番号</param>
    public void setNumber(int num)
    {
        // This number is the middle field of every result string that exec builds.
        m_number = num;
    }

    /// <summary>
    /// 番号取得
    /// </summary>
    public int getNumber()
    {
        return m_number;
    }

    /// <summary>
    /// checkPressD
    /// </summary>
    public bool checkPressD()
    {
        // True when ButtonManager reports a press on the approve key for this openID. Only
        // received-request rows register that key.
        if (ButtonManager.checkPressKey("承認:" + m_data.m_openID.ToString(), true) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// checkPressC
    /// </summary>
    public bool checkPressC()
    {
        // Matches the reject key, which both received-request and sent-request rows register.
        if (ButtonManager.checkPressKey("拒否:" + m_data.m_openID.ToString(), true) == true)
        {
            return true;
        }
        return false;
    }

    /// <returns></returns>
    public bool checkPressRegistOut()
    {
        // Matches the unregister key, which only plain friend list rows register.
        if (ButtonManager.checkPressKey("登録解除:" + m_data.m_openID.ToString(), true) == true)
        {
            return true;
        }
        return false;
    }

    /// <returns></returns>
    public FriendData getData()
    {
        return m_data;
    }

    /// <summary>
    /// Get文字列
    /// </summary>
    /// <returns></returns>
    public string getReturnStr()
    {
        return m_returnStr;
    }

    public void changeSeq(int seq)
    {
    }

    /// <returns></returns>
    public int getFriend()
    {
        // Returns 1 only when the record's friend value is 1. A missing record or any other value
        // gives 0.
        if (m_data == null)
        {
            return 0;
        }
        if (m_data.m_frend == 1)
        {
            return 1;
        }
        return 0;
    }

    /// <returns></returns>
    public int getRegistID()
    {
        // Returns 0 when setup has not supplied a record.
        if (m_data == null)
        {
            return 0;
        }
        return m_data.m_registNum;
    }

    /// <returns></returns>
    public int getUserRank()
    {
        if (m_data == null)
        {
            return 0;
        }
        return m_data.m_rank;
    }

    /// <summary>
    /// 手に入った並び変え用KPを返す。
    /// </summary>
    /// <returns>KP</returns>
    public int getKP()
    {
        return m_sortKP;
    }

    /// <summary>
    /// 手に入った並び変え用速度を返す。
    /// </summary>
    /// <returns>速度</returns>
    public float getSpeed()
    {
        return m_sortSpeed;
    }

    /// <summary>
    /// 手に入った並び変え用、最終ログイン日時を返す。
    /// </summary>
    /// <returns>最終ログイン日時</returns>
    public long getLogin()
    {
        // Returns the raw last-login value from the record for sorting, or 0 when there is no
        // record.
        if (m_data == null)
        {
            return 0;
        }
        return m_data.m_date;
    }
}
