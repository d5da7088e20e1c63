/*
 * Fans a set of option buttons out of a settings button and folds them back, and keeps the music
 * and sound mute choices in PlayerPrefs and in the static ButtonClick flags. Start restores both
 * flags and their off overlays, ClickSettingEvent alternates the open and close coroutines through
 * totalclick, and ButtonClickEvent flips one flag at a time.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(AudioSource))]
public class SettingMenu : MonoBehaviour {

	public GameObject settingobject;
	public RectTransform music;
	public RectTransform sound;
	public RectTransform back;
	public RectTransform tutorial;
	/// <summary>
	/// Step per frame in anchored units, not scaled by frame time, so the animation follows the
	/// frame rate. Each button moves at a multiple of it, so if they start at y 0, sound (90 at 8)
	/// and back (270 at 24) both arrive after about 12 frames.
	/// </summary>
	private float speed = 8;
	private bool opening;
	private bool closing;
	private Vector2 starpos;
	private Vector2 music_des;
	private Vector2 sound_des;
	private Vector2 back_des;
	private Vector2 tut_des;
	/// <summary>
	/// 0 when closed and 1 when open; it decides which animation the next settings click runs.
	/// </summary>
	private int totalclick;

	public GameObject off_music;
	public GameObject off_sound;

	public AudioSource Bg_music;
	public AudioSource click_sound;

	void Start () {
		Bg_music = GameObject.FindGameObjectWithTag("bgmusic").GetComponent<AudioSource>();
		starpos = settingobject.GetComponent<RectTransform>().anchoredPosition;
		sound_des = new Vector2 (0, 90);
		music_des = new Vector2 (0, 180);
		back_des = new Vector2(0, 270);
		tut_des = new Vector2(0, 360);
		// A saved 1 means muted; a missing key reads as 0, so music and sound both default to on.
		if (PlayerPrefs.GetInt("offmusic") == 1) {
			off_music.SetActive (true);
			ButtonClick.offmusic = true;
		}else{
			off_music.SetActive (false);
			if(!Bg_music.isPlaying)
			{
				Bg_music.Play();
			}
			ButtonClick.offmusic = false;
		}
		if (PlayerPrefs.GetInt ("offsound") == 1) {
			ButtonClick.offsound = true;
			off_sound.SetActive (true);
		}else{
			ButtonClick.offsound = false;
			off_sound.SetActive (false);
		}
	}
	private void PlayClickSound()
	{
		if (!ButtonClick.offsound) 
		{
			click_sound.Play ();
		}
	}
	/// <summary>
	/// Clearing closing makes a running close loop exit at its next check. This loop stops when the
	/// back button, which has the largest step, reaches its target height.
	/// </summary>
	IEnumerator OpenAnimate(){
		closing = false;
		opening = true;
		while (opening) {
			if (tutorial != null) {
				tutorial.anchoredPosition = Vector2.MoveTowards (tutorial.anchoredPosition, tut_des, speed * 4);
			}
			back.anchoredPosition = Vector2.MoveTowards (back.anchoredPosition, back_des, speed*3);
			music.anchoredPosition = Vector2.MoveTowards (music.anchoredPosition, music_des, speed*2);
			sound.anchoredPosition = Vector2.MoveTowards (sound.anchoredPosition, sound_des, speed);
			settingobject.transform.localEulerAngles += new Vector3(0,0,-14);
			if(back.anchoredPosition.y - back_des.y >= 0)
			{
				opening = false;
			}
			yield return null;
		}
		yield return null;
	}

	IEnumerator CloseAnimate(){
		closing = true;
		opening = false;
		while (closing) {
			if (tutorial != null) {
				tutorial.anchoredPosition = Vector2.MoveTowards (tutorial.anchoredPosition, starpos, speed * 4);
			}
			back.anchoredPosition = Vector2.MoveTowards (back.anchoredPosition, starpos, speed*3);
			music.anchoredPosition = Vector2.MoveTowards (music.anchoredPosition, starpos, speed*2);
			sound.anchoredPosition = Vector2.MoveTowards (sound.anchoredPosition, starpos, speed);
			settingobject.transform.localEulerAngles += new Vector3(0,0,14);
			if(back.anchoredPosition.y - starpos.y <= 0)
			{
				closing = false;
			}
			yield return null;
		}
		back.anchoredPosition = sound.anchoredPosition = music.anchoredPosition = starpos;
		if (tutorial != null) {
			tutorial.anchoredPosition = starpos;
		}
		yield return null;
	}


	public void ClickSettingEvent(){
		PlayClickSound ();
		if (totalclick == 0) {
			StartCoroutine (OpenAnimate ());
			totalclick = 1;
		} else {
			StartCoroutine (CloseAnimate ());
			totalclick = 0;
		}
	}
	public void ButtonClickEvent(string clickname){
		// Sets the overlay, the flag and PlayerPrefs together so the next Start restores the same
		// state. The click plays after the change, so switching sound off is silent.
		if(clickname=="click_music"){
			if(off_music.activeSelf)
			{
				off_music.SetActive(false);
				ButtonClick.offmusic = false;
				PlayerPrefs.SetInt("offmusic", 0);
				Bg_music.Play();
			}else{
				off_music.SetActive(true);
				ButtonClick.offmusic = true;
				PlayerPrefs.SetInt ("offmusic", 1);
				Bg_music.Stop();
			}
			PlayClickSound();
		}else if(clickname=="click_sound"){
			if(off_sound.activeSelf)
			{
				off_sound.SetActive(false);
				ButtonClick.offsound = false;
				PlayerPrefs.SetInt ("offsound", 0);
			}else{
				off_sound.SetActive(true);
				ButtonClick.offsound = true;
				PlayerPrefs.SetInt ("offsound", 1);
			}
			PlayClickSound();
		}
	}
	/// <summary>
	/// Acts only when open, so totalclick stays in step with the panel.
	/// </summary>
	public void HideSetting()
	{
		if (totalclick == 1) {
			StartCoroutine (CloseAnimate ());
			totalclick = 0;
		}
	}
	void Update () {
	
	}
}
