using UnityEngine;
using System.Collections;

/// <summary>
/// 効果音の再生。1～6はヘルパーの打撃音、7はタップ、8は美少女の登場、9は成功、10は逃げられた時、11はレベルアップ・解放。
/// </summary>
public class SoundManager : MonoBehaviour {
	const int seAllNum = 11;

	AudioSource audioSource;
	AudioClip[] seClip;

	void Awake() {
		audioSource = GetComponent<AudioSource>();

		seClip = new AudioClip[seAllNum + 1];
		for (int i = 1; i <= seAllNum; i++) {
			seClip[i] = Resources.Load<AudioClip>("Sound/se_" + i);
		}
	}

	//効果音を指定の音量で再生
	public void SEPlay(int seNum, float volume) {
		audioSource.PlayOneShot(seClip[seNum], volume);
	}
}
