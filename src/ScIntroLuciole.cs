/*
 * Jitters the object's local x and z each physics step by up to ±0.2 scaled by nervous.
 */
using UnityEngine;

public class ScIntroLuciole : MonoBehaviour {		
		
		public float nervous = 0.8f;
		//chaotic motion magnitude		
		
	void Start () {	
	
	}			
	
	void FixedUpdate () {				
		Vector3 v= transform.localPosition;
		v.x += nervous*Random.Range(-0.2f,0.2f);		
	    v.z += nervous*Random.Range(-0.2f,0.2f);
		transform.localPosition= v;	
	    
	}
}
