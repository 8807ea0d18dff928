using UnityEngine;

public class CapsuleAreaScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// Returns a count, not a bool, and 0 means none. Only direct children named "Capsule(Clone)"
	/// are counted.
	/// </summary>
	public int isCapsuleExist(Capsule.CAPSULE_KIND kind) {
		int count = 0;
		for(int i = 0;i < transform.childCount;i++) {
			var child = transform.GetChild(i).gameObject;

			if(child.name == "Capsule(Clone)") {
				if(child.GetComponent<Capsule>().capsleKind == kind) {
					count++;
				}
			}
		}
				
		return count;
	}
}
