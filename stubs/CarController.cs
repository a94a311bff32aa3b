// Stand-in for Unity's sample vehicle (UnitySampleAssets.Vehicles.Car.CarController): it drives the
// car's Rigidbody forward up to a top speed and sideways by the steering.
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car {

	public class CarController : MonoBehaviour {

		public float maxSpeed = 120f;//km/h
		public float acceleration = 10f;//m/s each second
		public float sideSpeed = 5f;//m/s at full steering

		public float CurrentSpeed { get { return rigidbody.velocity.z * 3.6f; } }

		public void Move(float steering, float accel){
			float speed = Mathf.Clamp(rigidbody.velocity.z + accel * acceleration * Time.deltaTime, 0f, maxSpeed / 3.6f);
			rigidbody.velocity = new Vector3(steering * sideSpeed, 0f, speed);
		}
	}
}
