/*
 * Closes the boss introduction, recording that it has been seen and starting the boss state with
 * SYATYO_TIME set to 180.
 */
using UnityEngine;

public class SyachoTutoManager : MonoBehaviour {
    private GameData gameData;
    private GameManager gameManager;
    // Use this for initialization
    private void Awake(){
        gameData = GameObject.FindGameObjectWithTag ("GameData").GetComponent<GameData> ();
        gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> ();
    }

    void Start () {
    }
    public void Close(){
        SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
        // The flag is saved before the state change so that the introduction is not shown again on
        // the next run.
        gameData.syachoFirstFlg = true;
        gameData.Save();
        gameManager.SYATYO_TIME = 180;
        gameManager.gameStat = GameManager.GAME_STAT.SYACHO;
        Destroy (this.gameObject);
    }
}
