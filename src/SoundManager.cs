/*
 * Plays named sound effects through a static call. Start copies each inspector-assigned
 * AudioSource into a static field, so the static PlaySound can reach them without a reference to
 * this component. Calls made before Start runs find those fields null. Nothing plays while
 * ButtonClick.offsound is set.
 */
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {
	public AudioSource rockBreak;
	public AudioSource iceBreak;
	public AudioSource chainBreak;
	public AudioSource levelWin;
	public AudioSource levelFailed;
	public AudioSource firework;
	public AudioSource magic;
	public AudioSource woodBreak;
	public AudioSource star;
	public AudioSource startlevel;
	public AudioSource opengiftbox;
	public AudioSource hammer;
	public AudioSource click;

	/// <summary>
	/// Shared by all callers; each Start overwrites them, so they hold the sources of whichever
	/// instance started last.
	/// </summary>
	private static AudioSource rockBreak2;
	private static AudioSource iceBreak2;
	private static AudioSource chainBreak2;
	private static AudioSource levelWin2;
	private static AudioSource levelFailed2;
	private static AudioSource firework2;
	private static AudioSource magic2;
	private static AudioSource woodBreak2;
	private static AudioSource star2;
	private static AudioSource startlevel2;
	private static AudioSource opengiftbox2;
	private static AudioSource hammer2;
	private static AudioSource click2;
	// Use this for initialization
	void Start () {
		rockBreak2 = rockBreak;
		iceBreak2 = iceBreak;
		chainBreak2 =chainBreak;
		levelWin2=levelWin;
		levelFailed2=levelFailed;
		firework2 = firework;
		magic2 = magic;
		woodBreak2 = woodBreak;
		star2 = star;
		startlevel2 = startlevel;
		opengiftbox2 = opengiftbox;
		hammer2 = hammer;
		click2 = click;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Matches the name exactly and case-sensitively against fixed keys, some of which differ from
	/// the field names, e.g. "openbox" plays opengiftbox; an unknown name plays nothing.
	/// </summary>
	public static void PlaySound(string soundname)
	{

		if(!ButtonClick.offsound){
			if(soundname=="rockbreak"){	
				rockBreak2.Play();
			}else if(soundname=="icebreak"){
				iceBreak2.Play();
			}else if(soundname=="chainbreak"){	
				chainBreak2.Play();
			}else if(soundname=="levelwin"){
				levelWin2.Play();
			}else if(soundname=="levelfailed"){	
				levelFailed2.Play();
			}
			else if(soundname=="firework"){	
				firework2.Play();
			}else if(soundname=="magic"){
				magic2.Play();
			}else if(soundname=="woodbreak"){	
				woodBreak2.Play();
			}else if(soundname=="star"){	
				star2.Play();
			}else if(soundname=="startlevel"){	
				startlevel2.Play();
			}
			else if(soundname=="openbox"){	
				opengiftbox2.Play();
			}
			else if(soundname=="hammer"){	
				hammer2.Play();
			}
			else if(soundname=="click"){	
				click2.Play();
			}
		}
	}
}
