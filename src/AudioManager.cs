using UnityEngine;

public enum AudioClipType { 
	BeginMusic,
	PlayNowMusic,
	GameOverMusic,

	FrictionSound,
	BigBongSound,
	BtnDowSound,
	BtnUpSound,
	BtnDow2Sound,
	FinishNodes,
		
		Nothing,

	PauseMusic,
	PlayStatrt,
	BtnMoveSound,
	PlayerPerson,
	BtnDow1Sound,
	NetErrorSound
}

#if UNITY_EDITOR
public class AudioManager:MonoBehaviour{
	
	//use to play music
	public AudioSource Bone;
	public AudioSource Node;
	public AudioSource BtnDow;
	public AudioSource BtnUp;
	public AudioSource BtnDow2;
	public AudioSource FinishNodes;
	public AudioClip[] Sources=new AudioClip[10];

	
	public void PlayAudio(AudioClipType audioType,float volume){
		
		switch(audioType){
		case AudioClipType.FrictionSound:
			Bone.clip=Sources[(int)AudioClipType.FrictionSound];
			Bone.volume=volume;

			Bone.Play();
			break;
		case AudioClipType.BigBongSound:
			Node.clip=Sources[(int)AudioClipType.BigBongSound];
			Node.volume=volume;

			Node.Play();
			break;
		case AudioClipType.BtnDowSound:
			BtnDow.clip=Sources[(int)AudioClipType.BtnDowSound];
			BtnDow.volume=volume;

			BtnDow.Play();
			break;
		case AudioClipType.BtnUpSound:
			BtnUp.clip=Sources[(int)AudioClipType.BtnUpSound];
			BtnUp.volume=volume;

			BtnUp.Play();
			break;
		case AudioClipType.BtnDow2Sound:
			BtnDow2.clip=Sources[(int)AudioClipType.BtnDow2Sound];
			BtnDow2.volume=volume;

			BtnDow2.Play();
			break;
		case AudioClipType.FinishNodes:
			FinishNodes.clip=Sources[(int)AudioClipType.FinishNodes];
			FinishNodes.volume=volume;
			
			FinishNodes.Play();
			break;
		}
	}
}
#endif
