/*
 * Parses shop server responses into static state. createShop fills m_shop with shop entries and
 * the server clock offset, and createMerch fills m_merch with the goods on offer. createBuyItem
 * adds purchase results to BoxManager and updates the UserInfo currencies. Each string overload
 * parses its text with JSONObject and hands it to the JSONObject overload. checkItemShopData pads
 * m_shop with flagged placeholder item shops for any missing week value. Shop timing depends on
 * m_servertimeOffset, which createShop sets only when the response has servertime.
 */
using UnityEngine;
using System.Collections.Generic;

//ショップで整理するデータ
public class ShopData{
    public int m_id;        //ID
    public int m_sort;      //一覧内の順番
    public int m_kind;      //種類
    public int m_week;      //日付
    public int m_sphere;    //ガチャ
    public int m_pre;       //PRE
    public int m_openTime;  //開放時間
    public int m_closeTime; //開放終了
    public int m_openDate;  //開放日
    public int m_closeDate; //開放終了日
    /// <summary>
    /// Read only when the shop is inside its open window; otherwise it stays 0.
    /// </summary>
    public int m_active;
    /// <summary>
    /// Time on the local clock, set from endtime or, for active shops, from the next day boundary.
    /// Otherwise it stays 0.
    /// </summary>
    public int m_endtime;   //表示終了の時刻
    /// <summary>
    /// Set when the current time is outside open_date..close_date, and on the placeholders added by
    /// checkItemShopData.
    /// </summary>
    public bool m_errer;    //不正データ(鯖エラー用)
    public string m_name = string.Empty; //名前
}

//ショップのラインナップ情報
public class MerchantData{
    public int m_marchID;   //ショップID
    public int m_itemID;    //対応のID(アイテムid,職業他id)
    /// <summary>
    /// Derived from m_itemID / 10000000 rather than read from JSON.
    /// </summary>
    public int m_kind;      //kind
    public int m_pay;       //課金種別
    public int m_price;     //値段
    public int m_toff;      //種類
    public int m_openData;  //表示開始日
    public int m_closeData; //終了日 表示終了日
    public int m_limit;     //購入出来る回数
    /// <summary>
    /// Read only when m_limit is above 0; otherwise it stays 0, as does m_daily.
    /// </summary>
    public int m_bought;    //購入済みの回数
    public int m_daily;
    public string m_name = string.Empty;   //名前
}

//ショップ系の管理者
public class ShopManager {
    //--------------|--------------|--------------|--------------|--------------|
    
    public static List<ShopData>     m_shop  = new List<ShopData>();       //一覧情報
    public static List<MerchantData> m_merch = new List<MerchantData>();   //取扱商品情報
    /// <summary>
    /// Server time minus local UTC time in seconds. Server 1000 against local 990 gives 10, which
    /// is then subtracted from server end times.
    /// </summary>
    public static int                m_servertimeOffset = 0;               //サーバタイムの差
    /// <summary>
    /// Cleared by createBuyItem. Of these four flags, only m_receiveFlagIN is ever set true there.
    /// </summary>
    public static bool               m_receiveFlagP = false;
    public static bool               m_receiveFlagR = false;
    public static bool               m_receiveFlagIN = false;
    public static bool               m_receiveFlagIS = false;
    
    //--------------|--------------|--------------|--------------|--------------|

    public static void init(){
        m_shop  = new List<ShopData>();
        m_merch = new List<MerchantData>();
    }

    //--------------|--------------|--------------|--------------|--------------|
    
