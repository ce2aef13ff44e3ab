/*
 * Builds and runs the bottom bar of the sell screens. The bar has a backdrop, a decide button, an
 * optional reset button, panels for the count and the price with their text, and caution art on
 * the confirm screen. One of setupDummy, setup or setupConfirm must run first to create the parts.
 * After that, exec and draw pass on to each part that exists and skip the ones that are null. In
 * selection mode (m_mode 0), exec reads the sell list from ListSceneManager again whenever its
 * count changes and rewrites the count and total. Confirm mode (m_mode 1) writes its text once at
 * setup and never refreshes it.
 */
using UnityEngine;

public class BottomBarSellSelectObj : BaseObj{
    /// <summary>
    /// 0 for the selection screen built by setup, 1 for the confirm screen built by setupConfirm.
    /// Only mode 0 refreshes its text in exec.
    /// </summary>
    protected int       m_mode = 0;
    /// <summary>
    /// The count last shown. exec compares it with the live count to decide whether to rebuild the
    /// text, and updataCalc sets it to -10 to force a rebuild.
    /// </summary>
    protected int       m_selectCount = 0;
    /// <summary>
    /// Full sum written by calcSellMoney. It is never clamped; only the copies used for display
    /// are.
    /// </summary>
    protected int       m_sellMoney   = 0;
    protected SS5AnimeObj   m_baseObj;      //下地
    protected MenuButtonObj m_decideObj;    //決定ボタン
    protected MenuButtonObj m_resetObj;     //やり直しボタン
    protected SS5AnimeObj   m_selectObj;    //選択数
    protected SS5AnimeObj   m_sellPriceObj; //売却値段
    protected SS5AnimeObj   m_cautionBaseObj; //注意下地
    protected SS5AnimeObj   m_cautionObj;   //注意
    protected FontObj       m_selectFontObj;
    protected FontObj       m_priceFontObj;

    //--------------|--------------|--------------|--------------|--------------|

    public override void init(){
    }

    //----------------------------------------------------------

