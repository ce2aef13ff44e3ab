/// <summary>
/// An effect that follows a porter at +128,+64. It plays an opening sequence, then holds sequence 1
/// for 181 frames while finishing any fog every frame, then plays sequence 2 and kills itself.
/// setup must supply the porter before the first exec, since exec reads the porter's position every
/// frame; setup ignores the id argument.
/// </summary>
public class RunEffect004 : RunEffectBaseObj
{
    private int m_phase;
    private int m_timer;
    private PorterBaseObj m_porterObj;

    public override void init()
    {
    }

    public override void exec()
    {
        switch (m_phase)
        {
            case 0:
                if (checkAnimEnd())
                {
                    changeSeq(1, false);
                    m_phase++;
                }
                break;
            case 1:
                m_timer++;
                if (m_timer > 180)
                {
                    changeSeq(2, false);
                    m_phase++;
                }
                RunEffectManager.itemFogFinish();
                break;
            case 2:
                if (checkAnimEnd())
                {
                    kill();
                    m_phase++;
                }
                break;
        }
        this.setTransX(this.m_porterObj.getTrans().x + 128f);
        this.setTransY(this.m_porterObj.getTrans().y + 64f);
        base.exec();
    }

    public override void draw()
    {
        base.draw();
    }

    public override void exit()
    {
    }

    public void setup(PorterBaseObj pobj, int id)
    {
        this.m_porterObj = pobj;
    }
}