    public static void createShop(JSONObject jo){
        // A fresh list on every call, so the previous shops are dropped even when the response
        // falls back to the built-in list.
        m_shop = new List<ShopData>();
        JSONObject jdata = jo;
        ShopData shopData = null;

        // The GetField result is tested as a bool. The offset changes only when servertime is
        // present; otherwise the earlier offset is kept.
        if(jdata.GetField("servertime")){
            m_servertimeOffset = (int)jdata.GetField("servertime").n - (int)UserInfo.getUnixUtcTimeNow();
        }
        
        JSONObject jsonShopArray = jdata.GetField("shop");
        JSONObject jsonShop = null;
        
        // Without a shop array, builds a fixed list of nine shops (shop 1 of kind 1, shops 2–9 of
        // kind 2 with week 0–7). It parses that list through the string overload, which runs this
        // method again. Every entry has open_date and close_date 0, so all fail the window check
        // below and are flagged m_errer. The fixed text has no servertime, so the offset is
        // unchanged.
        if(jsonShopArray == null){
            string data = "{\"shop\":[{\"shopid\":1,\"name\":\"クリスタルショップ\",\"sort\":1,\"kind\":1,\"week\":0,\"banner\":1,\"sphere\":0,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":2,\"name\":\"アイテムショップ（通常）\",\"sort\":2,\"kind\":2,\"week\":0,\"banner\":2,\"sphere\":0,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":3,\"name\":\"アイテムショップ（日曜）\",\"sort\":3,\"kind\":2,\"week\":1,\"banner\":3,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":4,\"name\":\"アイテムショップ（月曜）\",\"sort\":4,\"kind\":2,\"week\":2,\"banner\":4,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":5,\"name\":\"アイテムショップ（火曜）\",\"sort\":5,\"kind\":2,\"week\":3,\"banner\":5,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":6,\"name\":\"アイテムショップ（水曜）\",\"sort\":6,\"kind\":2,\"week\":4,\"banner\":6,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":7,\"name\":\"アイテムショップ（木曜）\",\"sort\":7,\"kind\":2,\"week\":5,\"banner\":7,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":8,\"name\":\"アイテムショップ（金曜）\",\"sort\":8,\"kind\":2,\"week\":6,\"banner\":8,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}"
                         + ",{\"shopid\":9,\"name\":\"アイテムショップ（土曜）\",\"sort\":9,\"kind\":2,\"week\":7,\"banner\":9,\"sphere\":1,\"pre\":1,\"open_time\":0,\"close_time\":0,\"open_date\":0,\"close_date\":0,\"active\":0}],\"admin\":0,\"sts\":0}";
            createShop(data);
            Debug.Log("No jsonShopArray");
            return;
        }
        
        for(int i=0;i<jsonShopArray.Count;++i){
            jsonShop = jsonShopArray[i];
            shopData = new ShopData();
            shopData.m_id = (int)jsonShop.GetField("shopid").n;
            shopData.m_name = jsonShop.GetField("name").str;
            shopData.m_sort = (int)jsonShop.GetField("sort").n;
            shopData.m_kind = (int)jsonShop.GetField("kind").n;
            shopData.m_week = (int)jsonShop.GetField("week").n;
            shopData.m_sphere = (int)jsonShop.GetField("sphere").n;
            shopData.m_pre = (int)jsonShop.GetField("pre").n;
            shopData.m_openTime = (int)jsonShop.GetField("open_time").n;
            shopData.m_closeTime = (int)jsonShop.GetField("close_time").n;
            shopData.m_openDate = (int)jsonShop.GetField("open_date").n;
            shopData.m_closeDate = (int)jsonShop.GetField("close_date").n;

            // Both bounds are strict. A shop whose open_date equals the current time does not
            // count as open yet.
            if(UserInfo.getUnixUtcTimeNowCS() > shopData.m_openDate &&
               UserInfo.getUnixUtcTimeNowCS() < shopData.m_closeDate)
            {
                //データ取得
                shopData.m_active = (int)jsonShop.GetField("active").n;
                // Converts the server endtime to the local clock by subtracting the offset.
                // endtime 2000 with offset 10 gives 1990.
                if(jsonShop.GetField("endtime")){
                    shopData.m_endtime = (int)jsonShop.GetField("endtime").n - m_servertimeOffset;
                }else if(shopData.m_active == 1){
                    // Takes NEXT_DAY_TIME minus 18000. If that moment has already passed, it moves
                    // one day (86400 s) later, and is then shifted by SERVER_LOCAL_DIFF_TIME.
                    int todayEnd = (int)(UserInfo.NEXT_DAY_TIME - 18000);
                    if(todayEnd - (int)UserInfo.getUnixUtcTimeNowCS() < 0){
                        todayEnd += 86400;
                    }
                    shopData.m_endtime = todayEnd - (int)UserInfo.SERVER_LOCAL_DIFF_TIME;
                }
            }else{
                shopData.m_errer = true;
            }
            // Entries are added in server order whether they are flagged or not.
            m_shop.Add(shopData);
        }
        
    }
    public static void createShop(string data){
        JSONObject jsonObj = new JSONObject(data, -2, false, false);
        createShop(jsonObj);
    }
    
    //--------------|--------------|--------------|--------------|--------------|
    
