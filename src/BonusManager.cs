/*
 * Computes an idle bonus once, at scene start, from the time elapsed since gameData.lastTime. If
 * the bonus is at least one point, it shows the amount on bunusObj; otherwise the object destroys
 * itself. GetSyatikuP adds the bonus to gameData.syatikuPoint, saves, and then removes the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BonusManager : MonoBehaviour
{
	private GameData gameData;

	public Text bonusSytikuPText;

	public GameObject bunusObj;

	double bonusSytikuP;

	//10倍換算実績数
	int maxTimeMagnification = 1;

	void Awake ()
	{
		gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
	}

	// Use this for initialization
	void Start ()
	{
		CalcSyatikuP ();
	}

	void CalcSyatikuP ()
	{
		// Each entry of spritBonusHoutiTime adds hours to the cap, on top of the starting 1. For
		// example, entries {2, 3} give 6, so at most 21600 seconds count.
		for (int i = 0; i < gameData.spritBonusHoutiTime.Length; i++) {
			maxTimeMagnification += gameData.spritBonusHoutiTime [i];
		}

		DateTime nowTime = DateTime.Now;

		double diffSeconds = (nowTime - gameData.lastTime).TotalSeconds;

		// An absence of under 60 seconds gives no bonus and removes this object at once.
		if (diffSeconds >= 60) {
			if (diffSeconds > (3600 * maxTimeMagnification)) {
				diffSeconds = 3600 * maxTimeMagnification;
			}

			// Gives autoSyatikuPoint per 10 capped seconds, floored. For example, a rate of 5 over
			// 125 seconds gives floor(62.5) = 62.
			bonusSytikuP = Math.Floor (gameData.autoSyatikuPoint * diffSeconds / 10);

			if (bonusSytikuP >= 1) {
				bunusObj.SetActive (true);

				bonusSytikuPText.text = bonusSytikuP.ToString () + "P";
			} else {
				Destroy (this.gameObject);
			}
		} else {
			Destroy (this.gameObject);
		}
	}

	public void GetSyatikuP ()
	{
		SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
		gameData.syatikuPoint += bonusSytikuP;
		gameData.Save ();

		Destroy (this.gameObject);
	}
}
