using UnityEngine;

public class ScGameExpired : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject _Gao = GameObject.Find("StopDate");
		// "D" is the long date pattern for the current culture.
		_Gao.guiText.text = PrefMgr.StopDate.ToString("D");
	}
	
	// Update is called once per frame
	void Update () {

	}
}
