/*
 * Runs a cooldown for a free reward. The wait in seconds comes from the time table indexed by
 * PersonalManager.TimeToDo and is measured from the tick count saved in LastTime. Each frame,
 * Update recomputes the elapsed span and, while time remains, shows a countdown and hides the
 * "Btn" child, swapping them when the wait runs out. ResetTime moves to the next wait level,
 * restarts the clock and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeRewardEngine : MonoBehaviour {

    public long timeNext;
    public long startTime;
	public TimeSpan elapsedTime;
	public Text timeText;
    public GameObject btn;

    /// <summary>
    /// Wait per level in seconds; level 0 means no wait, and the last entry caps the growth.
    /// </summary>
    int[] time = new int[] { 0, 60, 180, 300, 600, 900, 1800, 3600, 7200, 14400, 29200 };
	// Use this for initialization
	void Awake () {
        Debug.Log("SISA WAKTU: " + PersonalManager.Instance.TimeToDo);
        // Clamps a stored level past the table's end so the lookup below stays in range.
        if(PersonalManager.Instance.TimeToDo >= time.Length)
        {
            PersonalManager.Instance.TimeToDo = time.Length - 1;
        }
        timeNext = time[PersonalManager.Instance.TimeToDo];

        startTime = PersonalManager.Instance.LastTime;
        timeText = transform.FindChild("TimeText").GetComponent<Text>();

        btn = transform.FindChild("Btn").gameObject;
	}

    public bool isReady()
    {
        return (timeNext - (long)elapsedTime.TotalSeconds) <= 0;
    }
	// Update is called once per frame
	void Update () {

		// DateTime ticks are 100-nanosecond units, so the difference converts straight to a
		// TimeSpan.
		elapsedTime = new TimeSpan (DateTime.Now.Ticks-startTime);

        long diff = (timeNext - (long)elapsedTime.TotalSeconds);

        if (diff > 0)
        {
            timeText.gameObject.SetActive(true);
            btn.SetActive(false);


            // Under an hour shows minutes and seconds, e.g. 754 s as 12:34; longer waits add
            // hours, e.g. 3725 s as 01:02:05.
            if (diff < 3600)
            {
                timeText.fontSize = 45;
                timeText.text = string.Format("{0:00}:{1:00}", diff / 60, diff % 60);
            }
            else
            {
                timeText.fontSize = 30;
                timeText.text = string.Format("{0:00}:{1:00}:{2:00}", diff / 3600, (diff % 3600) / 60, diff % 60);
            }
            
        }
        else
        {
            timeText.gameObject.SetActive(false);
            btn.SetActive(true);
        }
	}

    public void ResetTime(){
        //di kasih dari luar makan tdk ke reset
        if (UnityEngine.Camera.main.GetComponent<WorldGenerator>().fromReward)
        {
            return;
        }
        timeText.gameObject.SetActive(true);
        btn.SetActive(false);

        int numToDo = PersonalManager.Instance.TimeToDo;
        // The level rises only while the current wait differs from the table's last value, so
        // repeated resets stay at the top level.
        if (timeNext != time[time.Length - 1])
        {
            numToDo++;
        }

        // getMinusToDo (0 or below) shortens the wait by that many levels and is cleared. The
        // result never drops below level 1.
        numToDo += PersonalManager.Instance.getMinusToDo;
        PersonalManager.Instance.getMinusToDo = 0;
        if (numToDo < 1)
        {
            numToDo = 1;
        }
        PersonalManager.Instance.TimeToDo = numToDo;
        timeNext = time[numToDo];

        startTime = DateTime.Now.Ticks;
        PersonalManager.Instance.LastTimePlay = startTime;
        PersonalManager.Instance.LastTime = startTime;
        PersonalManager.Instance.SaveData();
    }
}
