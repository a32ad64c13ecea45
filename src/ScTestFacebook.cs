/*
 * At start, opens the Facebook share for each island chapter.
 */
using UnityEngine;

public class ScTestFacebook : MonoBehaviour {

	void Awake()
	{
				
	}
	void Start(){
		for (int nb = 1; nb <= ScMenuChapBase.NB_ISLANDS; nb++) {
			ScWin1.OpenFacebookForChapter(nb);
		}
		
	}
}
