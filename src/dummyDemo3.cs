using UnityEngine;

public class dummyDemo3 : MonoBehaviour {
	/* このクラスはAnimationのイベントから呼ばれるだけのダミーの受け皿です */
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// These names must match the animation's event names, or the events fail.
	/// </summary>
	public void playSE_waa(){
	}
	public void playSE_yaa(){
	}
	public void playSE_ooo(){
	}
	public void playSE_zannen(){
	}
	public void playSE_kaero(){
	}
	public void playSE_okashi(){
	}
}
