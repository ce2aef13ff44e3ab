/*
 * Builds one row of the gacha history from a single GachaHistoryData. The row has a frame, an
 * icon, a character name, the acquisition date, an optional sphere badge and an optional line
 * naming a pair partner or sender. setup picks the frame sequence and badge from digits of m_gId
 * and picks the icon from the kind fields. Each frame, exec culls the row when its screen y leaves
 * a fixed band and only updates children while visible. draw reuses the flag that exec set, so
 * exec must run before draw in a frame.
 */
using UnityEngine;

public class GachaHistorySingleObj : BaseObj
{
    /// <summary>
    /// This flag is set by exec on every frame and read by draw. It starts false, so nothing is
    /// drawn before the first exec.
    /// </summary>
    public bool m_drawFlag = false;

    /// <summary>
    /// The visible band extends past the screen edges, to TOP + 27 at the top and BOTTOM - 77 at
    /// the bottom, so rows that are partly on screen still draw.
    /// </summary>
    public float m_drawTop = DisplayPos.TOP - 50f + 77f;
    public float m_drawBottom = DisplayPos.BOTTOM - 77f;
    public Vector2 m_scPos = new Vector2();

    protected GachaHistoryData m_data;
    protected SS5AnimeObj m_baseObj;
    protected SS5AnimeObj m_pairObj;
    protected SS5AnimeObj m_sphereObj;
    protected IconSingleObj m_iconObj;
    protected FontObj m_nameFontObj;
    protected FontObj m_pairNameFontObj;
    protected FontObj m_dateFontObj;

    override public void init()
    {
    }

    override public void exec()
    {
        calcMatrix();

        // The translation column of the world matrix gives the row's screen position after the
        // scroll offset and the parent transforms are applied.
        m_scPos.Set(m_mat.m03, m_mat.m13);
        m_drawFlag = true;
        if (m_drawTop < m_scPos.y)
        {
            m_drawFlag = false;
        }
        else if (m_drawBottom > m_scPos.y)
        {
            m_drawFlag = false;
        }

        if (!m_drawFlag) return;

        if (m_baseObj != null) m_baseObj.exec();
        if (m_pairObj != null) m_pairObj.exec();
        if (m_sphereObj != null) m_sphereObj.exec();
        if (m_iconObj != null) m_iconObj.exec();
        if (m_nameFontObj != null) m_nameFontObj.exec();
        if (m_pairNameFontObj != null) m_pairNameFontObj.exec();
        if (m_dateFontObj != null) m_dateFontObj.exec();
    }

    override public void draw()
    {
        if (!m_drawFlag) return;

        if (m_baseObj != null) m_baseObj.draw();
        if (m_pairObj != null) m_pairObj.draw();
        if (m_sphereObj != null) m_sphereObj.draw();
        if (m_iconObj != null) m_iconObj.drawIcon();
        if (m_nameFontObj != null) m_nameFontObj.draw();
        if (m_pairNameFontObj != null) m_pairNameFontObj.draw();
        if (m_dateFontObj != null) m_dateFontObj.draw();
    }

    override public void exit()
    {

    }

