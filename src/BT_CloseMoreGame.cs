using UnityEngine;

public class BT_CloseMoreGame : MonoBehaviour {


    public BT_CloseMoreGame()
    {
        
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {

        // Hides the parent, not this object, and reacts on press rather than release.
        transform.parent.gameObject.SetActive(false);
    }
}
