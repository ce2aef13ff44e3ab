/// <summary>
/// Builds and runs one panel showing a porter-and-rider pair: combined stats from OrgCalcParam,
/// names, skill texts, terrain marks, a five-cell capacity gauge and up to two item slots per side.
/// One of the setup overloads fills m_porter, m_rider and the slot counts. The parameterless
/// setup() then creates the child display objects, parented to this panel or to its base animation.
/// resetup repeats this from the stored team and run IDs, and setupGhostItem with updataGhostParam
/// later swaps in a ghost's items. Each frame, exec first turns a touch hold or release on an icon
/// or slot into m_returnStr, then advances the panel and its children; draw renders them in a fixed
/// call order. exec and draw index the slot arrays directly, so a setup overload must run before
/// either.
/// </summary>
public class OrganaizationDetailObj : FadeMoveObj
{
    /// <summary>
    /// Team and run indices passed to OrganaizationManager.getPair. They are also the first two
    /// fields of every string written to m_returnStr and part of the button controller's
    /// registration key.
    /// </summary>
    public int m_teamID;
    public int m_runID;
    /// <summary>
    /// Number of usable item slots on each side, copied from m_itemSlot. exec only hit-tests slot
    /// indices below it, and setup only draws empty frames below it. Because the item arrays hold
    /// two entries, a value above 2 makes the loops in setup(int, int) and resetup throw.
    /// </summary>
    public int m_itemSlotNumP;
    public int m_itemSlotNumR;
    public OrgPair m_orgPire;
    public BoxDataPorter m_porter;
    public BoxDataRider m_rider;
    /// <summary>
    /// Item IDs per slot, porter side in m_itemP and rider side in m_itemR. 0 marks an empty slot;
    /// any value above 0 is drawn as an item icon and passed to OrgCalcParam.
    /// </summary>
    public int[] m_itemP = new int[2];
    public int[] m_itemR = new int[2];
    public OrgCalcParam m_orgCalcParam;
    /// <summary>
    /// Counts frames the touch has been held while checkMinDrag(0, 16) reports false. It is reset
    /// to 0 when the touch is neither held nor released, or when the button controller is inactive.
    /// </summary>
    public int m_holdTime;
    /// <summary>
    /// Touch result for the current frame only, in the form "teamID,runID,TARGET,KIND". exec sets
    /// it back to null at its start, so checkTouchIcon returns null on frames with no hit.
    /// </summary>
    public string m_returnStr;

    protected SS5AnimeObj m_baseObj;
    protected SS5AnimeObj m_favorObj;
    protected IconSingleObj m_pIconObj;
    protected IconSingleObj m_rIconObj;
    /// <summary>
    /// Two-entry arrays per side, indexed by slot. A slot holds either an item icon or an empty
    /// frame (plus an optional touch effect), never both, and slots past the slot count hold
    /// neither.
    /// </summary>
    protected SS5AnimeObj[] m_pItemIconEmptyObj;
    protected SS5AnimeObj[] m_rItemIconEmptyObj;
    protected SS5AnimeObj[] m_pItemIconEmptyTouchObj;
    protected SS5AnimeObj[] m_rItemIconEmptyTouchObj;
    protected IconSingleObj[] m_pItemIconObj;
    protected IconSingleObj[] m_rItemIconObj;
    /// <summary>
    /// Five capacity gauge cells, rebuilt by setup and updataGhostParam. On each cell,
    /// changeSeq2(3, n) with n from 0 to 3 picks its look.
    /// </summary>
    protected System.Collections.Generic.List<SS5AnimeObj> m_capacityObj = new System.Collections.Generic.List<SS5AnimeObj>();
    protected SS5AnimeObj m_charaLockObj;
    protected TexObj m_charaFilterObj;
    protected OrgDetailAbilityObj m_abilityObj;
    protected MenuPRObj m_prObj;

    protected FontObj m_kpFontObj;
    protected FontObj m_speedFontObj;
    protected FontObj m_lvPFontObj;
    protected FontObj m_lvRFontObj;
    protected FontObj m_namePFontObj;
    protected FontObj m_nameRFontObj;
    protected FontObj m_charaExFontObj;
    protected FontObj m_skillNameFontObj;
    protected FontObj m_skillDistFontObj;
    protected FontObj m_skillExFontObj;
    protected FontObj m_landFontObj;
    protected FontObj m_seaFontObj;
    protected FontObj m_skyFontObj;

    /// <summary>
    /// Created on the first setup only and kept across resetup. exec skips touch handling while it
    /// reports inactive, and exit unregisters it.
    /// </summary>
    protected ButtonBaseObj m_buttonControllObj;

    public OrganaizationDetailObj()
    {
    }

    public override void init()
    {

    }

