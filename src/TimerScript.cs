/*
 * Runs a countdown bar: Update computes the remaining seconds from the time since startTimer,
 * scaled by baseTimeScale and offset by extraTime. It then grows TimerMask's x scale to cover the
 * used share of the bar. pause and unpause shift startTime so paused time is not counted.
 */
using UnityEngine;

public class TimerScript : MonoBehaviour {
	public float totalSeconds;
	public float maxScale = 21.17f;
	public float baseTimeScale;
	public float timeScaleMultiplier;

	private float currentSeconds;
	private float startTime;
	private float currentTime;
	private float timeElapsed;
	private float pauseTime;
	private float extraTime;
	private bool countingTime = false;
	private bool paused = false;

	private InmatesController ic;

	public GameObject TimerMask;

	// Use this for initialization
	void Start () {
		ic = GameObject.Find("Main Scripts").GetComponent<InmatesController>();
	}
	
	public void startTimer()
	{
		startTime = Time.time;
		countingTime = true;
		ic.startInmates();
	}

	// Update is called once per frame
	void Update () {
		if(countingTime == true)
		{

			
			currentTime = Time.time;
			timeElapsed = (currentTime - startTime );

			// With totalSeconds 60, baseTimeScale 1 and extraTime 5, 20 seconds in gives 45
			// seconds remaining.
			currentSeconds = totalSeconds - (timeElapsed * baseTimeScale) + extraTime;
			
			if(currentSeconds > totalSeconds){
				currentSeconds = totalSeconds;
			}

			float x = (currentSeconds/totalSeconds) * maxScale;
			if(x <= 0){
				x = 0;
				timeOver();
			}
			if(x > maxScale){
				x = maxScale;
			}

			// At 45 of 60 seconds, x is about 15.88, so the mask width is 21.17 - 15.88, about
			// 5.29.
			TimerMask.transform.localScale = new Vector3(maxScale - x, 1);
		}
	}

	public void pause()
	{
		pauseTime = Time.time;
		countingTime = false;
		paused = true;
	}

	public void unpause()
	{
		// Moving startTime forward by the paused span removes that span from the elapsed time.
		startTime += Time.time - pauseTime;
		countingTime = true;
		paused = false;
	}

	public void restart()
	{
		reset();
		countingTime = true;
	}

	public void reset()
	{
		if(paused == true)
		{
			paused = false;
		}	
		countingTime = false;
		startTime = Time.time;
		extraTime = 0;
	}

	void timeOver()
	{
		countingTime = false;
		Debug.Log("Timer Over");
	}

	public void addTime(float t)
	{
		// Bonus time is added only while the timer is below full; any overshoot is clamped in
		// Update.
		if(currentSeconds < totalSeconds){
			extraTime += t;
		}
	}

	public void removeTime(float t)
	{
		extraTime -= t;
	}
}
