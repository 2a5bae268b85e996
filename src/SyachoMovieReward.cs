/*
 * Reward popup that offers points and items for watching a movie. Start computes the point reward
 * as ceil(autoSyatikuPoint × autoSyatikuPBonus) × 150 and a random item count, and shows both.
 * PlayMovie asks MovieRewardManager to play the video; Reward credits both amounts, saves and
 * refreshes the tap display. Reward and Close both dismiss any Syacho and remove the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SyachoMovieReward : MonoBehaviour {
			public Text syatikuPTxt;
			public Text syatikuSpritTxt;

			private GameData gameData;
			private TapManager tapManager;

			private double rewardSyatikuP;
			private int rewardSyatikuSprit;
			// Use this for initialization
			void Start () {
					this.name = "SyachoMovieReward";
      		this.gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
					this.tapManager = GameObject.FindGameObjectWithTag("Tap").GetComponent<TapManager>();

					// e.g. an autoSyatikuPoint of 12.3 and a bonus of 2 give ceil(24.6) = 25, then
					// 25 × 150 = 3750 points.
					this.rewardSyatikuP = System.Math.Ceiling(this.gameData.autoSyatikuPoint * this.tapManager.autoSyatikuPBonus) * 150;
					// Integer Random.Range excludes 51, so the item count is 10 to 50.
					this.rewardSyatikuSprit = Random.Range(10, 51);
					SetRewardText();
			}

			private void SetRewardText(){
					this.syatikuPTxt.text = Common.ConvSyatikuP(this.rewardSyatikuP) + "P";
					this.syatikuSpritTxt.text = this.rewardSyatikuSprit + "個";
			}

   		public void PlayMovie(){
				SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON );
        GameObject.FindGameObjectWithTag("MovieReward").GetComponent<MovieRewardManager>().PlayVideo();
   		}

   		public void Reward(){
					// The points go to both the spendable and the lifetime totals.
					this.gameData.syatikuPoint += this.rewardSyatikuP;
					this.gameData.totalSyatikuPoint += this.rewardSyatikuP;
					this.gameData.syatikuSprit += this.rewardSyatikuSprit;

	        this.gameData.Save();
	        this.tapManager.SetText();
	 				DestroyObj();
   		}

			public void Close(){
				SoundManager.Instance.PlaySE( SoundManager.ENUM_SE.BUTTON );
				DestroyObj();
			}

   		/// <summary>
   		/// Removes the Syacho, which also resets the game state to NORMAL, before destroying the
   		/// popup.
   		/// </summary>
   		private void DestroyObj(){
				if(GameObject.FindGameObjectWithTag("Syacho")){
        	GameObject.FindGameObjectWithTag("Syacho").GetComponent<SyachoManager>().HideSyacho();
				}

        Destroy(this.gameObject);
   		}
}
