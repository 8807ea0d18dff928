using UnityEngine;

public class BackScript : MonoBehaviour {

	public GameObject[] backPrefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetBack() {
		// GetUpperBound(0) + 1 equals Length and the int Range excludes its maximum, so every
		// prefab can be picked. An empty array throws.
		Instantiate(backPrefab[Random.Range(0, backPrefab.GetUpperBound(0) + 1)]);

	}
}
