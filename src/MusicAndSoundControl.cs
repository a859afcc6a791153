/*
 * Keeps the sound and music on/off switches stored in PlayerPrefs and applied to AudioController
 * volume categories: sound drives SFX and Voice, and music drives Music. Awake restores both
 * states instantly, without fading. Each toggle flips the flag, saves it, cross-fades the off icon
 * and relabels it. It then ramps the category volume over timeSwitch seconds in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class MusicAndSoundControl : MonoBehaviour 
{	
	[SerializeField]
	private UISprite soundOffIcon;
	[SerializeField]
	private UISprite musicOffIcon;

	[SerializeField]
	private UILabel soundOffLabel;
	[SerializeField]
	private UILabel musicOffLabel;
	
	public bool soundOn;
	public bool musicOn;
	
	#region switch
	
	[SerializeField]
	private float timeSwitch = 0.2f;

	private delegate void SimpleDelegate(float s);

	#endregion

	#region initialization
	
	private void Awake()
	{
		// sound init
		soundOn = IsSoundOn;
		
		AudioController.SetCategoryVolume("SFX", soundOn ? 1f : 0f);
		AudioController.SetCategoryVolume("Voice", soundOn ? 1f : 0f);

		soundOffIcon.color = soundOn ? Color.clear : Color.white;
		
		// music init
		musicOn = IsMusicOn;
		
		AudioController.SetCategoryVolume("Music", musicOn ? 1f : 0f);

		musicOffIcon.color = musicOn ? Color.clear : Color.white;
		
		if(soundOffLabel != null)
		{
			soundOffLabel.text =  (soundOn ? "OptSoundOn" : "OptSoundOff").Localized();
		}
		
		if(musicOffLabel != null)
		{
			musicOffLabel.text =  (musicOn ? "OptMusicOn" : "OptMusicOff").Localized();
		}
	}
	
	#endregion
	
	#region sound/music states
	
	private void SoundChangedBtn()
	{
		// The tap sound plays after the toggle, so it is heard only when sound has just been
		// switched on.
		SoundChanged();

		if(IsSoundOn)
		{
			AudioController.Play("ButtonTap");
		}
	}
	
	private void SoundChanged()
	{
		soundOn = !soundOn;

		PlayerPrefs.SetInt("SoundValue", soundOn ? 1 : 0);
		
		StateChanged(soundOn, soundOffIcon.gameObject);

		if(soundOffLabel != null)
		{
			soundOffLabel.text = (soundOn ? "OptSoundOn" : "OptSoundOff").Localized();
		}
		
		
		// The ramp starts from the current SFX volume, and SetSoundVolume applies each step to
		// Voice as well.
		StartCoroutine(Switch(AudioController.GetCategoryVolume("SFX"), soundOn ? 1f : 0f, timeSwitch, SetSoundVolume));
	}

	private void SetSoundVolume(float s)
	{
		AudioController.SetCategoryVolume("SFX", s);
		AudioController.SetCategoryVolume("Voice", s);
	}
	
	private void MusicChangedBtn()
	{
		// Here the tap plays before the toggle and depends only on the sound setting, which a
		// music toggle does not change.
		if(IsSoundOn)
		{
			AudioController.Play("ButtonTap");
		}

		MusicChanged();
	}
	
	private void MusicChanged()
	{
		musicOn = !musicOn;

		PlayerPrefs.SetInt("MusicValue", musicOn ? 1 : 0);		
		
		StateChanged(musicOn, musicOffIcon.gameObject);
		
		if(musicOffLabel != null)
		{
			musicOffLabel.text =  (musicOn ? "OptMusicOn" : "OptMusicOff").Localized();
		}

		StartCoroutine(Switch(AudioController.GetCategoryVolume("Music"), musicOn ? 1f : 0f, timeSwitch, SetMusicVolume));
	}
	
	private void SetMusicVolume(float s)
	{
		AudioController.SetCategoryVolume("Music", s);
	}
	
	private void StateChanged(bool isOn, GameObject offIcon)
	{
		offIcon.ResetVisibleState();
		TweenColor.Begin(offIcon, timeSwitch, isOn ? Color.clear : Color.white);                               
	}
	
	#endregion

	/// <summary>
	/// Progress is measured in real time, so the ramp also runs while time scale is zero; for
	/// example, with time 0.2, the value is halfway after 0.1 s. The last in-loop step can pass
	/// time, which Lerp clamps, and the final call sets the exact target.
	/// </summary>
	private IEnumerator Switch(float from, float to, float time, SimpleDelegate d)
	{
		float startTime = Time.realtimeSinceStartup;
		float deltaTime = 0;
		
		while(deltaTime < time)
		{
			deltaTime = Time.realtimeSinceStartup - startTime;
			d(Mathf.Lerp(from, to, deltaTime / time));
			yield return null;
		}
	
		d(Mathf.Lerp(from, to, 1f));
	}

	#region capsule 'get/set' new sound/music states

	public static bool IsSoundOn
	{
		get
		{
			// A missing key is written as 1, so sound defaults to on; any stored value other than
			// 1 reads as off.
			if (!PlayerPrefs.HasKey("SoundValue"))
			{
				PlayerPrefs.SetInt("SoundValue", 1);
			}

			return PlayerPrefs.GetInt("SoundValue").Equals(1);
		}
	}
	
	public static bool IsMusicOn
	{
		get
		{
			if (!PlayerPrefs.HasKey("MusicValue"))
			{
				PlayerPrefs.SetInt("MusicValue", 1);
			}		
			
			return PlayerPrefs.GetInt("MusicValue").Equals(1);
		}
	}

	#endregion
}
