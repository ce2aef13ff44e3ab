/*
 * Holds the ghost records for a run in static lists. GhostUserData carries one ghost's rank, ids,
 * name, frame and recorded GhostData, and can rebuild porter and rider box records from that data,
 * using DatabaseManager to look up master data by id. RunGhostManager.init must run before add,
 * because add appends to the list that init creates; getGhostCount returns 0 when there is no list
 * yet. The result list is set and read on its own, and init clears it.
 */
using System.Collections.Generic;

public class GhostUserData
{
  public int m_rank;
  public int m_pid;
  public int m_rid;
  public uint m_openID;
  public int m_friend;
  public string m_name = string.Empty;
  public int m_frame;
  public GhostData m_gdata;
  public int m_playerFlag;
  public int m_retireFlag;
  /// <summary>
  /// Returns null when there is no ghost data. Otherwise it copies the porter fields of
  /// m_gdata.m_pdata into a new record with box ID 0 and attaches master data looked up by the same
  /// id.
  /// </summary>
  public BoxDataPorter getDummyBoxPorter()
  {
    if (m_gdata == null)
    {
      return null;
    }
    BoxDataPorter boxDataPorter = new BoxDataPorter();
    boxDataPorter.m_boxID = 0uL;
    boxDataPorter.m_id = m_gdata.m_pdata.m_id;
    boxDataPorter.m_lv = m_gdata.m_pdata.m_lv;
    boxDataPorter.m_ability = m_gdata.m_pdata.m_ability;
    boxDataPorter.m_plusSpeed = m_gdata.m_pdata.m_spdAdd;
    boxDataPorter.m_plusKP = m_gdata.m_pdata.m_kpAdd;
    boxDataPorter.m_itemSlot = m_gdata.m_pdata.m_itemSlot;
    boxDataPorter.m_mdata = DatabaseManager.getPorter(boxDataPorter.m_id);
    return boxDataPorter;
  }
  /// <summary>
  /// Works like getDummyBoxPorter but reads the rider part, m_rdata, and also copies the skill
  /// level.
  /// </summary>
  public BoxDataRider getDummyBoxRider()
  {
    if (m_gdata == null)
    {
      return null;
    }
    BoxDataRider boxDataRider = new BoxDataRider();
    boxDataRider.m_boxID = 0uL;
    boxDataRider.m_id = m_gdata.m_rdata.m_id;
    boxDataRider.m_lv = m_gdata.m_rdata.m_lv;
    boxDataRider.m_ability = m_gdata.m_rdata.m_ability;
    boxDataRider.m_skillLv = m_gdata.m_rdata.m_skillLv;
    boxDataRider.m_plusKP = m_gdata.m_rdata.m_kpAdd;
    boxDataRider.m_itemSlot = m_gdata.m_rdata.m_itemSlot;
    boxDataRider.m_mdata = DatabaseManager.getRider(boxDataRider.m_id);
    return boxDataRider;
  }
}
public class RunGhostManager
{
  public static List<GhostUserData> m_ghostList = null;
  public static List<GhostUserData> m_resultList;
  public static void init()
  {
    m_ghostList = new List<GhostUserData>();
    m_resultList = null;
  }
  public static void add(GhostUserData data)
  {
    m_ghostList.Add(data);
  }
  public static int getGhostCount()
  {
    if (m_ghostList == null)
    {
      return 0;
    }
    return m_ghostList.Count;
  }
  public static List<GhostUserData> getGhostList()
  {
    return m_ghostList;
  }
  public static void setResultGhostList(List<GhostUserData> list)
  {
    m_resultList = list;
  }
  public static List<GhostUserData> getResultGhostList()
  {
    return m_resultList;
  }
}
