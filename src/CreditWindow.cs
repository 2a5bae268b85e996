using UnityEngine;

public class CreditWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.name = "CreditWindow";
	}

    //ウィンドウを閉じる処理
    public void close()
    {
        Destroy(gameObject);
    }

}
