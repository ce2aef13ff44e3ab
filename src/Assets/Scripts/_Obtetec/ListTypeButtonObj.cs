/*
 * Button for a list type tab that is drawn through m_ssaObj. It reports a press for one frame when
 * a touch starts and ends inside it. A selected button ignores new touches and shows the sequence
 * after its base sequence. An inactive button is greyed out and takes no input.
 */
using UnityEngine;

public class ListTypeButtonObj : CommonButtonObj
{
    public bool m_selectFlag = false;
    public int m_baseSeq = 0;

    public ListTypeButtonObj()
    {
    }

    public override void init()
    {

    }

    public override void exec()
    {
        if (m_ssaObj == null)
        {
            return;
        }

        // Cleared every frame, so press() is true only in the frame when the release is detected.
        m_pressFlag = false;

        // Inactive buttons are drawn dimmed at 0.7 and skip touch handling entirely.
        if (isActive() == false)
        {
            m_ssaObj.setColor(0.7f, 0.7f, 0.7f, 1.0f);
            calcMatrix();
            m_ssaObj.exec();
            return;
        }
        else
        {
            m_ssaObj.setColor(1.0f, 1.0f, 1.0f, 1.0f);
        }

        // Takes the screen position from the translation column of the object's matrix, minus the
        // tracking camera position if one exists, and uses it as the touch rectangle origin.
        Vector2 pos = new Vector2(m_ssaObj.getMatrix().m03, m_ssaObj.getMatrix().m13);
        if (CameraManager.m_traseCamera != null)
        {
            pos.x -= CameraManager.m_traseCamera.transform.position.x;
            pos.y -= CameraManager.m_traseCamera.transform.position.y;
        }

        // Touch states: 0 is idle and starts only when not selected, 1 is pressed, and 2 waits for
        // the finger to lift. In state 1, holding inside keeps the state, releasing inside fires
        // the press, and moving out goes to 2, which never fires a press.
        switch (m_state)
        {
            case 0:
                if (m_selectFlag == false)
                {
                    if (StTouch.touchRectTrigger(0, pos.x, pos.y, m_width, m_height) == true)
                    {
                        m_state++;
                    }
                }
                break;
            case 1:
                if (StTouch.touchRectHold(0, pos.x, pos.y, m_width, m_height) == true)
                {
                }
                else if (StTouch.touchRectTriggerRelease(0, pos.x, pos.y, m_width, m_height) == true)
                {
                    m_pressFlag = true;
                    m_state = 0;
                }
                else
                {
                    m_state++;
                }
                break;
            case 2:
                if (StTouch.getHold(0) == false)
                {
                    m_state = 0;
                }
                break;
        }

        // The button shrinks to 90% only while in state 1, giving press feedback.
        switch (m_state)
        {
            default:
                m_scale.x = 1.0f;
                m_scale.y = 1.0f;
                break;
            case 1:
                m_scale.x = 0.90f;
                m_scale.y = 0.90f;
                break;
        }


        calcMatrix();
        m_ssaObj.exec();
    }

    public override void draw()
    {
        if (m_ssaObj != null)
        {
            m_ssaObj.draw();
        }
    }

    public override void exit()
    {
        base.exit();
    }

    public override bool press()
    {
        return m_pressFlag;
    }

    /// <summary>
    /// Shows sequence m_baseSeq + 1 and blocks new touches, because state 0 ignores them while
    /// m_selectFlag is set. selectOff restores m_baseSeq.
    /// </summary>
    public void selectOn()
    {
        m_ssaObj.changeSeq2(m_ssaObj.getSeqNum(), (m_baseSeq + 1), false);
        m_selectFlag = true;
    }
    public void selectOff()
    {
        m_ssaObj.changeSeq2(m_ssaObj.getSeqNum(), m_baseSeq, false);
        m_selectFlag = false;
    }
    public void setBaseSeq(int seq)
    {
        m_baseSeq = seq;
    }
}
