/*
 * Shows a UI Text that starts at its parent's origin, rises at speed units per second and fades,
 * then destroys its own GameObject after lifeTime seconds. Start runs as a coroutine, so its setup
 * runs before the first Update and the wait runs while Update keeps moving the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingMessages : MonoBehaviour{

	private RectTransform myRectTransform;
	private Text myText;
	public float speed = 100f;
	public float lifeTime = 2f;
	
	private float alpha = 1f;
	private Color initColor;
	
	private IEnumerator Start () {
		myRectTransform = GetComponent<RectTransform>();
		myText = GetComponent<Text>();
		myRectTransform.localPosition = Vector3.zero;
		initColor = myText.color;
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	private void Update () {
		myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x,
			myRectTransform.localPosition.y + Time.deltaTime * speed, 
			myRectTransform.localPosition.z);
		// Alpha falls by one per second of play time, so the text is fully transparent after one
		// second whatever lifeTime is.
		alpha -= Time.deltaTime;
		myText.color = new Color(initColor.r, initColor.g, initColor.b, alpha);
	}
}
