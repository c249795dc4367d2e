/*
 * Slides a UI panel sideways. Enabling it puts it off to the left, then Update moves it in past
 * its resting spot over 0.6 s and eases it back to x = 0 by 0.8 s. It then stays put until GoOut
 * makes it slide right and deactivate itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotifAnimator : MonoBehaviour {
	float scale;

	RectTransform rtrans;
	Vector2 posLayar;
	/// <summary>
	/// 0 slides in, 1 settles, 2 holds still because no branch handles it, and 3 exits.
	/// </summary>
	int state;
	float timeDisplay;


	void Awake(){
		scale = GetComponentInParent<Canvas>().scaleFactor;
		rtrans = GetComponent<RectTransform>();
		scale = 1f;
	}

	public void GoOut() {
		state = 3;
	}

	public void setY(float y) {
		// Components are fetched here when missing, since this can be called before Awake runs.
		if(rtrans == null) {
			scale = GetComponentInParent<Canvas>().scaleFactor;
			scale = 1f;
			rtrans = GetComponent<RectTransform>();
		}

		posLayar = rtrans.anchoredPosition; 
		posLayar.y = y * scale;
		rtrans.anchoredPosition = posLayar;
	}

	void OnEnable ()
	{
		posLayar = rtrans.anchoredPosition; 
		posLayar.x = -500f * scale;
		rtrans.anchoredPosition = posLayar;
		state = 0;
		timeDisplay = 0;
	}

	void OnDisable ()
	{
		gameObject.SetActive(false);
	}

	
	// Update is called once per frame
	void Update () {
		posLayar = rtrans.anchoredPosition; 
		timeDisplay += Time.deltaTime;

		if (state == 0) //SLIDE IN
		{
			// Linear from -500 to 20; at 0.3 s, x = -500 + 520 × 0.5 = -240.
			if (timeDisplay < 0.6f)
				posLayar.x = (-500f + (500f + 20f) * (timeDisplay/0.6f)) * scale;
			else
			{
				posLayar.x = 20f * scale;
				state++;
			}
		}
		else if (state == 1) //SLIDE SMOOTH
		{
			if (timeDisplay < (.6f + .2f))
				posLayar.x = (20f - (20f) * ((timeDisplay - 0.6f)/0.2f)) * scale;
			else
			{
				posLayar.x = 0 * scale;
				state++;
			}
		}
		else if (state == 3) //EXIT ANIMATION
		{
			// At 1000 units per second, leaving from x = 0 passes 500 in about 0.5 s.
			posLayar.x += 1000f * Time.deltaTime;
			if (posLayar.x > 500f * scale)
			{
				gameObject.SetActive(false);
			}
		}


		rtrans.anchoredPosition = posLayar;
	}
}
