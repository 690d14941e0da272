/*
 * Keeps one scene-wide audio controller reachable through a static instance that is set in Awake.
 * Each frame it checks the active scene name: menu music is hidden in the four battle scenes and
 * shown elsewhere, while battle music is created on entering a battle scene and destroyed on
 * leaving it. New sources come from PrefableManager and take their volume as a category volume
 * times the main volume. SetVolume stores new values and pushes them to existing Audios sources.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 音效管
/// </summary>
public class AudioManager : MonoBehaviour {
    private GameObject _MenuBgmAS;
    private GameObject _BattlebgmAS;
    private AudioSource _MoveSource;
    /// <summary>
    /// Assigned in Awake, so other scripts can use it from their Start onward.
    /// </summary>
    public static AudioManager _Instance;
    public float _MainVolume = 1f;
    public float _BGMVolume=1;
    public float _EffectVolume=1;
    private void Awake() {
        _Instance = this;
    }
    void Start() {
        _MenuBgmAS = BackGroundSound("Menu");
    }
    void Update() {
        if (_MenuBgmAS != null) {
            if (IsBattleScene()) {
                _MenuBgmAS.SetActive(false);
            }
            else {
                if (!_MenuBgmAS.activeSelf) {
                    _MenuBgmAS.SetActive(true);
                }
            }
        }
        // After Destroy, Unity's == null test turns true, so the battle music is created again on
        // each return to a battle scene.
        if ( IsBattleScene() && _BattlebgmAS == null) {
            _BattlebgmAS = BackGroundSound("Battle");
        }
        if (_BattlebgmAS != null && !IsBattleScene()) {
            Destroy(_BattlebgmAS);
        }
    }
    /// <summary>
    /// 声音管理
    /// </summary>
    /// <param name="index"></param>
    /// <param name="v"></param>
    public void SetVolume(int index, float v) {
        // Index 0 sets main, 1 background music and 2 effects; any other index changes nothing but
        // still reapplies the current volumes.
        switch (index) {
            //主音效
            case 0:
                this._MainVolume = v;
                break;
            //背景音乐
            case 1:
                this._BGMVolume = v;
                break;
            //音效
            case 2:
                this._EffectVolume = v;
                break;
        }
        // Only Effect and BGM sources are updated, each by category times main, e.g. main 0.5 and
        // effect 0.8 give effect sources 0.4; None and UI sources keep their volume.
        var allAduio = FindObjectsOfType<Audios>();
        for (int i = 0; i < allAduio.Length; i++) {
            if (allAduio[i] != null) {
                if (allAduio[i]._AudioSourceType == AudioSourceType.Effect) {
                    allAduio[i].GetComponent<AudioSource>().volume = _EffectVolume * _MainVolume;
                }
                else if (allAduio[i]._AudioSourceType == AudioSourceType.BGM) {
                    allAduio[i].GetComponent<AudioSource>().volume = _BGMVolume * _MainVolume;
                }
            }
        }
    }
    /// <summary>
    /// 背景音乐
    /// </summary>
    /// <param name="clipName"></param>
    /// <returns></returns>
    public GameObject BackGroundSound(string clipName) {
        var clip= Resources.Load("Audio/BackGroundBGM/" + clipName, typeof(AudioClip)) as AudioClip;
        AudioSource source = PrefableManager._Instance.LoadPrefabsAudioSource("BGM");
        source.clip = clip;
        source.volume = _BGMVolume * _MainVolume;
        source.Play();
        // Setting loop after Play still takes effect, so the music repeats until its object is
        // hidden or destroyed.
        source.loop = true;
        // Parenting to the manager keeps both music objects under it.
        source.gameObject.transform.SetParent(this.transform);
        return source.gameObject;
    }
    /// <summary>
    /// 角色移点音效
    /// </summary>
    /// <param name="clipname"></param>
    /// <param name="parent"></param>
    public void MoveAudio(string clipname,Transform parent) {
        // The first call only creates the shared source and marks it None, so its Audios component
        // never destroys it; later calls play a clip only once the previous one has stopped, so
        // overlapping move sounds are dropped.
        if (_MoveSource == null) {
            _MoveSource = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource");
            _MoveSource.GetComponent<Audios>()._AudioPrefabsType = AudioPrefabsType.None;
        }
        else if (!_MoveSource.isPlaying&&clipname!=null) {
             AudioClip clip = PrefableManager._Instance.LoadPrefabsAudioClip(clipname);
            _MoveSource.volume = _EffectVolume * _MainVolume;
            _MoveSource.PlayOneShot(clip);
            // Audios resets the local position every frame, so after reparenting the sound sits at
            // the moving object.
            _MoveSource.gameObject.transform.SetParent(parent);
            if (clip == null) {
                Debug.LogError(clipname + "==" + "Null");
            }
        }
    }
    /// <summary>
    /// 局内技能(非视频或UI固定音效)
    /// </summary>
    /// <param name="clipName"></param>
    public GameObject BattleSoundEffect(string clipName) {
        AudioClip clip = PrefableManager._Instance.LoadPrefabsAudioClip(clipName);
        AudioSource source = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource");
        source.volume = _EffectVolume * _MainVolume;
        source.PlayOneShot(clip);      
        if(clip==null)
        {
            Debug.LogError(clipName + "==" + "Null");
        }
        if (source == null) {
            Debug.LogError(source + "==" + "Null");
        }
        return source.gameObject;
    }
    /// <summary>
    /// 局外技能(非视频或UI固定音效)
    /// </summary>
    /// <param name="clipName"></param>
    public GameObject OnClickSoundEffect(string clipName) {
        AudioClip clip = PrefableManager._Instance.LoadPrefabsAudioClip(clipName);
        AudioSource source = PrefableManager._Instance.LoadPrefabsAudioSource("AudioSource2D");
        source.volume = _EffectVolume * _MainVolume;
        source.PlayOneShot(clip);
        if (clip == null) {
            Debug.LogError(clipName + "==" + "Null");
        }
        if (source == null) {
            Debug.LogError(source + "==" + "Null");
        }
        return source.gameObject;
    }
    /// <summary>
    /// 是否战斗场景
    /// </summary>
    /// <returns></returns>
    private bool IsBattleScene() {
        // Names must match exactly; every other scene counts as a menu scene.
        if (SceneManager.GetActiveScene().name == "SampleScene" || SceneManager.GetActiveScene().name == "OneSampleScene"
            || SceneManager.GetActiveScene().name == "NewPlayerScene" || SceneManager.GetActiveScene().name == "OneAndOneScene") {
            return true;
        }
        else {
            return false;
        }
    }
}
