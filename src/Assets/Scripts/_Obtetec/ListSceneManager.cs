/*
 * Holds static state shared between list screens and the screens that open them: which list type
 * is shown, what the list returned, box entries to exclude, the sale list, the power-up target and
 * materials, and evolution materials. changeListScene saves the current buttons, scrolls and side
 * menu and switches to a ListScene, and restoreScene brings them back under the same "LSM_KEEP"
 * key. Callers fill the lists through the reset/add/remove methods and read them back through the
 * check and count methods. The power-up cost and experience calculations read both m_powerUpTarget
 * and m_powerUpMaterialList, so both must be set before either calculation runs. No instance state
 * is used; every member is static.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListSceneManager
{
    /// <summary>
    /// Selects the kind of list a ListScene shows, through m_listType. MAX follows COLLECTION, so
    /// it equals the number of real entries (18) and can serve as a count or bound.
    /// </summary>
    public enum TYPE
    {
        BOX_P,
        BOX_R,
        BOX_NI,
        BOX_SI,
        PU_P,
        PU_R,
        EVOL_P,
        EVOL_R,
        MATERIAL_P,
        MATERIAL_R,
        MATERIAL_EVOL_P,
        MATERIAL_EVOL_R,
        SELECT_ORG_P,
        SELECT_ORG_R,
        SELECT_ORG_ITEM_P,
        SELECT_ORG_ITEM_R,
        SELL,
        COLLECTION,

        MAX
    }
    public static TYPE m_listType = TYPE.BOX_P;

    /// <summary>
    /// SELECT_NON is an alias of BACK, so both are 0 and cannot be told apart. SELECT_P, SELECT_R
    /// and DECIDE follow as 1, 2 and 3, and MAX is 4.
    /// </summary>
    public enum RETURN_TYPE
    {
        BACK,
        SELECT_NON = BACK,
        SELECT_P,
        SELECT_R,
        DECIDE,

        MAX
    }
    public static RETURN_TYPE m_returnType = RETURN_TYPE.BACK;

    // ソートボタンの種類 (SortWindowObj.open の番号)
    public class SORT_BTN_TYPE
    {
        public const int FRIEND = 5;
    }

    /// <summary>
    /// changeListScene clears all four flags before it switches scene.
    /// </summary>
    public static bool m_openFlagP = false;
    public static bool m_openFlagR = false;
    public static bool m_openFlagIN = false;
    public static bool m_openFlagIS = false;

    public static int m_orgTeamNum = 0;
    public static int m_orgRunNum = 0;
    public static int m_orgItemPR = 0;
    public static int m_orgItemNum = 0;

    public static int m_sellCategory = 0;
    public static bool m_sideMenuFlag = false;

    /// <summary>
    /// Records whether a side menu exists, then removes it. It stores the current button and scroll
    /// lists under "LSM_KEEP", clears them, and switches to a new ListScene while keeping the
    /// current scene. restoreScene undoes these steps.
    /// </summary>
    public static void changeListScene()
    {
        m_sideMenuFlag = MenuSideController.checkExist();
        MenuSideController.delete();

        m_openFlagP = false;
        m_openFlagR = false;
        m_openFlagIN = false;
        m_openFlagIS = false;

        // The lists are stored before reset. Reset empties the live lists, and restoreScene can
        // only bring them back from this stored copy.
        ButtonManager.keepList("LSM_KEEP");
        ScrollManager.keepList("LSM_KEEP");
        ButtonManager.reset();
        ScrollManager.reset();

        SceneManager.changeSceneKeep(new ListScene());
    }
    public ListSceneManager()
    {
    }

    /// <summary>
    /// Reverses changeListScene. Any side menu present is removed first, then the lists kept under
    /// "LSM_KEEP" are restored, and the side menu is rebuilt only if one existed when the list
    /// scene was opened.
    /// </summary>
    public static void restoreScene()
    {
        MenuSideController.delete();

        ButtonManager.restoreList("LSM_KEEP", false);
        ScrollManager.restoreList("LSM_KEEP");

        if (m_sideMenuFlag == true)
        {
            MenuSideController.create(null);
        }
    }

    //----------------------------

    public static BoxDataPorter m_selectBoxPorter = null;
    public static BoxDataRider m_selectBoxRider = null;
    public static BoxDataItem m_selectBoxItem = null;

    /// <summary>
    /// The excluded-box list replaces the old list with a new empty one. Entries are compared by
    /// box ID, duplicates are allowed, and order does not matter.
    /// </summary>
    public static void resetNoSelectBoxIDList()
    {
        m_noSelectBoxIDList = new List<ulong>();
    }

    /// <summary>
    /// Stores the caller's list reference, not a copy, so later addNoSelectBoxID calls also change
    /// the caller's list. A null list makes the add and check calls throw.
    /// </summary>
    public static void setNoSelectBoxIDList(List<ulong> list)
    {
        m_noSelectBoxIDList = list;
    }

    public static void addNoSelectBoxID(ulong id)
    {
        m_noSelectBoxIDList.Add(id);
    }

    /// <summary>
    /// Linear scan that returns true on the first equal ID, or false for an empty list.
    /// </summary>
    public static bool checkNoSelectBoxID(ulong id)
    {
        for (int i = 0; i < m_noSelectBoxIDList.Count; i++)
        {
            if (m_noSelectBoxIDList[i] == id)
            {
                return true;
            }
        }
        return false;
    }



    //-----

    public static void resetNoSelectMaterialIDList()
    {
        m_noSelectMaterialIDList = new List<int>();
    }

    /// <summary>
    /// Stores the given reference, like setNoSelectBoxIDList. checkNoSelectMaterialIDList below
    /// scans it linearly by material ID.
    /// </summary>
    public static void setNoSelectMaterialIDList(List<int> list)
    {
        m_noSelectMaterialIDList = list;
    }

    public static void addNoSelectMaterialIDList(int id)
    {
        m_noSelectMaterialIDList.Add(id);
    }

    public static bool checkNoSelectMaterialIDList(int id)
    {
        for (int i = 0; i < m_noSelectMaterialIDList.Count; i++)
        {
            if (m_noSelectMaterialIDList[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    //-----

    public static void resetNoSelectNumList()
    {
        // Same pattern as the box and material exclusion lists, but holding plain integer numbers.
        m_noSelectNumList = new List<int>();
    }

    public static void setNoSelectNumList(List<int> list)
    {
        m_noSelectNumList = list;
    }

    public static void addNoSelectNum(int id)
    {
        m_noSelectNumList.Add(id);
    }

    public static bool checkNoSelectNum(int id)
    {
        for (int i = 0; i < m_noSelectNumList.Count; i++)
        {
            if (m_noSelectNumList[i] == id)
            {
                return true;
            }
        }
        return false;
    }


    //----------------

    public static int m_powerUpWaterRemain = 0;

    /// <summary>
    /// Stays null until resetPowerUpMaterial or the first addPowerUpMaterial. The cost and
    /// experience calculations below do not check for null.
    /// </summary>
    public static List<PowerUpMaterial> m_powerUpMaterialList = null;
    /// <summary>
    /// Set through setPowerUpTarget, which fills either m_porter or m_rider and leaves the other
    /// field at its default.
    /// </summary>
    public static PowerUpTarget m_powerUpTarget = null;

    public static void resetPowerUpTarget()
    {
        m_powerUpTarget = null;
    }

    /// <summary>
    /// Replaces the held porter or rider with the current BoxManager entry that has the same
    /// m_boxID, so later calculations see fresh level and data. If no entry matches, the old
    /// reference is kept. When m_porter is null, the code takes the rider branch and reads m_rider
    /// without a check.
    /// </summary>
    public static void updataPowerUpTarget()
    {
        if (m_powerUpTarget == null)
        {
            return;
        }

        if (m_powerUpTarget.m_porter != null)
        {
            List<BoxDataPorter> box = BoxManager.getPorter();
            for (int i = 0; i < box.Count; i++)
            {
                if (m_powerUpTarget.m_porter.m_boxID == box[i].m_boxID)
                {
                    m_powerUpTarget.m_porter = box[i];
                    return;
                }
            }

        }
        else
        {
            List<BoxDataRider> box = BoxManager.getRider();
            for (int i = 0; i < box.Count; i++)
            {
                if (m_powerUpTarget.m_rider.m_boxID == box[i].m_boxID)
                {
                    m_powerUpTarget.m_rider = box[i];
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Each call builds a new PowerUpTarget, so any earlier porter or rider target is dropped.
    /// </summary>
    public static void setPowerUpTarget(BoxDataPorter porter)
    {
        m_powerUpTarget = new PowerUpTarget();
        m_powerUpTarget.m_porter = porter;
    }
    public static void setPowerUpTarget(BoxDataRider rider)
    {
        m_powerUpTarget = new PowerUpTarget();
        m_powerUpTarget.m_rider = rider;
    }
    //----

    public static List<SellData> m_sellList = null;

    /// <summary>
    /// Must run before addSellList or removeSellList, which read m_sellList.Count without a null
    /// check. The query methods below treat null as an empty list.
    /// </summary>
    public static void resetSellList()
    {
        m_sellList = new List<SellData>();
    }

    /// <summary>
    /// Once the list holds 35 entries, further adds are ignored without any signal. Duplicates are
    /// not rejected here, so callers use checkInSellList first.
    /// </summary>
    public static void addSellList(SellData data)
    {
        if (m_sellList.Count >= 35)
        {
            return;
        }
        m_sellList.Add(data);
    }
    /// <summary>
    /// m_type records which field is filled: 1 porter, 2 rider, 3 item, 4 BoxDataItemSp. The
    /// addPowerUpMaterial overloads use the same codes.
    /// </summary>
    public static void addSellList(BoxDataPorter porter)
    {
        SellData sd = new SellData();
        sd.m_type = 1;
        sd.m_porter = porter;

        addSellList(sd);
    }
    public static void addSellList(BoxDataRider rider)
    {
        SellData sd = new SellData();
        sd.m_type = 2;
        sd.m_rider = rider;

        addSellList(sd);
    }
    public static void addSellList(BoxDataItem item)
    {
        SellData sd = new SellData();
        sd.m_type = 3;
        sd.m_item = item;

        addSellList(sd);
    }
    public static void addSellList(BoxDataItemSp item)
    {
        SellData sd = new SellData();
        sd.m_type = 4;
        sd.m_itemSp = item;

        addSellList(sd);
    }


    /// <summary>
    /// Removes by reference equality, and only the first match.
    /// </summary>
    public static void removeSellList(SellData data)
    {
        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i] == data)
            {
                m_sellList.RemoveAt(i);
                break;
            }
        }
    }


    /// <summary>
    /// Skips entries of other kinds, whose m_porter is null, and removes the first entry whose
    /// porter has the same m_boxID. The rider and item overloads work the same way, while the
    /// BoxDataItemSp overload matches on m_id.
    /// </summary>
    public static void removeSellList(BoxDataPorter porter)
    {
        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_porter == null)
            {
                continue;
            }
            if (m_sellList[i].m_porter.m_boxID == porter.m_boxID)
            {
                m_sellList.RemoveAt(i);
                break;
            }
        }
    }
    public static void removeSellList(BoxDataRider rider)
    {
        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_rider == null)
            {
                continue;
            }
            if (m_sellList[i].m_rider.m_boxID == rider.m_boxID)
            {
                m_sellList.RemoveAt(i);
                break;
            }
        }
    }
    public static void removeSellList(BoxDataItem item)
    {
        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_item == null)
            {
                continue;
            }
            if (m_sellList[i].m_item.m_boxID == item.m_boxID)
            {
                m_sellList.RemoveAt(i);
                break;
            }
        }
    }
    public static void removeSellList(BoxDataItemSp item)
    {
        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_itemSp == null)
            {
                continue;
            }
            if (m_sellList[i].m_itemSp.m_id == item.m_id)
            {
                m_sellList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns m_num of the BoxDataItemSp object stored in the list for that m_id, not of the
    /// argument. The result is 0 when the list is null or holds no match.
    /// </summary>
    public static int getInSellListCount(BoxDataItemSp item)
    {
        if (m_sellList == null)
        {
            return 0;
        }

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_itemSp == null)
            {
                continue;
            }
            if (m_sellList[i].m_itemSp.m_id == item.m_id)
            {
                return m_sellList[i].m_itemSp.m_num;
            }
        }
        return 0;
    }

    /// <summary>
    /// Each porter, rider or item entry counts once, and each BoxDataItemSp entry adds its m_num.
    /// For example, two porters and one BoxDataItemSp with m_num 5 give 2 + 5 = 7.
    /// </summary>
    public static int getSellTotalCount()
    {
        if (m_sellList == null)
        {
            return 0;
        }

        int total = 0;

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_itemSp == null)
            {
                total++;
            }
            else
            {
                total += m_sellList[i].m_itemSp.m_num;
            }
        }

        return total;
    }

    /// <summary>
    /// Counts entries rather than quantities, so the same example gives 3.
    /// </summary>
    public static int getSellTotalKindCount()
    {
        if (m_sellList == null)
        {
            return 0;
        }

        return m_sellList.Count;
    }

    /// <summary>
    /// A null list counts as full, so callers cannot add before resetSellList.
    /// </summary>
    public static bool checkSellListMax()
    {
        if (m_sellList == null)
        {
            return true;
        }

        if (m_sellList.Count >= 35)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each checkInSellList overload returns false for a null list and otherwise matches the same
    /// key that its removeSellList overload uses.
    /// </summary>
    public static bool checkInSellList(BoxDataPorter porter)
    {
        if (m_sellList == null)
        {
            return false;
        }

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_porter == null)
            {
                continue;
            }
            if (m_sellList[i].m_porter.m_boxID == porter.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInSellList(BoxDataRider rider)
    {
        if (m_sellList == null)
        {
            return false;
        }

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_rider == null)
            {
                continue;
            }
            if (m_sellList[i].m_rider.m_boxID == rider.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInSellList(BoxDataItem item)
    {
        if (m_sellList == null)
        {
            return false;
        }

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_item == null)
            {
                continue;
            }
            if (m_sellList[i].m_item.m_boxID == item.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInSellList(BoxDataItemSp item)
    {
        if (m_sellList == null)
        {
            return false;
        }

        for (int i = 0; i < m_sellList.Count; i++)
        {
            if (m_sellList[i].m_itemSp == null)
            {
                continue;
            }
            if (m_sellList[i].m_itemSp.m_id == item.m_id)
            {
                return true;
            }
        }
        return false;
    }

    public static List<PowerUpMaterial> getPowerUpMaterialList()
    {
        return m_powerUpMaterialList;
    }
    public static void resetPowerUpMaterial()
    {
        m_powerUpMaterialList = new List<PowerUpMaterial>();
    }
    /// <summary>
    /// Creates the list when needed and refuses a material once 10 entries exist. It returns false
    /// in that case, so callers can tell that the add failed. Duplicates are not checked.
    /// </summary>
    public static bool addPowerUpMaterial(PowerUpMaterial mat)
    {
        if (m_powerUpMaterialList == null)
        {
            m_powerUpMaterialList = new List<PowerUpMaterial>();
        }

        if (m_powerUpMaterialList.Count >= 10)
        {
            return false;
        }

        m_powerUpMaterialList.Add(mat);
        return true;
    }
    public static bool addPowerUpMaterial(BoxDataPorter porter)
    {
        PowerUpMaterial mat = new PowerUpMaterial();
        mat.m_type = 1;
        mat.m_materialP = porter;

        return addPowerUpMaterial(mat);
    }
    public static bool addPowerUpMaterial(BoxDataRider rider)
    {
        PowerUpMaterial mat = new PowerUpMaterial();
        mat.m_type = 2;
        mat.m_materialR = rider;

        return addPowerUpMaterial(mat);

    }
    public static bool addPowerUpMaterial(BoxDataItem item)
    {
        PowerUpMaterial mat = new PowerUpMaterial();
        mat.m_type = 3;
        mat.m_materialIN = item;

        return addPowerUpMaterial(mat);
    }
    public static bool addPowerUpMaterial(BoxDataItemSp item)
    {
        PowerUpMaterial mat = new PowerUpMaterial();
        mat.m_type = 4;
        mat.m_materialIS = item;

        return addPowerUpMaterial(mat);
    }
    //-----
    public static void removePowerUpMaterial(PowerUpMaterial mat)
    {
        // Removes only the first entry with the same reference, and does nothing when the list is
        // null.
        if (m_powerUpMaterialList == null)
        {
            return;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i] == mat)
            {
                m_powerUpMaterialList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Matches porter materials by m_boxID, skipping entries that hold other kinds. The rider and
    /// item overloads below follow the same scheme, and the BoxDataItemSp overload matches on m_id.
    /// </summary>
    public static void removePowerUpMaterial(BoxDataPorter porter)
    {
        if (m_powerUpMaterialList == null)
        {
            return;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialP == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialP.m_boxID == porter.m_boxID)
            {
                m_powerUpMaterialList.RemoveAt(i);
                return;
            }
        }
    }
    public static void removePowerUpMaterial(BoxDataRider rider)
    {
        if (m_powerUpMaterialList == null)
        {
            return;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialR == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialR.m_boxID == rider.m_boxID)
            {
                m_powerUpMaterialList.RemoveAt(i);
                return;
            }
        }
    }
    public static void removePowerUpMaterial(BoxDataItem item)
    {
        if (m_powerUpMaterialList == null)
        {
            return;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIN == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialIN.m_boxID == item.m_boxID)
            {
                m_powerUpMaterialList.RemoveAt(i);
                return;
            }
        }
    }
    public static void removePowerUpMaterial(BoxDataItemSp item)
    {
        if (m_powerUpMaterialList == null)
        {
            return;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIS == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialIS.m_id == item.m_id)
            {
                m_powerUpMaterialList.RemoveAt(i);
                return;
            }
        }
    }
    //----

    public static bool checkInPowerUpMaterial(BoxDataPorter porter)
    {
        // Returns false when the list is null. Otherwise it uses the same per-kind key as the
        // matching removePowerUpMaterial overload.
        if (m_powerUpMaterialList == null)
        {
            return false;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialP == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialP.m_boxID == porter.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInPowerUpMaterial(BoxDataRider rider)
    {
        if (m_powerUpMaterialList == null)
        {
            return false;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialR == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialR.m_boxID == rider.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInPowerUpMaterial(BoxDataItem item)
    {
        if (m_powerUpMaterialList == null)
        {
            return false;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIN == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialIN.m_boxID == item.m_boxID)
            {
                return true;
            }
        }
        return false;
    }
    public static bool checkInPowerUpMaterial(BoxDataItemSp item)
    {
        if (m_powerUpMaterialList == null)
        {
            return false;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIS == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialIS.m_id == item.m_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the m_num of the stored BoxDataItemSp with the same m_id, or 0 when there is none.
    /// </summary>
    public static int getInPowerUpMaterialCount(BoxDataItemSp item)
    {
        if (m_powerUpMaterialList == null)
        {
            return 0;
        }

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIS == null)
            {
                continue;
            }
            if (m_powerUpMaterialList[i].m_materialIS.m_id == item.m_id)
            {
                return m_powerUpMaterialList[i].m_materialIS.m_num;
            }
        }
        return 0;
    }

    /// <summary>
    /// Each non-BoxDataItemSp entry counts once, and each BoxDataItemSp entry adds its m_num.
    /// </summary>
    public static int getPowerUpMaterialTotalCount()
    {
        if (m_powerUpMaterialList == null)
        {
            return 0;
        }

        int total = 0;

        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            if (m_powerUpMaterialList[i].m_materialIS == null)
            {
                total++;
            }
            else
            {
                total += m_powerUpMaterialList[i].m_materialIS.m_num;
            }
        }

        return total;
    }

    public static int getPowerUpMaterialTotalKindCount()
    {
        if (m_powerUpMaterialList == null)
        {
            return 0;
        }

        return m_powerUpMaterialList.Count;
    }

    /// <summary>
    /// Unlike checkSellListMax, a null list counts as not full here, because addPowerUpMaterial
    /// creates the list on demand.
    /// </summary>
    public static bool checkPowerUpMaterialTotalListKindMax()
    {
        if (m_powerUpMaterialList == null)
        {
            return false;
        }

        if (m_powerUpMaterialList.Count >= 10)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sums experience only over porter and rider materials; item entries add nothing. The function
    /// requires m_powerUpMaterialList to be non-null. It also requires m_powerUpTarget to hold a
    /// porter when a porter material is present, and a rider when a rider material is present.
    /// </summary>
    public static int getCalcPowerUpMaterialExp()
    {
        int total = 0;

        int exp = 0;


        PowerUpMaterial mat = null;
        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            exp = 0;
            mat = m_powerUpMaterialList[i];
            if (mat.m_materialP != null)
            {
                // Base experience grows by a tenth of m_enhanceExp (integer division) per level
                // above 1. For example, m_enhanceExp 100 at level 5 gives 100 + 4 * 10 = 140.
                exp = mat.m_materialP.m_mdata.m_enhanceExp + (mat.m_materialP.m_lv - 1) * (mat.m_materialP.m_mdata.m_enhanceExp / 10);
                // A material with the same m_id as the target doubles its experience, for example
                // 140 becomes 280. Otherwise a shared type gives 1.5 times, truncated, so 140
                // becomes 210.
                if (m_powerUpTarget.m_porter.m_id == mat.m_materialP.m_id)
                {
                    exp *= 2;
                }
                else if (checkCompareTypeP(m_powerUpTarget.m_porter.m_mdata, mat.m_materialP.m_mdata) == true)
                {
                    exp = (int)(exp * 1.5f);
                }
                total += exp;
            }
            else if (mat.m_materialR != null)
            {
                // Riders use the same formula, with the same-id doubling and a 1.5 bonus when
                // checkCompareFavorR matches.
                exp = mat.m_materialR.m_mdata.m_enhanceExp + (mat.m_materialR.m_lv - 1) * (mat.m_materialR.m_mdata.m_enhanceExp / 10);
                if (m_powerUpTarget.m_rider.m_id == mat.m_materialR.m_id)
                {
                    exp *= 2;
                }
                else if (checkCompareFavorR(m_powerUpTarget.m_rider.m_mdata, mat.m_materialR.m_mdata) == true)
                {
                    exp = (int)(exp * 1.5f);
                }
                total += exp;
            }
        }
        return total;
    }

    /// <summary>
    /// Cost scales with the target, not with each material. Every porter or rider material adds the
    /// same baseTotal, while items add their own m_cost. m_powerUpTarget and m_powerUpMaterialList
    /// must both be non-null.
    /// </summary>
    public static int getCalcPowerUpNeedMoney()
    {
        int baseTotal = 0;

        if (m_powerUpTarget.m_porter != null)
        {
            // For example, m_enhanceMoney 200 at level 3 gives 200 + 2 * 20 = 240.
            baseTotal = m_powerUpTarget.m_porter.m_mdata.m_enhanceMoney + (m_powerUpTarget.m_porter.m_lv - 1) * (m_powerUpTarget.m_porter.m_mdata.m_enhanceMoney / 10);
        }
        else if (m_powerUpTarget.m_rider != null)
        {
            baseTotal = m_powerUpTarget.m_rider.m_mdata.m_enhanceMoney + (m_powerUpTarget.m_rider.m_lv - 1) * (m_powerUpTarget.m_rider.m_mdata.m_enhanceMoney / 10);
        }


        int total = 0;

        PowerUpMaterial mat = null;
        // With baseTotal 240, two porter materials plus one BoxDataItemSp with m_cost 50 and m_num
        // 3 give 480 + 150 = 630.
        for (int i = 0; i < m_powerUpMaterialList.Count; i++)
        {
            mat = m_powerUpMaterialList[i];
            if (mat.m_materialP != null)
            {
                total += baseTotal;
            }
            else if (mat.m_materialR != null)
            {
                total += baseTotal;
            }
            else if (mat.m_materialIN != null)
            {
                total += mat.m_materialIN.m_mdata.m_cost;
            }
            else if (mat.m_materialIS != null)
            {
                total += mat.m_materialIS.m_mdata.m_cost * mat.m_materialIS.m_num;
            }
        }

        // While campaign 4 is open, the cost is halved with integer division, so 630 becomes 315
        // and 631 would also become 315.
        if (DatabaseManager.checkCampaignOpen(4) == true)
        {
            total /= 2;
        }

        return total;
    }

    //--------------------

    public static int m_evolMaterialIdx = 0;

    /// <summary>
    /// Only one of these two targets is set by the initEvolMaterial overloads; resetEvolMaterial
    /// clears both.
    /// </summary>
    public static BoxDataPorter m_targetEvolBoxPorter = null;
    public static BoxDataRider m_targetEvolBoxRider = null;


    /// <summary>
    /// Three parallel arrays of 5 slots each. Slot i holds the required material ID and the porter
    /// or rider chosen for it. They stay null until resetEvolMaterial runs.
    /// </summary>
    public static BoxDataPorter[] m_evolMaterialPorter = null;
    public static BoxDataRider[] m_evolMaterialRider = null;
    public static int[] m_evolMaterialID = null;

    /// <summary>
    /// Allocates new arrays and clears the index and targets. The explicit loop writes the same
    /// null and 0 values the new arrays already hold.
    /// </summary>
    public static void resetEvolMaterial()
    {
        m_evolMaterialIdx = 0;
        m_targetEvolBoxPorter = null;
        m_targetEvolBoxRider = null;

        m_evolMaterialPorter = new BoxDataPorter[5];
        m_evolMaterialRider = new BoxDataRider[5];
        m_evolMaterialID = new int[5];

        for (int i = 0; i < 5; i++)
        {
            m_evolMaterialPorter[i] = null;
            m_evolMaterialRider[i] = null;
            m_evolMaterialID[i] = 0;
        }
    }

    /// <summary>
    /// Copies the five evolution material IDs from the master data of the given id. The arrays must
    /// already be allocated, so this overload relies on resetEvolMaterial having run. For a kind
    /// other than 1 or 2, the slots keep their values.
    /// </summary>
    public static void initEvolMaterial(int id)
    {
        // The kind is the part of the id above 10,000,000, with integer division. For example,
        // 10000123 gives 1 and reads porter data, while 20000045 gives 2 and reads rider data.
        int kind = id / 10000000;
        if (kind == 1)
        {
            PorterData pd = DatabaseManager.getPorter(id);
            for (int i = 0; i < 5; i++)
            {
                m_evolMaterialID[i] = pd.m_evolveItem[i];
            }
        }
        else if (kind == 2)
        {
            RiderData rd = DatabaseManager.getRider(id);
            for (int i = 0; i < 5; i++)
            {
                m_evolMaterialID[i] = rd.m_evolveItem[i];
            }
        }
    }

    /// <summary>
    /// Resets first so no slot from an earlier target remains, then stores the target and loads its
    /// material IDs.
    /// </summary>
    public static void initEvolMaterial(BoxDataPorter porter)
    {
        resetEvolMaterial();
        m_targetEvolBoxPorter = porter;
        initEvolMaterial(m_targetEvolBoxPorter.m_id);
    }
    public static void initEvolMaterial(BoxDataRider rider)
    {
        resetEvolMaterial();
        m_targetEvolBoxRider = rider;
        initEvolMaterial(m_targetEvolBoxRider.m_id);
    }

    /// <summary>
    /// Returns true if any filled porter slot holds this box ID; null slots are skipped, and an
    /// unallocated array gives false. checkSelectEvolMaterialR does the same for riders.
    /// </summary>
    public static bool checkSelectEvolMaterialP(ulong boxID)
    {
        if (m_evolMaterialPorter == null)
        {
            return false;
        }

        for (int i = 0; i < 5; i++)
        {
            if (m_evolMaterialPorter[i] == null)
            {
                continue;
            }
            if (m_evolMaterialPorter[i].m_boxID == boxID)
            {
                return true;
            }
        }
        return false;
    }

    public static bool checkSelectEvolMaterialR(ulong boxID)
    {
        if (m_evolMaterialRider == null)
        {
            return false;
        }

        for (int i = 0; i < 5; i++)
        {
            if (m_evolMaterialRider[i] == null)
            {
                continue;
            }
            if (m_evolMaterialRider[i].m_boxID == boxID)
            {
                return true;
            }
        }
        return false;
    }



    //--
    public static bool checkCompareTypeP(PorterData pd1, PorterData pd2)
    {
        // Each porter has two type slots, where 0 means empty. Returns true if any non-zero slot
        // of pd1 equals any non-zero slot of pd2. For example, [3,0] against [5,3] matches through
        // pd1[0] == pd2[1], while [0,0] never matches.
        if (pd1.m_type[0] != 0)
        {
            if (pd2.m_type[0] != 0)
            {
                if (pd1.m_type[0] == pd2.m_type[0])
                {
                    return true;
                }
            }
            if (pd2.m_type[1] != 0)
            {
                if (pd1.m_type[0] == pd2.m_type[1])
                {
                    return true;
                }
            }
        }

        if (pd1.m_type[1] != 0)
        {
            if (pd2.m_type[0] != 0)
            {
                if (pd1.m_type[1] == pd2.m_type[0])
                {
                    return true;
                }
            }
            if (pd2.m_type[1] != 0)
            {
                if (pd1.m_type[1] == pd2.m_type[1])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Riders count as matching only when their m_favor values are equal.
    /// </summary>
    public static bool checkCompareFavorR(RiderData rd1, RiderData rd2)
    {
        if (rd1.m_favor == rd2.m_favor)
        {
            return true;
        }
        return false;
    }

    //-------------

    public static List<ulong> m_noSelectBoxIDList = new List<ulong>();
    /// <summary>
    /// The exclusion lists start empty rather than null, so the add and check methods work before
    /// any reset. A set call with null would break that.
    /// </summary>
    public static List<int> m_noSelectMaterialIDList = new List<int>();
    public static List<int> m_noSelectNumList = new List<int>();

    public static IconListObj m_iconListObj = null;
    public static List<BoxDataPorter> m_collectionP = null;
    public static List<BoxDataRider> m_collectionR = null;

    /// <summary>
    /// Drops only the references to the collection lists, so the list objects themselves are not
    /// cleared.
    /// </summary>
    public static void releaseCollectionData()
    {
        m_collectionP = null;
        m_collectionR = null;
    }

}
