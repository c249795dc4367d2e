using UnityEngine;
using UnityEngine.UI;

public class Translator : MonoBehaviour {

	public string key;

	// Use this for initialization
	void Awake () 
	{
		
	}

	/// <summary>
	/// Updates the text every time the object is enabled, so a language change shows when a panel
	/// reopens. Requires a Text component.
	/// </summary>
	void OnEnable()
	{
		this.GetComponent<Text>().text = TextData.getInstance().getUIName(key);
	}

	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
