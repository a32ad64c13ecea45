using UnityEngine;

//****************************************************************************
// Music and sound effects, with their volumes
//****************************************************************************
public class GOMusicMgr : MonoBehaviour
{
	public static GOMusicMgr m_Instance;
	public static float m_MusicVol = 1f;
	public static float m_SoundEffectVol = 1f;

	AudioSource m_Music;
	AudioSource m_Effects;
	float m_MusicClipVol = 1f;

	void Awake()
	{
		// The persistent managers wake before any scene script, whichever scene comes first, so
		// the saved settings (the volumes among them) are read here.
		PrefMgr.EnsureLoaded();
		m_Instance = this;
		m_Music = gameObject.AddComponent<AudioSource>();
		m_Effects = gameObject.AddComponent<AudioSource>();
	}

	public static void AddMusicVol(float _Delta)
	{
		m_MusicVol = Mathf.Clamp(m_MusicVol + _Delta, 0f, 1f);
		if (m_Instance != null)
		{
			m_Instance.m_Music.volume = m_MusicVol * m_Instance.m_MusicClipVol;
		}
	}

	public static void AddSoundEffectVol(float _Delta)
	{
		m_SoundEffectVol = Mathf.Clamp(m_SoundEffectVol + _Delta, 0f, 1f);
	}

	/// <summary>
	/// Loops the clip as the music, unless it is already playing.
	/// </summary>
	public static void PlayMusic(AudioClip _Clip, float _Vol)
	{
		if (m_Instance == null || (m_Instance.m_Music.clip == _Clip && m_Instance.m_Music.isPlaying))
		{
			return;
		}
		m_Instance.m_MusicClipVol = _Vol;
		m_Instance.m_Music.clip = _Clip;
		m_Instance.m_Music.volume = m_MusicVol * _Vol;
		m_Instance.m_Music.Play();
	}

	public static void PlayClip2D(AudioClip _Clip, float _Vol = 1)
	{
		if (m_Instance != null && _Clip != null)
		{
			m_Instance.m_Effects.PlayOneShot(_Clip, m_SoundEffectVol * _Vol);
		}
	}

	public static void PlayClip2D(string _ClipPath, float _Vol = 1)
	{
		PlayClip2D(Resources.Load(_ClipPath) as AudioClip, _Vol);
	}

	public override string ToString()
	{
		return "music " + (m_Music.clip == null ? "none" : m_Music.clip.name) + " at " + m_Music.volume
			+ ", last sound " + (m_Effects.clip == null ? "none" : m_Effects.clip.name);
	}
}