    /// <summary>
    /// Touch handling runs before anything else because it clears and may set m_returnStr, which
    /// checkTouchIcon returns.
    /// </summary>
    public override void exec()
    {
        m_returnStr = null;

        // The loop body runs once, ending at the final break. A break from an icon hit leaves
        // early, while a break from a slot hit only exits the for loop and then reaches that final
        // break.
        while (true)
        {
            // When the controller exists but is inactive, no touch is examined and the hold
            // counter restarts. A press that began during inactivity must therefore reach 10 fresh
            // frames.
            if (m_buttonControllObj != null && m_buttonControllObj.isActive() == false)
            {
                m_holdTime = 0;
                break;
            }

            if (StTouch.getHold(0) == true)
            {
                // The counter only advances while checkMinDrag(0, 16) is false; it is not reset
                // here when that check is true.
                if (StTouch.checkMinDrag(0, 16) == false)
                {
                    m_holdTime++;
                }
                // Fires on frames where the counter equals 10, which for a still press is its
                // tenth held frame.
                if (m_holdTime == 10)
                {
                    UnityEngine.Vector2 holdPos = StTouch.getHoldPos(0);
                    UnityEngine.Vector2 pos = new UnityEngine.Vector2();
                    if (m_pIconObj != null)
                    {
                        // The icon's centre is read from the m03 and m13 translation entries of
                        // its matrix, before this frame's fadeMoveExec, calcMatrix and child exec
                        // run. A hit needs the point strictly inside a 108-by-108 box around it.
                        pos.Set(m_pIconObj.getMatrix().m03, m_pIconObj.getMatrix().m13);
                        if (pos.x - 54 < holdPos.x && holdPos.x < pos.x + 54 &&
                            pos.y - 54 < holdPos.y && holdPos.y < pos.y + 54)
                        {
                            // Example: teamID 2 and runID 0 give "2,0,P,HOLD". The porter icon is
                            // tested before the rider icon, so the first match wins.
                            m_returnStr = m_teamID + "," + m_runID + "," + "P" + "," + "HOLD";
                            break;
                        }
                    }
                    if (m_rIconObj != null)
                    {
                        pos.Set(m_rIconObj.getMatrix().m03, m_rIconObj.getMatrix().m13);
                        if (pos.x - 54 < holdPos.x && holdPos.x < pos.x + 54 &&
                            pos.y - 54 < holdPos.y && holdPos.y < pos.y + 54)
                        {
                            m_returnStr = m_teamID + "," + m_runID + "," + "R" + "," + "HOLD";
                            break;
                        }
                    }
                    // Slot centres are derived from this panel's m_trans, not from the icon
                    // objects, and slots at or past the side's slot count are never tested. For i
                    // = 1 the porter slot centre is m_trans.x - 242 and the rider slot centre is
                    // m_trans.x + 340.
                    for (int i = 0; i < 2; i++)
                    {
                        if (i < m_itemSlotNumP)
                        {
                            // With m_trans.x = 0, porter slot 0 accepts x strictly between -384
                            // and -296, an 88-unit box from the ±44 bounds.
                            pos.Set(m_trans.x + -340 + (i * 98), m_trans.y + 42);
                            if (pos.x - 44 < holdPos.x && holdPos.x < pos.x + 44 &&
                                pos.y - 44 < holdPos.y && holdPos.y < pos.y + 44)
                            {
                                // Slot index 0 maps to tag PI1 and index 1 to PI2. Through the
                                // break, a porter hit on index i skips the rider test for the same
                                // i.
                                if (i == 0)
                                {
                                    m_returnStr = m_teamID + "," + m_runID + "," + "PI1" + "," + "HOLD";
                                }
                                else
                                {
                                    m_returnStr = m_teamID + "," + m_runID + "," + "PI2" + "," + "HOLD";
                                }
                                break;
                            }
                        }
                        if (i < m_itemSlotNumR)
                        {
                            // Rider slots sit 582 to the right of the porter slots: 242 versus
                            // -340 at each index.
                            pos.Set(m_trans.x + 242 + (i * 98), m_trans.y + 42);
                            if (pos.x - 44 < holdPos.x && holdPos.x < pos.x + 44 &&
                                pos.y - 44 < holdPos.y && holdPos.y < pos.y + 44)
                            {
                                if (i == 0)
                                {
                                    m_returnStr = m_teamID + "," + m_runID + "," + "RI1" + "," + "HOLD";
                                }
                                else
                                {
                                    m_returnStr = m_teamID + "," + m_runID + "," + "RI2" + "," + "HOLD";
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else if (StTouch.getRelease(0) == true && StTouch.checkMinDrag(0, 16) == false)
            {
                UnityEngine.Vector2 releasePos = StTouch.getReleasePos(0);
                UnityEngine.Vector2 pos = new UnityEngine.Vector2();
                if (m_pIconObj != null)
                {
                    pos.Set(m_pIconObj.getMatrix().m03, m_pIconObj.getMatrix().m13);
                    if (pos.x - 54 < releasePos.x && releasePos.x < pos.x + 54 &&
                        pos.y - 54 < releasePos.y && releasePos.y < pos.y + 54)
                    {
                        // Example: teamID 1 and runID 3 tapping the porter icon give "1,3,P,TRIG".
                        m_returnStr = m_teamID + "," + m_runID + "," + "P" + "," + "TRIG";
                        break;
                    }
                }
                if (m_rIconObj != null)
                {
                    pos.Set(m_rIconObj.getMatrix().m03, m_rIconObj.getMatrix().m13);
                    if (pos.x - 54 < releasePos.x && releasePos.x < pos.x + 54 &&
                        pos.y - 54 < releasePos.y && releasePos.y < pos.y + 54)
                    {
                        m_returnStr = m_teamID + "," + m_runID + "," + "R" + "," + "TRIG";
                        break;
                    }
                }
                // Same slot geometry as the hold branch: ±44 around m_trans plus (-340 + i * 98,
                // 42) for the porter and (242 + i * 98, 42) for the rider.
                for (int i = 0; i < 2; i++)
                {
                    if (i < m_itemSlotNumP)
                    {
                        pos.Set(m_trans.x + -340 + (i * 98), m_trans.y + 42);
                        if (pos.x - 44 < releasePos.x && releasePos.x < pos.x + 44 &&
                            pos.y - 44 < releasePos.y && releasePos.y < pos.y + 44)
                        {
                            if (i == 0)
                            {
                                m_returnStr = m_teamID + "," + m_runID + "," + "PI1" + "," + "TRIG";
                            }
                            else
                            {
                                m_returnStr = m_teamID + "," + m_runID + "," + "PI2" + "," + "TRIG";
                            }
                            break;
                        }
                    }
                    if (i < m_itemSlotNumR)
                    {
                        pos.Set(m_trans.x + 242 + (i * 98), m_trans.y + 42);
                        if (pos.x - 44 < releasePos.x && releasePos.x < pos.x + 44 &&
                            pos.y - 44 < releasePos.y && releasePos.y < pos.y + 44)
                        {
                            if (i == 0)
                            {
                                m_returnStr = m_teamID + "," + m_runID + "," + "RI1" + "," + "TRIG";
                            }
                            else
                            {
                                m_returnStr = m_teamID + "," + m_runID + "," + "RI2" + "," + "TRIG";
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Only a frame with neither hold nor release resets the counter, which separates
                // one press from the next.
                m_holdTime = 0;
            }
            break;
        }

        // The panel's own motion and matrix are updated here. The touch tests above already ran on
        // the values from before this update.
        fadeMoveExec();
        calcMatrix();

        if (m_prObj != null)
        {
            m_prObj.exec();
        }
        if (m_baseObj != null)
        {
            m_baseObj.exec();
        }
        if (m_favorObj != null)
        {
            m_favorObj.exec();
        }
        if (m_capacityObj != null)
        {
            for (int i = 0; i < m_capacityObj.Count; i++)
            {
                m_capacityObj[i].exec();
            }
        }
        if (m_pIconObj != null)
        {
            m_pIconObj.exec();
        }
        if (m_rIconObj != null)
        {
            m_rIconObj.exec();
        }
        // The six slot arrays are indexed without a null check on the arrays themselves, so exec
        // and draw need setup to have run; individual entries may be null.
        for (int i = 0; i < 2; i++)
        {
            if (m_pItemIconEmptyObj[i] != null)
            {
                m_pItemIconEmptyObj[i].exec();
            }
            if (m_rItemIconEmptyObj[i] != null)
            {
                m_rItemIconEmptyObj[i].exec();
            }
            if (m_pItemIconEmptyTouchObj[i] != null)
            {
                m_pItemIconEmptyTouchObj[i].exec();
            }
            if (m_rItemIconEmptyTouchObj[i] != null)
            {
                m_rItemIconEmptyTouchObj[i].exec();
            }
            if (m_pItemIconObj[i] != null)
            {
                m_pItemIconObj[i].exec();
            }
            if (m_rItemIconObj[i] != null)
            {
                m_rItemIconObj[i].exec();
            }
        }
        if (m_charaFilterObj != null)
        {
            m_charaFilterObj.exec();
        }
        if (m_charaLockObj != null)
        {
            m_charaLockObj.exec();
        }
        if (m_abilityObj != null)
        {
            m_abilityObj.exec();
        }
        if (m_kpFontObj != null)
        {
            m_kpFontObj.exec();
        }
        if (m_speedFontObj != null)
        {
            m_speedFontObj.exec();
        }
        if (m_lvPFontObj != null)
        {
            m_lvPFontObj.exec();
        }
        if (m_lvRFontObj != null)
        {
            m_lvRFontObj.exec();
        }
        if (m_namePFontObj != null)
        {
            m_namePFontObj.exec();
        }
        if (m_nameRFontObj != null)
        {
            m_nameRFontObj.exec();
        }
        if (m_charaExFontObj != null)
        {
            m_charaExFontObj.exec();
        }
        if (m_skillNameFontObj != null)
        {
            m_skillNameFontObj.exec();
        }
        if (m_skillDistFontObj != null)
        {
            m_skillDistFontObj.exec();
        }
        if (m_skillExFontObj != null)
        {
            m_skillExFontObj.exec();
        }
        if (m_landFontObj != null)
        {
            m_landFontObj.exec();
        }
        if (m_seaFontObj != null)
        {
            m_seaFontObj.exec();
        }
        if (m_skyFontObj != null)
        {
            m_skyFontObj.exec();
        }
    }

    /// <summary>
    /// Draws in call order: background, favor mark, capacity cells, both character icons, item
    /// slots, ability, texts, then the filter and lock, and the PR object last.
    /// </summary>
    public override void draw()
    {
        if (m_baseObj != null)
        {
            m_baseObj.draw();
        }
        if (m_favorObj != null)
        {
            m_favorObj.draw();
        }
        if (m_capacityObj != null)
        {
            for (int i = 0; i < m_capacityObj.Count; i++)
            {
                m_capacityObj[i].draw();
            }
        }
        // Both icons draw their drawIcon layer before either draws drawCommon, so neither icon's
        // common layer comes before the other icon's body.
        if (m_pIconObj != null)
        {
            m_pIconObj.drawIcon();
        }
        if (m_rIconObj != null)
        {
            m_rIconObj.drawIcon();
        }
        if (m_pIconObj != null)
        {
            m_pIconObj.drawCommon();
        }
        if (m_rIconObj != null)
        {
            m_rIconObj.drawCommon();
        }
        for (int i = 0; i < 2; i++)
        {
            if (m_pItemIconEmptyObj[i] != null)
            {
                m_pItemIconEmptyObj[i].draw();
            }
            if (m_rItemIconEmptyObj[i] != null)
            {
                m_rItemIconEmptyObj[i].draw();
            }
            if (m_pItemIconEmptyTouchObj[i] != null)
            {
                m_pItemIconEmptyTouchObj[i].draw();
            }
            if (m_rItemIconEmptyTouchObj[i] != null)
            {
                m_rItemIconEmptyTouchObj[i].draw();
            }
            // Item icons use only drawIcon; drawCommon is not called for them here.
            if (m_pItemIconObj[i] != null)
            {
                m_pItemIconObj[i].drawIcon();
            }
            if (m_rItemIconObj[i] != null)
            {
                m_rItemIconObj[i].drawIcon();
            }
        }
        if (m_abilityObj != null)
        {
            m_abilityObj.drawIcon();
        }
        if (m_kpFontObj != null)
        {
            m_kpFontObj.draw();
        }
        if (m_speedFontObj != null)
        {
            m_speedFontObj.draw();
        }
        if (m_lvPFontObj != null)
        {
            m_lvPFontObj.draw();
        }
        if (m_lvRFontObj != null)
        {
            m_lvRFontObj.draw();
        }
        if (m_namePFontObj != null)
        {
            m_namePFontObj.draw();
        }
        if (m_nameRFontObj != null)
        {
            m_nameRFontObj.draw();
        }
        if (m_charaExFontObj != null)
        {
            m_charaExFontObj.draw();
        }
        if (m_skillNameFontObj != null)
        {
            m_skillNameFontObj.draw();
        }
        if (m_skillDistFontObj != null)
        {
            m_skillDistFontObj.draw();
        }
        if (m_skillExFontObj != null)
        {
            m_skillExFontObj.draw();
        }
        if (m_landFontObj != null)
        {
            m_landFontObj.draw();
        }
        if (m_seaFontObj != null)
        {
            m_seaFontObj.draw();
        }
        if (m_skyFontObj != null)
        {
            m_skyFontObj.draw();
        }
        if (m_charaFilterObj != null)
        {
            m_charaFilterObj.draw();
        }
        if (m_charaLockObj != null)
        {
            m_charaLockObj.draw();
        }
        if (m_prObj != null)
        {
            m_prObj.draw();
        }
    }

    /// <summary>
    /// Base exit runs first, then the controller registered in setup is unregistered. The field
    /// keeps its reference afterward, so a later setup does not register it again.
    /// </summary>
    public override void exit()
    {
        base.exit();

        if (m_buttonControllObj != null)
        {
            m_buttonControllObj.registOut();
        }
    }

    /// <summary>
    /// Loads the live pair for teamID and runID and copies its item IDs before building the
    /// display. Entries at or past the slot count keep earlier values; resetup clears both arrays
    /// first.
    /// </summary>
    public void setup(int teamID, int runID)
    {
        m_teamID = teamID;
        m_runID = runID;

        // OrganaizationManager.getPair supplies box numbers for the porter, rider and each item
        // slot. The porter and rider are resolved from them before their slot counts are read.
        m_orgPire = OrganaizationManager.getPair(m_teamID, m_runID);
        m_porter = BoxManager.getPorterBoxID(m_orgPire.m_pBoxNum);
        m_rider = BoxManager.getRiderBoxID(m_orgPire.m_rBoxNum);
        m_itemSlotNumP = m_porter.m_itemSlot;
        m_itemSlotNumR = m_rider.m_itemSlot;

        BoxDataItem itemP = null;
        for (int i = 0; i < m_itemSlotNumP; i++)
        {
            m_itemP[i] = 0;
            // An item box number that BoxManager.getItemBoxID resolves to null leaves the slot at
            // 0, which setup draws as empty.
            itemP = BoxManager.getItemBoxID(m_orgPire.m_pItemBoxNum[i]);
            if (itemP != null)
            {
                m_itemP[i] = itemP.m_id;
            }
        }
        for (int i = 0; i < m_itemSlotNumR; i++)
        {
            m_itemR[i] = 0;
            itemP = BoxManager.getItemBoxID(m_orgPire.m_rItemBoxNum[i]);
            if (itemP != null)
            {
                m_itemR[i] = itemP.m_id;
            }
        }

        setup();
    }

    /// <summary>
    /// Uses the friend's dummy porter and rider. m_orgPire is not loaded, and m_itemP and m_itemR
    /// keep their current contents, which are all zero on a fresh panel.
    /// </summary>
    public void setup(int teamID, int runID, FriendData fdata)
    {
        m_teamID = teamID;
        m_runID = runID;
        m_porter = fdata.getDummyBoxPorter();
        m_rider = fdata.getDummyBoxRider();
        m_itemSlotNumP = m_porter.m_itemSlot;
        m_itemSlotNumR = m_rider.m_itemSlot;

        setup();
    }

    /// <summary>
    /// Takes a porter and rider directly, and m_runID keeps its previous value for the controller
    /// key and touch strings. Both arguments are dereferenced for their slot counts, so null here
    /// throws before setup() can fall back.
    /// </summary>
    public void setup(int teamID, BoxDataPorter porter, BoxDataRider rider)
    {
        m_teamID = teamID;
        m_porter = porter;
        m_rider = rider;
        m_itemSlotNumP = m_porter.m_itemSlot;
        m_itemSlotNumR = m_rider.m_itemSlot;

        setup();
    }

    /// <summary>
    /// Builds every display object from m_porter, m_rider, m_itemP and m_itemR, which the overloads
    /// above set first. Calling it again replaces the objects, except the button controller, which
    /// is created only once.
    /// </summary>
    public void setup()
    {
        // Places the panel at (0, -340, 0) every time setup runs, so resetup also moves it back
        // there.
        setTransTopXYZ(0, -340, 0);

        // Falls back to box entry 0 only when setup() is called directly with a null field,
        // because the overloads read m_itemSlot from both before reaching here.
        if (m_porter == null)
        {
            m_porter = BoxManager.getPorter(0);
        }
        if (m_rider == null)
        {
            m_rider = BoxManager.getRider(0);
        }

        // These stat values are inputs for OrgCalcParam: kp1, kp2 and speed are passed in, and
        // every displayed stat is then replaced by its result. Speed is scaled by 1/100, so a
        // database value of 250 enters as 2.50.
        int kp1 = DatabaseManager.getKpPorter(m_porter.m_id, m_porter.m_lv, m_porter.m_plusKP);
        int kp2 = DatabaseManager.getKpRider(m_rider.m_id, m_rider.m_lv, m_rider.m_plusKP);
        int kp = kp1 + kp2;
        float speed = DatabaseManager.getSpeedPorter(m_porter.m_id, m_porter.m_lv, m_porter.m_plusSpeed) / 100.0f;
        int capacity = m_porter.m_mdata.m_maxaMount;
        int weight = m_rider.m_mdata.m_weight;
        int landTerrain = m_porter.m_mdata.m_land;
        int seaTerrain = m_porter.m_mdata.m_sea;
        int skyTerrain = m_porter.m_mdata.m_sky;

        SkillData skill1 = DatabaseManager.getSkillData(m_porter.m_mdata.m_characteristic);
        SkillData skill2 = DatabaseManager.getSkillData(m_rider.m_mdata.m_skill);

        // Item IDs are gathered interleaved as porter 0, rider 0, porter 1, rider 1, skipping
        // zeros. Porter items {5, 0} and rider items {7, 9} give [5, 7, 9].
        System.Collections.Generic.List<int> itemIDList = new System.Collections.Generic.List<int>();
        for (int i = 0; i < 2; i++)
        {
            if (m_itemP[i] > 0)
            {
                itemIDList.Add(m_itemP[i]);
            }
            if (m_itemR[i] > 0)
            {
                itemIDList.Add(m_itemR[i]);
            }
        }

        OrgCalcParam orgCalcParam = new OrgCalcParam();
        orgCalcParam.init();
        // Weather and terrain from the first MapData entries are applied only when
        // OrganaizationManager.m_mode is 1; otherwise OrgCalcParam keeps what init set.
        if (OrganaizationManager.m_mode == 1)
        {
            orgCalcParam.setWeather(MapData.m_weather[0]);
            orgCalcParam.setTerrain(MapData.m_terrain[0]);
        }
        // The favor flag passed to OrgCalcParam is true only for porter ability state 2, the same
        // state that skips the dimming filter below.
        bool favorFlag = false;
        if (m_porter.getAbilityState() == 2)
        {
            favorFlag = true;
        }
        orgCalcParam.setup(m_porter.m_id, m_rider.m_id, kp1, kp2, speed, favorFlag, m_rider.getAbilityList(true), itemIDList);

        kp = orgCalcParam.m_totalKp;
        speed = orgCalcParam.m_totalSpeed;
        capacity = orgCalcParam.m_mount;
        weight = orgCalcParam.m_weight;
        landTerrain = orgCalcParam.m_land;
        seaTerrain = orgCalcParam.m_sea;
        skyTerrain = orgCalcParam.m_sky;


        // The skill texts hold escaped line breaks as literal backslash sequences. The
        // four-character backslash-r-backslash-n form is replaced before the backslash-n form; in
        // the other order, a literal backslash-r would be left in front of each break.
        string baseStr1 = skill1.m_inst.Replace("\\r\\n", "\n");
        baseStr1 = baseStr1.Replace("\\n", "\n");
        string baseStr2 = skill2.m_inst.Replace("\\r\\n", "\n");
        baseStr2 = baseStr2.Replace("\\n", "\n");
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/organization_detail.bytes");
        m_baseObj.setTransXYZ(0, 0, 0);
        m_baseObj.changeSeq(0, false);
        m_baseObj.setParentObj(this);

        m_favorObj = new SS5AnimeObj();
        m_favorObj.load("Graphics/UI/anim/organization.bytes");
        m_favorObj.setTransXYZ(-208, 168, 0);
        m_favorObj.changeSeq2(12, 0, false);
        m_favorObj.setParentObj(this);
        // The favor sequence switches to index 1 when the rider's favor matches either of the
        // porter's first two types, so m_type needs at least two entries.
        if (m_porter.m_mdata.m_type[0] == m_rider.m_mdata.m_favor ||
            m_porter.m_mdata.m_type[1] == m_rider.m_mdata.m_favor)
        {
            m_favorObj.changeSeq2(12, 1, false);
        }

        // The porter icon sits at x -462 and the rider icon at 462. exec hit-tests each within 54
        // of its matrix position.
        m_pIconObj = new IconSingleObj();
        m_pIconObj.setTransXYZ(-462, 40, 0);
        m_pIconObj.setupP(m_porter);
        m_pIconObj.setParentObj(this);

        m_rIconObj = new IconSingleObj();
        m_rIconObj.setTransXYZ(462, 40, 0);
        m_rIconObj.setupR(m_rider);
        m_rIconObj.setParentObj(this);

        m_prObj = new MenuPRObj();
        m_prObj.setTransXYZ(0, -16, 0);
        m_prObj.setup(m_porter.m_id, m_rider.m_id, false);
        m_prObj.setParentObj(this);

        m_kpFontObj = new FontObj();
        m_kpFontObj.setTransXYZ(-434, 130, 0);
        m_kpFontObj.setParentObj(this);
        m_kpFontObj.setSize(22);
        m_kpFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_kpFontObj.text(kp.ToString());
        m_kpFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_kpFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_kpFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_speedFontObj = new FontObj();
        m_speedFontObj.setTransXYZ(-434, 170, 0);
        m_speedFontObj.setParentObj(this);
        m_speedFontObj.setSize(22);
        m_speedFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        // Speed is shown with two decimals, so 2.5 displays as 2.50.
        m_speedFontObj.text(speed.ToString("0.00"));
        m_speedFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_speedFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_speedFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_namePFontObj = new FontObj();
        m_namePFontObj.setTransXYZ(-506, -56, 0);
        m_namePFontObj.setParentObj(this);
        m_namePFontObj.setSize(24);
        m_namePFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_namePFontObj.text(m_porter.m_mdata.m_name);
        m_namePFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_namePFontObj.setStrWidthLimit(468);
        m_namePFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_namePFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_nameRFontObj = new FontObj();
        m_nameRFontObj.setTransXYZ(38, -56, 0);
        m_nameRFontObj.setParentObj(this);
        m_nameRFontObj.setSize(24);
        m_nameRFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_nameRFontObj.text(m_rider.m_mdata.m_name);
        m_nameRFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_nameRFontObj.setStrWidthLimit(468);
        m_nameRFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_nameRFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_charaExFontObj = new FontObj();
        m_charaExFontObj.setTransXYZ(-504, -127, 0);
        m_charaExFontObj.setParentObj(this);
        m_charaExFontObj.setSize(20);
        m_charaExFontObj.setSpaceOffsetY(6.0f);
        m_charaExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_charaExFontObj.text(baseStr1);
        m_charaExFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_charaExFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_charaExFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        // The ability state decides two overlays: every state but 2 gets a half-transparent black
        // rectangle, and states 0 and 3 also get the lock animation. For example, state 1 gets
        // only the rectangle and state 2 gets neither.
        int state = 0;
        if (m_porter != null)
        {
            state = m_porter.getAbilityState();
        }

        m_charaFilterObj = null;
        if (state != 2)
        {
            // A 1x1 white texture is scaled to 472 by 62 and tinted black at alpha 0.5 to make the
            // rectangle. It is parented to m_baseObj rather than to the panel, as is the lock.
            m_charaFilterObj = new TexObj();
            m_charaFilterObj.load("Graphics/Image/white01.png");
            m_charaFilterObj.setSize(1, 1);
            m_charaFilterObj.setTransXYZ(-270, -146, 0);
            m_charaFilterObj.setScaleXYZ(472, 62, 0);
            m_charaFilterObj.setCentering(true);
            m_charaFilterObj.setColor(0.0f, 0.0f, 0.0f, 0.5f);
            m_charaFilterObj.setParentObj(m_baseObj);
        }
        m_charaLockObj = null;
        if (state == 0 || state == 3)
        {
            m_charaLockObj = new SS5AnimeObj();
            m_charaLockObj.load("Graphics/UI/anim/detail.bytes");
            m_charaLockObj.changeSeq(29, false);
            m_charaLockObj.setTransXYZ(-40, -174, 0);
            m_charaLockObj.setParentObj(m_baseObj);
        }

        m_skillNameFontObj = new FontObj();
        m_skillNameFontObj.setTransXYZ(126, -96, 0);
        m_skillNameFontObj.setParentObj(this);
        m_skillNameFontObj.setSize(24);
        m_skillNameFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_skillNameFontObj.text(skill2.m_name);
        m_skillNameFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_skillNameFontObj.setStrWidthLimit(208);
        m_skillNameFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_skillNameFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        // The shown skill distance drops by 10 per rider skill level above 1. reqDist 300 at skill
        // level 3 gives 300 - 20 = 280, shown as "280m".
        int dist = skill2.m_reqDist - (m_rider.m_skillLv - 1) * 10;
        m_skillDistFontObj = new FontObj();
        m_skillDistFontObj.setTransXYZ(438, -95, 0);
        m_skillDistFontObj.setParentObj(this);
        m_skillDistFontObj.setSize(24);
        m_skillDistFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_skillDistFontObj.text(dist.ToString() + "m");
        m_skillDistFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_skillDistFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_skillDistFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        m_skillExFontObj = new FontObj();
        m_skillExFontObj.setTransXYZ(44, -127, 0);
        m_skillExFontObj.setParentObj(this);
        m_skillExFontObj.setSize(20);
        m_skillExFontObj.setSpaceOffsetY(6.0f);
        m_skillExFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_skillExFontObj.text(baseStr2);
        m_skillExFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_skillExFontObj.setShadow(FontObj.SHADOW.EDGE);
        m_skillExFontObj.setShadowColor(0.0f, 0.0f, 0.0f, 1.0f);

        // Terrain ratings from OrgCalcParam index this four-entry table, so they must lie between
        // 0 and 3; 0 shows the first mark and 3 the last.
        string[] iconStr = new string[4] { "×", "△", "○", "◎" };
        m_landFontObj = new FontObj();
        m_landFontObj.setTransXYZ(332, 172, 0);
        m_landFontObj.setParentObj(this);
        m_landFontObj.setSize(18);
        m_landFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_landFontObj.text(iconStr[landTerrain]);
        m_landFontObj.setPlacement(FontObj.PLACE.CENTER);

        m_seaFontObj = new FontObj();
        m_seaFontObj.setTransXYZ(392, 172, 0);
        m_seaFontObj.setParentObj(this);
        m_seaFontObj.setSize(18);
        m_seaFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_seaFontObj.text(iconStr[seaTerrain]);
        m_seaFontObj.setPlacement(FontObj.PLACE.CENTER);

        m_skyFontObj = new FontObj();
        m_skyFontObj.setTransXYZ(457, 172, 0);
        m_skyFontObj.setParentObj(this);
        m_skyFontObj.setSize(18);
        m_skyFontObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        m_skyFontObj.text(iconStr[skyTerrain]);
        m_skyFontObj.setPlacement(FontObj.PLACE.CENTER);

        // All five cells start at sequence 3. The first capacity cells switch to 0, then the first
        // weight cells switch to 1 inside capacity or 2 beyond it. With capacity 3 and weight 4
        // the cells read 1, 1, 1, 2, 3. Capacity or weight above 5 makes the list indexer throw.
        SS5AnimeObj capaspo = null;
        m_capacityObj = new System.Collections.Generic.List<SS5AnimeObj>();
        for (int i = 0; i < 5; i++)
        {
            capaspo = new SS5AnimeObj();
            capaspo.load("Graphics/UI/anim/organization.bytes");
            capaspo.changeSeq2(3, 3, false);
            capaspo.setTransXYZ(-280 + (i * 21), 128, 0);
            capaspo.setParentObj(this);
            m_capacityObj.Add(capaspo);
        }
        for (int i = 0; i < capacity; i++)
        {
            m_capacityObj[i].changeSeq2(3, 0, false);
        }
        for (int i = 0; i < weight; i++)
        {
            if (capacity > i)
            {
                m_capacityObj[i].changeSeq2(3, 1, false);
            }
            else
            {
                m_capacityObj[i].changeSeq2(3, 2, false);
            }
        }

        m_pItemIconEmptyObj = new SS5AnimeObj[2];
        m_rItemIconEmptyObj = new SS5AnimeObj[2];
        m_pItemIconEmptyTouchObj = new SS5AnimeObj[2];
        m_rItemIconEmptyTouchObj = new SS5AnimeObj[2];
        m_pItemIconObj = new IconSingleObj[2];
        m_rItemIconObj = new IconSingleObj[2];
        // Per slot, an item ID above 0 gets a 0.8-scale item icon; otherwise a slot below the slot
        // count gets an empty frame, and slots beyond it get nothing. Item icons and frames share
        // the position (-340 + i * 98, 26) relative to the panel.
        for (int i = 0; i < 2; i++)
        {
            m_pItemIconEmptyObj[i] = null;
            m_pItemIconEmptyTouchObj[i] = null;
            m_pItemIconObj[i] = null;
            if (m_itemP[i] > 0)
            {
                m_pItemIconObj[i] = new IconSingleObj();
                m_pItemIconObj[i].setTransXYZ(-340 + (i * 98), 26, 0);
                m_pItemIconObj[i].setScaleXYZ(0.8f, 0.8f, 1);
                m_pItemIconObj[i].setupItem(m_itemP[i]);
                m_pItemIconObj[i].setParentObj(this);
            }
            else
            {
                if (m_itemSlotNumP > i)
                {
                    m_pItemIconEmptyObj[i] = new SS5AnimeObj();
                    m_pItemIconEmptyObj[i].load("Graphics/UI/anim/preparation.bytes");
                    m_pItemIconEmptyObj[i].setTransXYZ(-340 + (i * 98), 26, 0);
                    m_pItemIconEmptyObj[i].changeSeq2(12, 2, false);
                    m_pItemIconEmptyObj[i].setParentObj(this);

                    // The touch effect over an empty slot is added only when the detail screen
                    // type is MY_PR_ORG or MY_PR_PRE.
                    if (OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_ORG ||
                        OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_PRE)
                    {
                        //タッチエフェクト
                        m_pItemIconEmptyTouchObj[i] = new SS5AnimeObj();
                        m_pItemIconEmptyTouchObj[i].load("Graphics/UI/anim/organization.bytes");
                        m_pItemIconEmptyTouchObj[i].setTransXYZ(-340 + (i * 98), 26, 0);
                        m_pItemIconEmptyTouchObj[i].changeSeq2(2, 2, false);
                        m_pItemIconEmptyTouchObj[i].setParentObj(this);
                    }
                }
            }
        }
        // The rider side mirrors the porter side at x 242 + i * 98. m_rItemIconEmptyTouchObj
        // entries are not set to null here and rely on the freshly allocated array.
        for (int i = 0; i < 2; i++)
        {
            m_rItemIconEmptyObj[i] = null;
            m_rItemIconObj[i] = null;
            if (m_itemR[i] > 0)
            {
                m_rItemIconObj[i] = new IconSingleObj();
                m_rItemIconObj[i].setTransXYZ(242 + (i * 98), 26, 0);
                m_rItemIconObj[i].setScaleXYZ(0.8f, 0.8f, 1);
                m_rItemIconObj[i].setupItem(m_itemR[i]);
                m_rItemIconObj[i].setParentObj(this);
            }
            else
            {
                if (m_itemSlotNumR > i)
                {
                    m_rItemIconEmptyObj[i] = new SS5AnimeObj();
                    m_rItemIconEmptyObj[i].load("Graphics/UI/anim/preparation.bytes");
                    m_rItemIconEmptyObj[i].setTransXYZ(242 + (i * 98), 26, 0);
                    m_rItemIconEmptyObj[i].changeSeq2(12, 2, false);
                    m_rItemIconEmptyObj[i].setParentObj(this);

                    if (OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_ORG ||
                        OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.MY_PR_PRE)
                    {
                        //タッチエフェクト
                        m_rItemIconEmptyTouchObj[i] = new SS5AnimeObj();
                        m_rItemIconEmptyTouchObj[i].load("Graphics/UI/anim/organization.bytes");
                        m_rItemIconEmptyTouchObj[i].setTransXYZ(242 + (i * 98), 26, 0);
                        m_rItemIconEmptyTouchObj[i].changeSeq2(2, 2, false);
                        m_rItemIconEmptyTouchObj[i].setParentObj(this);
                    }
                }
            }
        }

        // The controller is registered once under a key that joins teamID, runID and a fixed
        // suffix with no separator. So teamID 1 with runID 12 and teamID 11 with runID 2 both
        // start with "112".
        if (m_buttonControllObj == null)
        {
            m_buttonControllObj = new ButtonBaseObj();
            m_buttonControllObj.regist(m_teamID.ToString() + m_runID.ToString() + "編成詳細");
        }

        // The ability object is built from the rider, and checkTouchAbility and getTouchAbilityStr
        // forward to it.
        m_abilityObj = new OrgDetailAbilityObj();
        m_abilityObj.setTransXYZ(296, 132, 0);
        m_abilityObj.setScaleXYZ(0.6f, 0.6f, 1);
        m_abilityObj.setup(m_rider);
        m_abilityObj.setParentObj(this);
    }

    /// <summary>
    /// Reloads the pair for the stored teamID and runID, then rebuilds the display through setup().
    /// Both item arrays are cleared first, so a slot beyond the new slot count reads as empty.
    /// </summary>
    public void resetup()
    {
        m_orgPire = OrganaizationManager.getPair(m_teamID, m_runID);
        m_porter = BoxManager.getPorterBoxID(m_orgPire.m_pBoxNum);
        m_rider = BoxManager.getRiderBoxID(m_orgPire.m_rBoxNum);
        m_itemSlotNumP = m_porter.m_itemSlot;
        m_itemSlotNumR = m_rider.m_itemSlot;

        BoxDataItem itemP = null;
        System.Array.Clear(m_itemP, 0, m_itemP.Length);
        System.Array.Clear(m_itemR, 0, m_itemR.Length);
        for (int i = 0; i < m_itemSlotNumP; i++)
        {
            m_itemP[i] = 0;
            itemP = BoxManager.getItemBoxID(m_orgPire.m_pItemBoxNum[i]);
            if (itemP != null)
            {
                m_itemP[i] = itemP.m_id;
            }
        }
        for (int i = 0; i < m_itemSlotNumR; i++)
        {
            m_itemR[i] = 0;
            itemP = BoxManager.getItemBoxID(m_orgPire.m_rItemBoxNum[i]);
            if (itemP != null)
            {
                m_itemR[i] = itemP.m_id;
            }
        }

        setup();
    }

    /// <summary>
    /// Returns the string built by the latest exec, or null when that frame had no hold or tap on
    /// an icon or slot.
    /// </summary>
    public string checkTouchIcon()
    {
        return m_returnStr;
    }

    /// <summary>
    /// Returns false before setup has created the ability object.
    /// </summary>
    public bool checkTouchAbility()
    {
        if (m_abilityObj == null)
        {
            return false;
        }

        return m_abilityObj.checkTouchAbility();
    }

    /// <summary>
    /// Returns null before setup has created the ability object; otherwise it returns the ability
    /// object's string.
    /// </summary>
    public string getTouchAbilityStr()
    {
        if (m_abilityObj == null)
        {
            return null;
        }

        return m_abilityObj.getTouchAbilityStr();
    }

    /// <summary>
    /// Rebuilds the item slots from the ghost's item IDs instead of m_itemP and m_itemR, then
    /// recalculates stats. Slot counts come from the last setup, so it must follow one, and no
    /// touch effects are added for empty slots. A null argument leaves everything unchanged.
    /// </summary>
    public void setupGhostItem(GhostUserData gud)
    {
        if (gud == null)
        {
            return;
        }

        m_pItemIconEmptyObj = new SS5AnimeObj[2];
        m_rItemIconEmptyObj = new SS5AnimeObj[2];
        m_pItemIconEmptyTouchObj = new SS5AnimeObj[2];
        m_rItemIconEmptyTouchObj = new SS5AnimeObj[2];
        m_pItemIconObj = new IconSingleObj[2];
        m_rItemIconObj = new IconSingleObj[2];
        for (int i = 0; i < 2; i++)
        {
            m_pItemIconEmptyObj[i] = null;
            m_pItemIconEmptyTouchObj[i] = null;
            m_pItemIconObj[i] = null;
            if (gud.m_gdata.m_pdata.m_itemID[i] > 0)
            {
                m_pItemIconObj[i] = new IconSingleObj();
                m_pItemIconObj[i].setTransXYZ(-340 + (i * 98), 26, 0);
                m_pItemIconObj[i].setScaleXYZ(0.8f, 0.8f, 1);
                m_pItemIconObj[i].setupItem(gud.m_gdata.m_pdata.m_itemID[i]);
                m_pItemIconObj[i].setParentObj(this);
            }
            else
            {
                if (m_itemSlotNumP > i)
                {
                    m_pItemIconEmptyObj[i] = new SS5AnimeObj();
                    m_pItemIconEmptyObj[i].load("Graphics/UI/anim/preparation.bytes");
                    m_pItemIconEmptyObj[i].setTransXYZ(-340 + (i * 98), 26, 0);
                    m_pItemIconEmptyObj[i].changeSeq2(12, 2, false);
                    m_pItemIconEmptyObj[i].setParentObj(this);
                }
            }
        }
        for (int i = 0; i < 2; i++)
        {
            m_rItemIconEmptyObj[i] = null;
            m_rItemIconObj[i] = null;
            if (gud.m_gdata.m_rdata.m_itemID[i] > 0)
            {
                m_rItemIconObj[i] = new IconSingleObj();
                m_rItemIconObj[i].setTransXYZ(242 + (i * 98), 26, 0);
                m_rItemIconObj[i].setScaleXYZ(0.8f, 0.8f, 1);
                m_rItemIconObj[i].setupItem(gud.m_gdata.m_rdata.m_itemID[i]);
                m_rItemIconObj[i].setParentObj(this);
            }
            else
            {
                if (m_itemSlotNumR > i)
                {
                    m_rItemIconEmptyObj[i] = new SS5AnimeObj();
                    m_rItemIconEmptyObj[i].load("Graphics/UI/anim/preparation.bytes");
                    m_rItemIconEmptyObj[i].setTransXYZ(242 + (i * 98), 26, 0);
                    m_rItemIconEmptyObj[i].changeSeq2(12, 2, false);
                    m_rItemIconEmptyObj[i].setParentObj(this);
                }
            }
        }

        updataGhostParam(gud);
    }

    /// <summary>
    /// Recomputes stats the same way setup does but with the ghost's item IDs, and rewrites the
    /// existing stat and terrain texts instead of recreating them, so setup must have run first.
    /// Weather and terrain apply when the detail screen type is GHOST_PR, not based on
    /// OrganaizationManager.m_mode.
    /// </summary>
    public void updataGhostParam(GhostUserData gud)
    {
        if (gud == null)
        {
            return;
        }

        // As in setup, these base values only feed OrgCalcParam; the displayed numbers are its
        // results.
        int kp1 = DatabaseManager.getKpPorter(m_porter.m_id, m_porter.m_lv, m_porter.m_plusKP);
        int kp2 = DatabaseManager.getKpRider(m_rider.m_id, m_rider.m_lv, m_rider.m_plusKP);
        int kp = kp1 + kp2;
        float speed = DatabaseManager.getSpeedPorter(m_porter.m_id, m_porter.m_lv, m_porter.m_plusSpeed) / 100.0f;
        int capacity = m_porter.m_mdata.m_maxaMount;
        int weight = m_rider.m_mdata.m_weight;
        int landTerrain = m_porter.m_mdata.m_land;
        int seaTerrain = m_porter.m_mdata.m_sea;
        int skyTerrain = m_porter.m_mdata.m_sky;

        SkillData skill1 = DatabaseManager.getSkillData(m_porter.m_mdata.m_characteristic);
        SkillData skill2 = DatabaseManager.getSkillData(m_rider.m_mdata.m_skill);

        System.Collections.Generic.List<int> itemIDList = new System.Collections.Generic.List<int>();
        // Ghost item IDs are gathered in the same interleaved order as in setup: porter 0, rider
        // 0, porter 1, rider 1.
        for (int i = 0; i < 2; i++)
        {
            if (gud.m_gdata.m_pdata.m_itemID[i] > 0)
            {
                itemIDList.Add(gud.m_gdata.m_pdata.m_itemID[i]);
            }
            if (gud.m_gdata.m_rdata.m_itemID[i] > 0)
            {
                itemIDList.Add(gud.m_gdata.m_rdata.m_itemID[i]);
            }
        }

        OrgCalcParam orgCalcParam = new OrgCalcParam();
        orgCalcParam.init();
        if (OrganaizationDetailSceneManager.m_detailType == OrganaizationDetailSceneManager.TYPE.GHOST_PR)
        {
            orgCalcParam.setWeather(MapData.m_weather[0]);
            orgCalcParam.setTerrain(MapData.m_terrain[0]);
        }
        bool favorFlag = false;
        if (m_porter.getAbilityState() == 2)
        {
            favorFlag = true;
        }
        orgCalcParam.setup(m_porter.m_id, m_rider.m_id, kp1, kp2, speed, favorFlag, m_rider.getAbilityList(true), itemIDList);

        kp = orgCalcParam.m_totalKp;
        speed = orgCalcParam.m_totalSpeed;
        capacity = orgCalcParam.m_mount;
        weight = orgCalcParam.m_weight;
        landTerrain = orgCalcParam.m_land;
        seaTerrain = orgCalcParam.m_sea;
        skyTerrain = orgCalcParam.m_sky;

        // Only KP, speed, terrain and capacity change here; names, skill texts, the favor mark and
        // overlays keep what setup drew.
        m_kpFontObj.text(kp.ToString());
        m_speedFontObj.text(speed.ToString("0.00"));

        string[] iconStr = new string[4] { "×", "△", "○", "◎" };
        m_landFontObj.text(iconStr[landTerrain]);
        m_seaFontObj.text(iconStr[seaTerrain]);
        m_skyFontObj.text(iconStr[skyTerrain]);

        // The capacity cells are replaced with a new list using the same rules as setup. Capacity
        // 2 with weight 3 gives 1, 1, 2, 3, 3.
        SS5AnimeObj capaspo = null;
        m_capacityObj = new System.Collections.Generic.List<SS5AnimeObj>();
        for (int i = 0; i < 5; i++)
        {
            capaspo = new SS5AnimeObj();
            capaspo.load("Graphics/UI/anim/organization.bytes");
            capaspo.changeSeq2(3, 3, false);
            capaspo.setTransXYZ(-280 + (i * 21), 128, 0);
            capaspo.setParentObj(this);
            m_capacityObj.Add(capaspo);
        }
        for (int i = 0; i < capacity; i++)
        {
            m_capacityObj[i].changeSeq2(3, 0, false);
        }
        for (int i = 0; i < weight; i++)
        {
            if (capacity > i)
            {
                m_capacityObj[i].changeSeq2(3, 1, false);
            }
            else
            {
                m_capacityObj[i].changeSeq2(3, 2, false);
            }
        }
    }
}
