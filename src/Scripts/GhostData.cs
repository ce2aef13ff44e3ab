/*
 * Public-field container with no logic: frame and time counters, two ids, run data and a name.
 */
using UnityEngine;

public class GhostData {
    public int frame;   // 秒間60フレーム
    public int time;    // このフレームまできた時のゲームの時間
    public int pid;
    public int rid;
    public RunPorterData m_pdata;
    public RunRiderData m_rdata;
    public RunUserAbilityData m_uadata;
    public RunnerSaveInfo runnerSaveInfo;
    /// <summary>
    /// Defaults to a single space rather than null.
    /// </summary>
    public string name = " ";

}
