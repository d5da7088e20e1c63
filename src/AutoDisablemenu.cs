/*
 * Runs the end-of-level menu. showstaranimate reveals one to three stars, adds a coin bonus by
 * star count and level band, then activates three phaogiay effects. ShowParticleStar runs
 * alongside it and reads the same LevelManager.totalstaroflevel, so each particle lines up with
 * its star. AutoHide resets "state" to 0 and deactivates the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AutoDisablemenu : MonoBehaviour {
	public bool menuwin;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject bonusgold;
	public GameObject phaogiay1,phaogiay2,phaogiay3;
	public GameObject gamemanager2;
	public GameObject starparticle1;
	public GameObject starparticle2;
	public GameObject starparticle3;
	public Text bonusgoldtext;

	void AutoHide()
	{
		GetComponent<Animator>().SetInteger("state",0);
		gameObject.SetActive(false);
	}		

	void showScoreanimate()
	{
		// Only a win menu sets "showstar"; for any other menu this method does nothing.
		if(menuwin)
		{
			GetComponent<Animator>().SetBool("showstar", true);
		}
	}

	IEnumerator showstaranimate()
	{
		// LevelComplete has already moved LEVEL_SELECTED on (except at 100), so the band is that of
		// the level just won.
		int wonlevel = GridManager.LEVEL_SELECTED - 1;
		// Bonus coins by star count, for wonlevel up to 20, 21 to 70 and 71 to 100: one star gives
		// 1, 1, 2; two give 2, 3, 5; three give 3, 5, 8. Above 100 no coins are added and
		// bonusgold is not activated. A star count outside 1 to 3 goes straight to the fireworks.
		if(LevelManager.totalstaroflevel == 1)
		{
			if(wonlevel <= 20)
			{
				bonusgoldtext.text = "+1";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=1;
			}
			else if(wonlevel <= 70)
			{
				bonusgoldtext.text = "+1";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=1;
			}
			else if(wonlevel <= 100)
			{
				bonusgoldtext.text = "+2";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=2;
			}

			SoundManager.PlaySound("star");	
			// Started without being awaited, so the particles run in parallel and each one trails
			// its star.
			StartCoroutine(ShowParticleStar());

			star1.SetActive(true);	
			yield return new WaitForSeconds(0.2f);
		}
		else if(LevelManager.totalstaroflevel == 2)
		{
			if(wonlevel <= 20)
			{
				bonusgoldtext.text = "+2";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=2;
			}
			else if(wonlevel <= 70)
			{
				bonusgoldtext.text = "+3";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=3;
			}
			else if(wonlevel <= 100)
			{
				bonusgoldtext.text = "+5";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=5;
			}

			StartCoroutine(ShowParticleStar());

			star1.SetActive(true);	
			
			SoundManager.PlaySound("star");	
			yield return new WaitForSeconds(0.5f);
			
			star2.SetActive(true);

			SoundManager.PlaySound("star");	
			yield return new WaitForSeconds(0.2f);
		}
		else if(LevelManager.totalstaroflevel == 3)
		{
			if(wonlevel <= 20)
			{
				bonusgoldtext.text = "+3";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=3;
			}
			else if(wonlevel <= 70)
			{
				bonusgoldtext.text = "+5";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=5;
			}
			else if(wonlevel <= 100)
			{
				bonusgoldtext.text = "+8";
				bonusgold.SetActive(true);
				gamemanager2.GetComponent<GameManager2>().Coin +=8;
			}

			// Example with three stars and wonlevel 50: 5 coins are added. Stars appear at 0, 0.5
			// and 1.0 seconds, particles at 0.2, 0.5 and 1.0, and the phaogiay effects at 1.2, 1.6
			// and 2.0.
			StartCoroutine(ShowParticleStar());
			star1.SetActive(true);

			SoundManager.PlaySound("star");
			yield return new WaitForSeconds(0.5f);
				
			star2.SetActive(true);
			SoundManager.PlaySound("star");
			yield return new WaitForSeconds(0.5f);
				
				
			star3.SetActive(true);
			SoundManager.PlaySound("star");
			yield return new WaitForSeconds(0.2f);
		}		
		
		// Whatever the star count, the three effects come 0.4 seconds apart, each with a firework
		// sound.
		phaogiay1.SetActive(true);

		SoundManager.PlaySound("firework");
		yield return new WaitForSeconds(0.4f);
		
		phaogiay2.SetActive(true);

		SoundManager.PlaySound("firework");
		yield return new WaitForSeconds(0.4f);
		
		phaogiay3.SetActive(true);

		SoundManager.PlaySound("firework");
		
		yield return null;
	}

	IEnumerator ShowParticleStar()
	{
		// The waits add up from the start of the coroutine, to 0.2, 0.5 and 1.0 seconds, close to
		// when showstaranimate activates each star.
		if(LevelManager.totalstaroflevel == 1)
		{
			yield return new WaitForSeconds(0.2f);
			starparticle1.SetActive(true);			
		}
		else if(LevelManager.totalstaroflevel == 2)
		{
			yield return new WaitForSeconds(0.2f);
			starparticle1.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			starparticle2.SetActive(true);
		}
		else if(LevelManager.totalstaroflevel == 3)
		{
			yield return new WaitForSeconds(0.2f);
			starparticle1.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			starparticle2.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			starparticle3.SetActive(true);
		}
		
		yield return null;
	}
}