    public static void createMerch(JSONObject jo){
        m_merch = new List<MerchantData>();
        JSONObject jdata = jo;
        MerchantData merchData = null;

        JSONObject jsonMerchArray = jdata.GetField("merchan");
        JSONObject jsonMerch = null;
        // A missing merchan array leaves m_merch empty.
        if(jsonMerchArray == null){return;}
        
        for(int i=0;i<jsonMerchArray.Count;++i){
            jsonMerch = jsonMerchArray[i];
            merchData = new MerchantData();
            merchData.m_marchID = (int)jsonMerch.GetField("mdid").n;
            merchData.m_itemID = (int)jsonMerch.GetField("iid").n;
            merchData.m_pay = (int)jsonMerch.GetField("pay").n;
            merchData.m_price = (int)jsonMerch.GetField("price").n;
            merchData.m_toff = (int)jsonMerch.GetField("toff").n;
            // open_date and close_date are optional and stay 0 when absent.
            if(jsonMerch.GetField("open_date")){
                merchData.m_openData = (int)jsonMerch.GetField("open_date").n;
            }
            if(jsonMerch.GetField("close_date")){
                merchData.m_closeData = (int)jsonMerch.GetField("close_date").n;
            }
            merchData.m_limit = (int)jsonMerch.GetField("limit").n;
            if(merchData.m_limit > 0){
                merchData.m_bought = (int)jsonMerch.GetField("bought").n;
                merchData.m_daily = (int)jsonMerch.GetField("daily").n;
            }

            //取得したIDから必要な物を取り出す
            merchData.m_kind = merchData.m_itemID/10000000;
            // The kind is the id divided by 10000000, so 30000123 gives 3. Kinds 3 to 7 share the
            // item table, and any other kind leaves m_name empty.
            switch(merchData.m_kind){
            case 1:
                merchData.m_name = DatabaseManager.getPorter(merchData.m_itemID).m_name;
                break;
            case 2:
                merchData.m_name = DatabaseManager.getRider(merchData.m_itemID).m_name;
                break;
            case 3:       //全て同一データで処理
            case 4:
            case 5:
            case 6:
            case 7:
                merchData.m_name = DatabaseManager.getItem(merchData.m_itemID).m_name;
                break;
            }
            
            m_merch.Add(merchData);
        }
        
    }
    public static void createMerch(string data){
        JSONObject jsonObj = new JSONObject(data, -2, false, false);
        createMerch(jsonObj);
    }
    
    
    //--------------|--------------|--------------|--------------|--------------|
    
    public static void removeMerchList(MerchantData md){
        // Removes by reference; a merch that is not in the list leaves it unchanged.
        m_merch.Remove(md);
    }
    
    //--------------|--------------|--------------|--------------|--------------|
    
    //アイテム購入結果json
    public static void createBuyItem(JSONObject jo){
        // All four flags are cleared for each result. Only m_receiveFlagIN can end up true, when
        // getitems is absent or an entry has kind 7.
        m_receiveFlagP = false;
        m_receiveFlagR = false;
        m_receiveFlagIN = false;
        m_receiveFlagIS = false;
        
        JSONObject jdata = jo;
        
        JSONObject jsonGetItems = jdata.GetField("getitems");
        JSONObject jsonGetItem = null;
        if(jsonGetItems == null){
            m_receiveFlagIN = true;
        }else{
            int id = 0;
            int kind = 0;
            ulong boxId = 0;
            int lv = 0;
            int exp = 0;
            int kpAdd = 0;
            int spdAdd = 0;
            int ability = 0;
            int useItem = 0;
            
            for(int i=0;i<jsonGetItems.Count;++i){
                jsonGetItem = jsonGetItems[i];
                id = (int)jsonGetItem.GetField("iid").n;
                // kind arrives as a string and is parsed, while iid is read as a number.
                kind = (int.Parse(jsonGetItem.GetField("kind").str));
                switch(kind){
                case 1:   //ガチャでポーター入手時
                    // The porter case gathers its values into the shared locals before building
                    // the box entry; the rider case reads them inline.
                    boxId = (ulong)jsonGetItem.GetField("pb_id").n;
                    lv = (int)jsonGetItem.GetField("level").n;
                    exp = (int)jsonGetItem.GetField("exp").n;
                    kpAdd = (int)jsonGetItem.GetField("kpadd").n;
                    spdAdd = (int)jsonGetItem.GetField("speedadd").n;
                    ability = (int)jsonGetItem.GetField("ability").n;
                    useItem = (int)jsonGetItem.GetField("item").n;
                    BoxManager.addPorter(new BoxDataPorter{
                        m_boxID = boxId
                             ,m_id  = id
                             ,m_lv  = lv
                             ,m_exp = exp
                             ,m_plusKP   = kpAdd
                             ,m_plusSpeed= spdAdd
                             ,m_ability  = ability
                             ,m_itemSlot = useItem
                    });
                    break;
                case 2:   //ガチャでライダー入手時
                    BoxManager.addRider(new BoxDataRider{
                        m_boxID    = (ulong)jsonGetItem.GetField("rb_id").n
                             ,m_id = id
                             ,m_lv = (int)jsonGetItem.GetField("level").n
                             ,m_exp= (int)jsonGetItem.GetField("exp").n
                             ,m_plusKP  = (int)jsonGetItem.GetField("kpadd").n
                             ,m_ability = (int)jsonGetItem.GetField("ability").n
                             ,m_itemSlot= (int)jsonGetItem.GetField("item").n
                             ,m_skillLv = (int)jsonGetItem.GetField("skilllv").n
                    });
                    break;
                case 3:   //ガチャで特殊アイテム入手時
                    // When is_num is not 1, id is lowered by is_num × 100000 before storing. For
                    // example, iid 30300005 with is_num 3 becomes 30000005.
                    int num = (int)jsonGetItem.GetField("is_num").n;
                    if(num != 1){
                        id -= num * 100000;
                    }
                    BoxManager.addItemSp(id,num,true);
                    break;
                case 4:   //ガチャでスフィア入手時
                case 5:
                case 6:
                    // Kinds 4 to 6 are stored as box items, with the kind kept on the entry.
                    BoxManager.addItem(new BoxDataItem{
                        m_boxID = (ulong)jsonGetItem.GetField("ib_id").n,
                        m_kind  = kind,
                        m_id    = id,
                        m_tou   = (int)jsonGetItem.GetField("tou").n,
                    });
                    break;
                case 7:
                    m_receiveFlagIN = true;
                    break;
                }
            }
        }
        
        // Each currency is overwritten only when its field is present in the response.
        if(jdata.GetField("coin") != null){
            UserInfo.CRYSTAL = (int)jdata.GetField("coin").n;
        }
        if(jdata.GetField("money") != null){
            UserInfo.MONEY = (int)jdata.GetField("money").n;
        }
        if(jdata.GetField("ticket_g") != null){
            UserInfo.SPHERE_FREE = (int)jdata.GetField("ticket_g").n;
        }
        if(jdata.GetField("ticket_p") != null){
            UserInfo.SPHERE_PAY = (int)jdata.GetField("ticket_p").n;
        }
        
    }
    public static void createBuyItem(string data){
        JSONObject jsonObj = new JSONObject(data, -2, false, false);
        createBuyItem(jsonObj);
    }
    
