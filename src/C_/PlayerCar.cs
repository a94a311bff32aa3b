/*
 * When the player's car hits an object tagged "car", it stops that car, reports the loss to the
 * GameController on the "MAIN" object, halts its own rigidbody and plays the crash sound.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour {

	private GameController gameCtrl;
	private AudioSource carCrash;

	void Start () {
		gameCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GameController>();
		carCrash = GetComponent<AudioSource>();
	}

	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "car"){
			collision.gameObject.SendMessage("Stop");
			gameCtrl.PlayerLose();
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			carCrash.Play();
		}
	}
}
