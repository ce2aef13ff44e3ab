/*
 * One touchable shop icon for a merchant entry. setup builds the icon from the entry's kind and
 * registers a button controller. After that, exec runs every frame: it reads touch 0, tells a long
 * press from a tap, and checks whether the touch point falls on the icon. On a hit it leaves an
 * "itemID,kind,HOLD" or "itemID,kind,TRIG" string for checkTouchIcon to return.
 */
using UnityEngine;

public class MerchIconObj : BaseIconObj{
    
    protected MerchantData   m_data;             //データ
    protected float          m_holdTime = 0.0f;
    /// <summary>
    /// Reset to null at the start of every exec, so it only holds a value during the frame the
    /// touch fires.
    /// </summary>
    public string            m_returnStr = null;  //トッチしてたら入る
    protected IconSingleObj  m_iconObj;
    protected ButtonBaseObj  m_buttonControllObj = null;   //ボタン制御管理
    
    //--------------|--------------|--------------|--------------|--------------|

    public override void init(){
        base.init();
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void exec(){
        m_returnStr = null;
        if(m_buttonControllObj != null && m_buttonControllObj.isActive()){
            // The press flag is cleared each frame and set true only on the frame a HOLD or TRIG
            // fires.
            m_buttonControllObj.setPressFlag(false);
            if(StTouch.getHold(0)){
                if(!StTouch.checkMinDrag(0,16.0f)){
                    // Counts frames held without dragging 16 units; movement pauses the count but
                    // does not reset it.
                    ++m_holdTime;
                }
                // Exact equality makes HOLD fire once, since the count keeps rising while the
                // touch stays held.
                if(m_holdTime == 10.0f){
                    Vector2 pos = StTouch.getHoldPos(0);
                    // m03 and m13 are the translation of the icon's matrix, i.e. its x and y
                    // position.
                    Vector2 iconPos = new Vector2(m_iconObj.getMatrix().m03,m_iconObj.getMatrix().m13);
                    // The hit area is a 108-wide square centred on the icon with strict bounds.
                    // For an icon at (100,200), x must lie between 46 and 154.
                    if(iconPos.x - 54.0f < pos.x && pos.x < iconPos.x + 54.0f &&
                       iconPos.y - 54.0f < pos.y && pos.y < iconPos.y + 54.0f){
                        m_returnStr = m_data.m_itemID.ToString() + "," + m_data.m_kind.ToString() + ",HOLD";
                        m_buttonControllObj.setPressFlag(true);
                    }
                }
            }else if(StTouch.getRelease(0) && !StTouch.checkMinDrag(0,16.0f) && m_holdTime < 10.0f){
                Vector2 pos = StTouch.getReleasePos(0);
                Vector2 iconPos = new Vector2(m_iconObj.getMatrix().m03,m_iconObj.getMatrix().m13);
                if(iconPos.x - 54.0f < pos.x && pos.x < iconPos.x + 54.0f &&
                   iconPos.y - 54.0f < pos.y && pos.y < iconPos.y + 54.0f){
                    m_returnStr = m_data.m_itemID.ToString() + "," + m_data.m_kind.ToString() + ",TRIG";
                    m_buttonControllObj.setPressFlag(true);
                }
            }else{
                m_holdTime = 0.0f;
            }
        }
        
        //---
        
        calcMatrix();
        if(m_iconObj != null){
            m_iconObj.exec();
        }
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void draw(){
        if(m_iconObj != null){
            m_iconObj.draw();
            m_iconObj.drawIcon();
        }
    }

    //--------------|--------------|--------------|--------------|--------------|

    public override void exit(){
        base.exit();
        if(m_buttonControllObj != null){
            m_buttonControllObj.registOut();
        }
    }

    //--------------|--------------|--------------|--------------|--------------|

    public void setup(MerchantData data){
        m_data = data;
        // reset nulls the controller, so a new one is always registered below.
        reset();
        
        //-
        if(m_buttonControllObj == null){
            m_buttonControllObj = new ButtonBaseObj();
            m_buttonControllObj.regist("ショップアイコン");
        }

        m_iconObj.setTransXYZ(0.0f,0.0f,0.0f);
        // Kinds outside 1 to 7 leave the new icon without any setup call.
        switch(m_data.m_kind){
        case 1:
            m_iconObj.setupP(m_data.m_itemID);
            break;
        case 2:
            m_iconObj.setupR(m_data.m_itemID);
            break;
        case 3:
            m_iconObj.setupItemSp(m_data.m_itemID);
            break;
        case 4:
        case 5:
        case 6:
        case 7:
            m_iconObj.setupItem(m_data.m_itemID);
            break;
        }
        m_iconObj.setParentObj(this);
    }
    
    public void reset(){
        m_iconObj = new IconSingleObj();
        
        if(m_buttonControllObj != null){
            m_buttonControllObj.registOut();
            m_buttonControllObj = null;
        }
    }

    public string checkTouchIcon(){
        return m_returnStr;
    }
    
}
