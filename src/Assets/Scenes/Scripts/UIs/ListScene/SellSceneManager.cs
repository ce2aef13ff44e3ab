/*
 * Holds in static fields the porter, rider, item or special item chosen for sale, and reset clears
 * all four.
 */
using UnityEngine;


public class SellSceneManager{
    public static BoxDataPorter          m_targetPorter = null;      //売却するポーターの情報
    public static BoxDataRider           m_targetRider = null;       //売却するライダー情報
    public static BoxDataItem            m_targetItem = null;        //売却するアイテム情報
    public static BoxDataItemSp          m_targetItemSp = null;      //売却する特殊アイテム情報

    public static void reset(){
        m_targetPorter = null;
        m_targetRider = null;
        m_targetItem = null;
        m_targetItemSp = null;
    }

}
