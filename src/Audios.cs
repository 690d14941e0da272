/*
 * Tags an audio object with a category that AudioManager.SetVolume uses to choose its volume. When
 * marked Destory, the object removes itself half a second after its sound stops. Every frame the
 * object is pinned to its parent's origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public enum AudioSourceType
{
    None,
    BGM,
    Effect,
    UI
}
public enum AudioPrefabsType
{
    None,
    Destory,
}

/// <summary>
/// 音效
/// </summary>
public class Audios : MonoBehaviour {
    public AudioSourceType _AudioSourceType;
    public AudioPrefabsType _AudioPrefabsType;

    private AudioSource _AudioSource;
    void Start () {
        _AudioSource = GetComponent<AudioSource>();
        if(_AudioPrefabsType == AudioPrefabsType.Destory) {
            StartCoroutine(DestorySelfIE());
        }
    }

    IEnumerator DestorySelfIE() {
        yield return new WaitUntil(() => { return !_AudioSource.isPlaying; });
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
   
    void Update () {
        this.transform.localPosition = Vector3.zero;
	}
}
