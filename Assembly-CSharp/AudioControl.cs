using UnityEngine;
/// <summary>
/// 音量控制: keeps the AudioSource beside it at its own volume times the setting's volume.
/// </summary>
public class AudioControl : MonoBehaviour
{
    //每帧音量减小的值（大于0时淡出）
    public float VolDownSpeed;
    private AudioSource _audio;
    private float volume;

    void Awake()
    {
        _audio = gameObject.GetComponent<AudioSource>();
        volume = _audio.volume;
    }

    void Update()
    {
        if (VolDownSpeed > 0)
        {
            volume = Mathf.Max(0, volume - VolDownSpeed);
        }
        _audio.volume = volume * GameSetting.Info.Volume;
    }

    /// <summary>
    /// Plays the clip again over any play still sounding.
    /// </summary>
    public void PlayNew()
    {
        _audio.PlayOneShot(_audio.clip);
    }
}
