/*
 * Each fixed step, drives the CarController on this object with its second argument fixed at 1.
 * Steering comes from tilt x, the steering buttons or the steering wheel, by controlType. Those
 * controls are reached through the GUIController on the "MAIN" object, and any other controlType
 * steers 0.
 */
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car {

	public class CarUserControl : MonoBehaviour {

		public int controlType;//0 - g-sensor, 1 - arrows, 2 - wheel

		private CarController car;
		private GUIController guiCtrl;

		void Awake(){
			car = GetComponent<CarController>();
			guiCtrl = GameObject.FindGameObjectWithTag("MAIN").GetComponent<GUIController>();
		}

		void FixedUpdate(){
			float steering = 0f;
			switch(controlType){
			case 0:
				steering = Input.acceleration.x;
				break;
			case 1:
				steering = guiCtrl.steeringButtons.GetComponent<SteeringButtons>().GetInput();
				break;
			case 2:
				steering = guiCtrl.steeringWheel.GetComponent<SteeringWheel>().GetInput();
				break;
			}
			car.Move(steering, 1f);
		}
	}
}
