using UnityEngine;

public class SoundVolume {
	
	public float BGM = 1f;			//BGM音量
	public float Voice = 1f;		//音声ボリューム
	public float SE = 1f;			//SEボリューム
	public bool Mute = false;		//ミュート
	
	//初期化
	public void Init(){
		BGM = 1;
		Voice = 1;
		SE = 1;
		Mute = false;
	}
}
