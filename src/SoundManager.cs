/*
 * Plays the game's sounds through MasterAudio. Effects play by name; the bgm plays as the
 * playlist and is remembered in bgmSource. Music off (PlayerPrefsManager) mutes everything.
 * The one instance lives on its own object that survives scene loads.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundManager : SA.Common.Pattern.Singleton<SoundManager>
{
	public enum SoundType { effect, bgm }

	public enum effectSoundName
	{
		btn_main, btn_fail, btn_touch, use_item, use_doll, prologue_start, making_result, making_ready,
		get_gold, get_doll, droptem_get, door_open, door_close, die,
	}

	public enum bgmSoundName { bgm_main }

	public static SoundManager instance { get { return Instance; } }

	public AudioSource bgmSource;

	void Awake()
	{
		if (null == bgmSource) bgmSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(SoundType type, string name, bool loop = false)
	{
		if (string.IsNullOrEmpty(name)) return;
		if (SoundType.bgm == type) PlayBgm(type, name);
		else MasterAudio.PlaySound(name);
	}

	public void PlayUISound(SoundType type, string name, bool loop = false)
	{
		PlaySound(type, name, loop);
	}

	public void StopSound(SoundType type, string name)
	{
		if (SoundType.bgm == type) MasterAudio.StopPlaylist();
		else MasterAudio.StopAllOfSound(name);
	}

	public void PlayBgm(SoundType type, string name, float volume = 1.0f)
	{
		if (bgmSource) bgmSource.volume = volume;
		MasterAudio.ChangePlaylistByName(name);
		if (PlayerPrefsManager.IsOnMusic()) MasterAudio.UnmuteEverything();
		else MasterAudio.MuteEverything();
	}
}
