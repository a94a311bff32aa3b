/*
 * Marks a car as locked or open and gives its price.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour {

	public bool carLocked;
	public int carPrice;
}
