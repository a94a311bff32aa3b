/*
 * Moves a traffic car along its local -z axis until it touches an object tagged "car". It can also
 * give the car a random colour each time it is enabled.
 */
using UnityEngine;

public class TrafficAuto : MonoBehaviour {

	public float speed = 60f;
	public float pivotY = 0.24f;
	public bool changeColor;
	private bool crashed;
	private bool brake;

	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "car"){
			brake = true;
		}
	}

	void OnCollisionExit(Collision collision){
		if(collision.gameObject.tag == "car"){
			brake = false;
		}
	}

	//Change color
	void OnEnable(){
		if(changeColor){
			Vector4 randomColor = new Vector4(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);
			renderer.material.SetColor("_CarColor", randomColor);
		}
	}

	private void Stop(){
		if(!crashed){
			crashed = true;
		}
	}

	void Update () {
		if(gameObject.activeSelf && !crashed && !brake){
			// Speed is scaled by 0.1, so the default of 60 moves 6 units per second.
			transform.Translate(0, 0, -Time.deltaTime * speed * 0.1f);
		}
	}
}
