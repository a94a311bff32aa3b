/*
 * Keeps this trigger carBackwardDistance away from the player along z in each physics step and
 * deactivates any car whose root enters it.
 */
using UnityEngine;

public class TrafficDestroy : MonoBehaviour {

	public float carBackwardDistance = 65f;
	
	private Transform myTransform;
	private Transform playerTransform;

	void Awake(){
		myTransform = transform;
	}
	
	void Start () {
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}

	//MonoBehaviour function			
	void FixedUpdate () {
		// Only z follows the player, while x and y keep their placed values.
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 
		                                   playerTransform.position.z + carBackwardDistance);
	}

	void OnTriggerEnter(Collider other){
		// The car is deactivated rather than destroyed, so it stays in the scene and can be
		// activated again.
		if(other.transform.root.gameObject.tag == "car"){
			other.transform.root.gameObject.SetActive(false);
		}
	}
}
