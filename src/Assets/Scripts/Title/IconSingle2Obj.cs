/*
 * Variant of the list icon whose exec builds its matrix through calcMatrix and does not call
 * calcColor. It culls against the same vertical band and advances every attached part except the
 * new mark. Its draw is empty, so the icon is drawn through the inherited drawIcon, drawAttach and
 * drawCommon.
 */
using UnityEngine;

public class IconSingle2Obj : IconSingleObj
{
	public IconSingle2Obj()
	{
	}
	
	public override void init()
	{
		base.init();
	}
	
	public override void exec()
	{
		calcMatrix();

		m_scPos.Set(m_mat.m03, m_mat.m13);
		if(CameraManager.m_traseCamera != null){
			m_scPos.x -= CameraManager.m_traseCamera.transform.position.x;
			m_scPos.y -= CameraManager.m_traseCamera.transform.position.y;
		}
		
		m_drawFlag = true;
		// An icon outside the band returns before any part is advanced.
		if(m_drawTop < m_scPos.y){
			m_drawFlag = false;
			return;
		}
		if(m_drawBottom > m_scPos.y){
			m_drawFlag = false;
			return;
		}

		if(m_lvNumObj != null){
			m_lvNumObj.exec();
		}

		if(m_lockObj != null){
			m_lockObj.exec();
		}

		if(m_highLightObj != null){
			m_highLightObj.exec();
		}

		if(m_partsLvObj != null){
			m_partsLvObj.exec();
		}
		if(m_partsNumObj != null){
			m_partsNumObj.exec();
		}
		if(m_partsSelectObj != null){
			m_partsSelectObj.exec();
		}
		if(m_partsUseObj != null){
			m_partsUseObj.exec();
		}
		if(m_partsLockObj != null){
			m_partsLockObj.exec();
		}
	}

	public override void draw()
	{
	}

	public override void exit()
	{
		base.exit();
	}
}
