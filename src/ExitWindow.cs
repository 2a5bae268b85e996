/*
 * A quit dialog that moves itself under the "Popup"-tagged object on start, then either quits the
 * application or destroys itself, playing the button sound first in both cases.
 */
using UnityEngine;

public class ExitWindow :MonoBehaviour {

  void Start () {
    // GameManager checks GameObject.Find("ExitWindow") before opening another dialog, so this name
    // must stay.
    name = "ExitWindow";
    transform.SetParent (GameObject.FindGameObjectWithTag ("Popup").transform,false);
  }

  public void EndApp(){
    SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
    Application.Quit();
  }

  public void Close(){
    SoundManager.Instance.PlaySE (SoundManager.ENUM_SE.BUTTON);
    Destroy(gameObject);
  }
}