    public override void exec(){
        // Rebuilds only when the selected count differs from the one last shown, so the text is
        // not rewritten every frame. A change in the list that keeps the same count is not picked
        // up unless updataCalc is called.
        if(m_mode == 0 &&
           m_selectCount != ListSceneManager.getSellTotalKindCount())
        {
            m_selectCount = ListSceneManager.getSellTotalKindCount();
            if(m_selectObj != null){
                m_selectFontObj.text(m_selectCount.ToString() + "/35");
            }
            calcSellMoney();
            int sellMoney = m_sellMoney;
            // Clamps the shown total to nine digits, so 1,200,000,000 is shown as 999999999G while
            // m_sellMoney keeps the full sum.
            if(sellMoney > 999999999){sellMoney = 999999999;}
            
            if(m_priceFontObj != null){
                m_priceFontObj.text(sellMoney.ToString() + "G");
            }
        }
        
        //---
        
        calcMatrix();
        // calcMatrix above updates this bar's own transform before the parts parented to it run.
        if(m_baseObj != null){
            m_baseObj.exec();
        }
        if(m_decideObj != null){
            m_decideObj.exec();
        }
        if(m_resetObj != null){
            m_resetObj.exec();
        }
        if(m_selectObj != null){
            m_selectObj.exec();
        }
        if(m_sellPriceObj != null){
            m_sellPriceObj.exec();
        }
        if(m_cautionBaseObj != null){
            m_cautionBaseObj.exec();
        }
        if(m_cautionObj != null){
            m_cautionObj.exec();
        }
        if(m_selectFontObj != null){
            m_selectFontObj.exec();
        }
        if(m_priceFontObj != null){
            m_priceFontObj.exec();
        }
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void draw(){
        if(m_baseObj != null){
            m_baseObj.draw();
        }
        if(m_decideObj != null){
            m_decideObj.draw();
        }
        if(m_resetObj != null){
            m_resetObj.draw();
        }
        if(m_selectObj != null){
            m_selectObj.draw();
        }
        if(m_sellPriceObj != null){
            m_sellPriceObj.draw();
        }
        if(m_cautionBaseObj != null){
            m_cautionBaseObj.draw();
        }
        if(m_cautionObj != null){
            m_cautionObj.draw();
        }
        if(m_selectFontObj != null){
            m_selectFontObj.draw();
        }
        if(m_priceFontObj != null){
            m_priceFontObj.draw();
        }
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void exit(){
    }

    /// <summary>
    /// Creates only the backdrop. The other part fields are left as they are, so on a fresh object
    /// exec and draw skip them.
    /// </summary>
    public void setupDummy(){
        setTransBottomXYZ(0.0f,46.0f,0.0f);
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/common.bytes");
        m_baseObj.changeSeq(5,false);   //デフォ
        m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
        m_baseObj.setParentObj(this);   
    }

    //詳細選択画面
    public void setup(){
        // The starting texts 0/35 and 0G match an empty selection. exec replaces them on the first
        // frame where the live count differs from m_selectCount.
        m_mode = 0;
        setTransBottomXYZ(0.0f,46.0f,0.0f);
        
        //選択UIセット
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/common.bytes");
        m_baseObj.changeSeq(5,false);   //デフォ
        m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
        m_baseObj.setParentObj(this);
        
        //決定ボタン
        m_decideObj = new MenuButtonObj();
        m_decideObj.load("Graphics/UI/anim/listsystem.bytes");
        m_decideObj.setTransXYZ(440.0f,0.0f,0.0f);
        m_decideObj.changeSeq(4);   //決定
        m_decideObj.setSize(192.0f,80.0f);
        m_decideObj.regist("決定");
        m_decideObj.setParentObj(this);
        
        //リセットボタン
        m_resetObj = new MenuButtonObj();
        m_resetObj.load("Graphics/UI/anim/listsystem.bytes");
        m_resetObj.setTransXYZ(-448.0f,0.0f,0.0f);
        m_resetObj.changeSeq(6);    //リセット
        m_resetObj.setSize(104.0f,64.0f);
        m_resetObj.regist("リセット");
        m_resetObj.setParentObj(this);

        //選択数obj
        m_selectObj = new SS5AnimeObj();
        m_selectObj.load("Graphics/UI/anim/listsystem.bytes");
        m_selectObj.setTransXYZ(-200.0f,0.0f,0.0f);
        m_selectObj.changeSeq2(18,5,false);
        m_selectObj.setParentObj(this);
        
        //売却値段obj
        m_sellPriceObj = new SS5AnimeObj();
        m_sellPriceObj.load("Graphics/UI/anim/listsystem.bytes");
        m_sellPriceObj.setTransXYZ(48.0f,0.0f,0.0f);
        m_sellPriceObj.changeSeq2(18,4,false);
        m_sellPriceObj.setParentObj(this);
        
        m_selectFontObj = new FontObj();
        m_selectFontObj.setSize(24);
        m_selectFontObj.setTransXYZ(-100.0f,2.0f,0.0f);
        m_selectFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
        m_selectFontObj.setPlacement(FontObj.PLACE.RIGHT);
        m_selectFontObj.setParentObj(this);
        m_selectFontObj.text("0/35");
        
        m_priceFontObj = new FontObj();
        m_priceFontObj.setSize(24);
        m_priceFontObj.setTransXYZ(112.0f,2.0f,0.0f);
        m_priceFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
        m_priceFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_priceFontObj.setParentObj(this);
        m_priceFontObj.text("0G");
    }

    //売却確認画面
    public void setupConfirm(){
        // Confirm layout. No reset button is created here, and the panels sit further left to
        // leave room for the before-and-after money text.
        m_mode = 1;
        setTransBottomXYZ(0.0f,46.0f,0.0f);
        
        //選択UIセット
        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/common.bytes");
        m_baseObj.changeSeq(5,false);   //デフォ
        m_baseObj.setTransXYZ(0.0f,0.0f,0.0f);
        m_baseObj.setParentObj(this);
        
        //決定ボタン
        m_decideObj = new MenuButtonObj();
        m_decideObj.load("Graphics/UI/anim/listsystem.bytes");
        m_decideObj.setTransXYZ(440.0f,0.0f,0.0f);
        m_decideObj.changeSeq(4);   //決定
        m_decideObj.setSize(192.0f,80.0f);
        m_decideObj.regist("決定");
        m_decideObj.setParentObj(this);
        
        //選択数obj
        m_selectObj = new SS5AnimeObj();
        m_selectObj.load("Graphics/UI/anim/listsystem.bytes");
        m_selectObj.setTransXYZ(-280.0f,0.0f,0.0f);
        m_selectObj.changeSeq2(18,5,false);
        m_selectObj.setParentObj(this);
        
        //売却値段obj
        m_sellPriceObj = new SS5AnimeObj();
        m_sellPriceObj.load("Graphics/UI/anim/listsystem.bytes");
        m_sellPriceObj.setTransXYZ(-64.0f,0.0f,0.0f);
        m_sellPriceObj.changeSeq2(18,6,false);
        m_sellPriceObj.setParentObj(this);
        
        m_selectFontObj = new FontObj();
        m_selectFontObj.setSize(24);
        m_selectFontObj.setTransXYZ(-188.0f,2.0f,0.0f);
        m_selectFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
        m_selectFontObj.setPlacement(FontObj.PLACE.RIGHT);
        m_selectFontObj.setParentObj(this);
        m_selectFontObj.text("0/35");
        
        m_priceFontObj = new FontObj();
        m_priceFontObj.setSize(24);
        m_priceFontObj.setTransXYZ(0.0f,2.0f,0.0f);
        m_priceFontObj.setColor(1.0f,1.0f,1.0f,1.0f);
        m_priceFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_priceFontObj.setParentObj(this);
        m_priceFontObj.text("0G");
        
        //注意系
        m_cautionBaseObj = null;
        m_cautionObj = null;
        if(checkCaution()){
            m_cautionBaseObj = new SS5AnimeObj();
            m_cautionBaseObj.load("Graphics/UI/anim/listsystem.bytes");
            m_cautionBaseObj.setTransXYZ(0.0f,48.0f,0.0f);
            m_cautionBaseObj.changeSeq(11,false);
            m_cautionBaseObj.setParentObj(this);
            
            m_cautionObj = new SS5AnimeObj();
            m_cautionObj.load("Graphics/UI/anim/listsystem.bytes");
            m_cautionObj.setTransXYZ(0.0f,48.0f,0.0f);
            m_cautionObj.changeSeq(12,false);
            m_cautionObj.setParentObj(this);
        }
        
        //---
        
        m_selectCount = ListSceneManager.m_sellList.Count;
        m_selectFontObj.text(m_selectCount.ToString() + "/35");
        calcSellMoney();
        
        //-
        int money = UserInfo.MONEY + m_sellMoney;
        if(money > 999999999){money = 999999999;}

        m_priceFontObj.text(UserInfo.MONEY.ToString() + "G → ");
        m_priceFontObj.textAdd(money.ToString() + "G",new Color(0.0f,0.9f,1.0f,1.0f));
    }

    //売却確認画面リセット
    public void resetConfirm(){
        // Dropping the caution parts makes exec and draw skip them; the rest of the confirm bar
        // stays as built.
        m_cautionBaseObj = null;
        m_cautionObj = null;
    }
    
    /// <summary>
    /// Recomputes the sale total from zero over ListSceneManager.m_sellList. Each entry counts by
    /// its first non-null field, in the order porter, rider, item, special item. An entry with none
    /// of them adds nothing.
    /// </summary>
    public void calcSellMoney(){
        SellData sellData = null;
        m_sellMoney = 0;

        for(int i=0;i<ListSceneManager.m_sellList.Count;i++){
            sellData = ListSceneManager.m_sellList[i];
            // Levelled units add a tenth of the base price per level above 1, using integer
            // division. Price 250 at level 4 gives 250 + 3 × 25 = 325, while price 9 adds nothing
            // per level.
            if(sellData.m_porter != null){
                //個体×Lvの売値
                m_sellMoney += sellData.m_porter.m_mdata.m_price + (sellData.m_porter.m_lv - 1) * (sellData.m_porter.m_mdata.m_price / 10);
            }else if(sellData.m_rider != null){
                //個体×Lvの売値
                m_sellMoney += sellData.m_rider.m_mdata.m_price + (sellData.m_rider.m_lv - 1) * (sellData.m_rider.m_mdata.m_price / 10);
            }else if(sellData.m_item != null){
                //個体の売値
                m_sellMoney += sellData.m_item.m_mdata.m_price;
            }else if(sellData.m_itemSp != null){
                //売値×数
                m_sellMoney += (sellData.m_itemSp.m_mdata.m_price * sellData.m_itemSp.m_num);
            }
        }
        
    }
    //注意表記が必要か？判定
    public bool checkCaution(){
        // Returns true at the first entry whose master rarity is 3 or more, checking fields in the
        // same priority as calcSellMoney. An empty list gives false.
        SellData sellData = null;

        for(int i=0;i<ListSceneManager.m_sellList.Count;i++){
            sellData = ListSceneManager.m_sellList[i];
            if(sellData.m_porter != null){
                if(sellData.m_porter.m_mdata.m_rarity >= 3){return true;}
            }else if(sellData.m_rider != null){
                if(sellData.m_rider.m_mdata.m_rarity >= 3){return true;}
            }else if(sellData.m_item != null){
                if(sellData.m_item.m_mdata.m_rarity >= 3){return true;}
            }else if(sellData.m_itemSp != null){
                if(sellData.m_itemSp.m_mdata.m_rarity >= 3){return true;}
            }
        }
        
        return false;
    }
    
    //---
    public void updataCalc(){
        // -10 never equals a real count, so the next exec in mode 0 rebuilds the count and price
        // text.
        m_selectCount = -10;
    }

}