    //--------------|--------------|--------------|--------------|--------------|
    
    //入手数限界を見てる
    public static bool checkOverSelectData(int id){
        // Same id-to-kind split as createMerch. Kind 3 and unknown kinds never report a full box.
        int kind = id/10000000;
        
        switch(kind){
        case 1:
            if(BoxManager.checkOverPorter()){return true;}
            break;
        case 2:
            if(BoxManager.checkOverRider()){return true;}
            break;
        case 3:
            break;
        case 4:
        case 5:
        case 6:
        case 7:
            if(BoxManager.checkOverItem()){return true;}
            break;
        }
        return false;
    }

    //ショップでアイテムショップの全種類が揃ってるかどうか
    public static void checkItemShopData(){
        // A null m_shop leaves nothing to pad.
        if(m_shop == null){
            return;
        }
        
        // Week values 0 to 7 that still need an item shop. Each kind 2 shop found removes its week
        // once.
        List<int> checkWeek = new List<int>{0,1,2,3,4,5,6,7};
        
        for(int i=0;i<m_shop.Count;++i){
            if(m_shop[i].m_kind != 2){continue;}
            for(int j=0;j<checkWeek.Count;++j){
                // The inner loop breaks right after Remove, so shrinking checkWeek does not
                // disturb the scan.
                if(m_shop[i].m_week == checkWeek[j]){
                    checkWeek.Remove(m_shop[i].m_week);
                    break;
                }
            }
        }
        if(checkWeek.Count != 0){
            //足りないやつ入れとく
            ShopData shopData = null;
            // Each missing week gets a placeholder with id week + 2, the matching name, kind 2 and
            // m_errer set. These are appended after the parsed shops.
            for(int i=0;i<checkWeek.Count;++i){
                shopData = new ShopData();
                switch(checkWeek[i]){
                case 0:
                    shopData.m_id = 2;
                    shopData.m_name = "アイテムショップ（通常）";
                    break;
                case 1:
                    shopData.m_id = 3;
                    shopData.m_name = "アイテムショップ（日曜）";
                    break;
                case 2:
                    shopData.m_id = 4;
                    shopData.m_name = "アイテムショップ（月曜）";
                    break;
                case 3:
                    shopData.m_id = 5;
                    shopData.m_name = "アイテムショップ（火曜）";
                    break;
                case 4:
                    shopData.m_id = 6;
                    shopData.m_name = "アイテムショップ（水曜）";
                    break;
                case 5:
                    shopData.m_id = 7;
                    shopData.m_name = "アイテムショップ（木曜）";
                    break;
                case 6:
                    shopData.m_id = 8;
                    shopData.m_name = "アイテムショップ（金曜）";
                    break;
                case 7:
                    shopData.m_id = 9;
                    shopData.m_name = "アイテムショップ（土曜）";
                    break;
                }
                shopData.m_kind = 2;
                shopData.m_week = checkWeek[i];
                shopData.m_errer = true;
                m_shop.Add(shopData);
            }
        }
    }
    
}
