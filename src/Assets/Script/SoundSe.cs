using UnityEngine;

//====================================================================================
// SEの制御 (GameObject "SoundSe" に AudioSource と一緒に付ける)
//====================================================================================
public class SoundSe : MonoBehaviour
{
	// 開始
	public void Start()
	{
		StSound.setAudioSourceSe( GetComponent<AudioSource>() );
	}

	// 毎フレームの実行
	public void Update()
	{
		StSound.execSe();
	}
}
