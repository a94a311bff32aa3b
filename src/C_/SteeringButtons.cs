/*
 * Turns held left and right buttons into a steering value from -1 to 1 that GetInput returns.
 * Holding a side moves it by deltaSteer each frame, and releasing both returns it to 0.
 */
using UnityEngine;

public class SteeringButtons : MonoBehaviour {

	public float deltaSteer = 0.05f;
	public float deltaSteerReturn = 0.5f;

	private float steerAccum = 0;
	private bool useLeftSteer;	//for vehicle
	private bool useRightSteer;//for vehicle

	public void SetLeftSteer(bool use){
		useLeftSteer = use;
	}
	
	public void SetRightSteer(bool use){
		useRightSteer = use;
	}

	void Update () {

		// The clamp also snaps the value back to 0 from the other side: a value of 0.6 steered
		// left becomes 0.55, which is clamped to 0.
		if(useLeftSteer && steerAccum > -1){//this code for vehicle
			steerAccum -= deltaSteer;
			steerAccum = Mathf.Clamp(steerAccum, -1f, 0f);
		}

		if(useRightSteer && steerAccum < 1){//this code for vehicle
			steerAccum += deltaSteer;
			steerAccum = Mathf.Clamp(steerAccum, 0f, 1f);
		}

		if(!useLeftSteer && !useRightSteer){//this code for vehicle
			if(steerAccum == 0){
				return;
			}
			// With deltaSteerReturn 0.5, the value 0.8 drops to 0.3 on the next frame and is set
			// to 0 on the frame after.
			if(-deltaSteerReturn <= steerAccum && steerAccum <= deltaSteerReturn){
				steerAccum = 0;
			}
			else if(steerAccum > deltaSteerReturn){
				steerAccum -= deltaSteerReturn;
			}
			else if(steerAccum < -deltaSteerReturn){
				steerAccum += deltaSteerReturn;
			}
		}
	}

	public float GetInput(){
		return steerAccum;
	}
}
