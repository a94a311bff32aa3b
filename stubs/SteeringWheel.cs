// Stand-in for the on-screen steering wheel widget (a UI asset): a drag sets its value in -1..1.
using UnityEngine;

public class SteeringWheel : MonoBehaviour {

	private float value;

	public void OnDrag(float x){
		value = Mathf.Clamp(x, -1f, 1f);
	}

	public float GetInput(){
		return value;
	}
}
