/*
 * Grows a UI text outward from its parent's centre while fading it out, then destroys it after
 * lifeTime seconds. Start caches the components and schedules the destruction, so Update relies on
 * Start having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpandingMessages : MonoBehaviour{

	private RectTransform myRectTransform;
	private Text myText;
	public Color color;
	public float speed = 100f;
	public float lifeTime = 2f;
	
	private float alpha = 1f;
	
	private IEnumerator Start () {
		myRectTransform = GetComponent<RectTransform>();
		myText = GetComponent<Text>();
		myRectTransform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	private void Update () {
		myRectTransform.localScale = new Vector3(myRectTransform.localScale.x + Time.deltaTime * speed,
			myRectTransform.localScale.y + Time.deltaTime * speed,
			myRectTransform.localScale.z + Time.deltaTime * speed);
		// Alpha falls by 0.5 per second, so it reaches 0 after 2 seconds, which matches the
		// default lifeTime.
		alpha -= Time.deltaTime * 0.5f;
		myText.color = new Color(color.r, color.g, color.b, alpha);
	}
}