    public void setup(GachaHistoryData data)
    {
        m_data = data;

        // The digits of m_gId select the visuals. For example, 312345 gives gType = 3 (312345 /
        // 100000) and gDetail = 31 % 10 = 1.
        int gType = data.m_gId / 100000;
        int gDetail = (data.m_gId / 10000) % 10;

        m_baseObj = new SS5AnimeObj();
        m_baseObj.load("Graphics/UI/anim/gacha.bytes");
        // The frame sequence is 2 when gType is 3. Otherwise it is 1 when m_kind is 1, and 0 for
        // any other kind.
        if (gType == 3)
        {
            m_baseObj.changeSeq2(0, 2, false);
        }
        else
        {
            if (m_data.m_kind == 1)
            {
                m_baseObj.changeSeq2(0, 1, false);
            }
            else
            {
                m_baseObj.changeSeq2(0, 0, false);
            }
        }
        m_baseObj.setParentObj(this);

        // The main item is checked before the pair fields. If neither m_kind nor m_pairKind is 1
        // or 2, iconKind and iconId stay 0.
        int iconKind = 0;
        int iconId = 0;
        if (m_data.m_kind == 1)
        {
            iconKind = 1;
            iconId = m_data.m_id;
        }
        else if (m_data.m_kind == 2)
        {
            iconKind = 2;
            iconId = m_data.m_id;
        }
        else if (m_data.m_pairKind == 1)
        {
            iconKind = 1;
            iconId = m_data.m_pairId;
        }
        else if (m_data.m_pairKind == 2)
        {
            iconKind = 2;
            iconId = m_data.m_pairId;
        }

        string nameStr = string.Empty;
        // Only iconKind 1 looks up a porter. Any other value, including the fallback 0, looks up a
        // rider. nameStr stays empty if the lookup returns null.
        if (iconKind == 1)
        {
            PorterData porterData = DatabaseManager.getPorter(iconId);
            if (porterData != null)
            {
                nameStr = porterData.m_name;
            }
        }
        else
        {
            RiderData riderData = DatabaseManager.getRider(iconId);
            if (riderData != null)
            {
                nameStr = riderData.m_name;
            }
        }

        // gDetail 1 wins over gType. For example, 212345 has gType 2 but gDetail 1, so it gets
        // badge variant 0 rather than 1. Any other gType with another gDetail gets no badge, and
        // m_sphereObj stays null.
        if (gDetail == 1)
        {
            m_sphereObj = new SS5AnimeObj();
            m_sphereObj.load("Graphics/UI/anim/gacha.bytes");
            m_sphereObj.setTransXYZ(436f, 18f, 0f);
            m_sphereObj.changeSeq2(27, 0, false);
            m_sphereObj.setParentObj(this);
        }
        else if (gType == 1 || gType == 2)
        {
            m_sphereObj = new SS5AnimeObj();
            m_sphereObj.load("Graphics/UI/anim/gacha.bytes");
            m_sphereObj.setTransXYZ(436f, 18f, 0f);
            m_sphereObj.changeSeq2(27, 1, false);
            m_sphereObj.setParentObj(this);
        }

        // The icon, name and date are parented to the frame animation, so they follow its
        // transform. The badges and the pair plate are parented to this row directly.
        m_iconObj = new IconSingleObj();
        m_iconObj.setTransXYZ(-424f, 0f, 0f);
        m_iconObj.setScaleXYZ(0.65f, 0.65f, 1f);
        m_iconObj.setupSimple(iconId);
        m_iconObj.setParentObj(m_baseObj);

        m_nameFontObj = new FontObj();
        m_nameFontObj.setTransXYZ(-372f, -15f, 0f);
        m_nameFontObj.setSize(22);
        m_nameFontObj.setColor(1f, 1f, 1f, 1f);
        m_nameFontObj.text(nameStr);
        m_nameFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_nameFontObj.setParentObj(m_baseObj);

        // A pair name takes precedence over a sender name. When both are null, m_pairObj and
        // m_pairNameFontObj stay null, and the null checks in exec and draw skip them.
        if (data.m_pairName != null)
        {
            m_pairObj = new SS5AnimeObj();
            m_pairObj.load("Graphics/UI/anim/gacha.bytes");
            m_pairObj.setTransXYZ(40f, 22f, 0f);
            m_pairObj.changeSeq2(21, 0, false);
            m_pairObj.setParentObj(this);

            m_pairNameFontObj = new FontObj();
            m_pairNameFontObj.setTransXYZ(94f, 24f, 0f);
            m_pairNameFontObj.setSize(20);
            m_pairNameFontObj.setColor(1f, 1f, 1f, 1f);
            m_pairNameFontObj.text(data.m_pairName + " さんが入手");
            // The width limit of 320 keeps a long partner name within the plate that starts at x
            // 94.
            m_pairNameFontObj.setStrWidthLimit(320f);
            m_pairNameFontObj.setPlacement(FontObj.PLACE.LEFT);
            m_pairNameFontObj.setParentObj(m_baseObj);
        }
        else if (data.m_senderName != null)
        {
            m_pairObj = new SS5AnimeObj();
            m_pairObj.load("Graphics/UI/anim/gacha.bytes");
            m_pairObj.setTransXYZ(40f, 22f, 0f);
            m_pairObj.changeSeq2(21, 1, false);
            m_pairObj.setParentObj(this);

            m_pairNameFontObj = new FontObj();
            m_pairNameFontObj.setTransXYZ(94f, 24f, 0f);
            m_pairNameFontObj.setSize(20);
            m_pairNameFontObj.setColor(1f, 1f, 1f, 1f);
            m_pairNameFontObj.text(data.m_senderName + " さんのバディガチャから入手");
            m_pairNameFontObj.setStrWidthLimit(320f);
            m_pairNameFontObj.setPlacement(FontObj.PLACE.LEFT);
            m_pairNameFontObj.setParentObj(m_baseObj);
        }

        m_dateFontObj = new FontObj();
        m_dateFontObj.setTransXYZ(-290f, 22f, 0f);
        m_dateFontObj.setSize(20);
        m_dateFontObj.setColor(1f, 1f, 1f, 1f);
        // m_date holds UTC Unix time. UserInfo converts it into the displayed JST string.
        m_dateFontObj.text(UserInfo.convertUtcUnixToJstStr(m_data.m_date));
        m_dateFontObj.setPlacement(FontObj.PLACE.LEFT);
        m_dateFontObj.setParentObj(m_baseObj);
    }
}
