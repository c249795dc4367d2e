/*
 * Swaps the button image's override sprite between BlinkImage and none every 0.3 seconds while the
 * object is enabled; the loop runs as a coroutine that is started and stopped by its name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlinkingButton : MonoBehaviour {

	private Button btn;
	public Sprite BlinkImage; 

	private void Awake() 
	{
	}

	IEnumerator StartBlinking()
	{

		while (true) {

			btn.image.overrideSprite = BlinkImage;
			yield return new WaitForSeconds (0.3f);
			btn.image.overrideSprite = null;
			yield return new WaitForSeconds (0.3f);
		} 
	}


	private void OnDisable(){
		StopCoroutine("StartBlinking");
	}

	private void OnEnable()
	{
		btn = GetComponent<Button>();
		StartCoroutine("StartBlinking");
	}

	void Update()
	{
	}
}
