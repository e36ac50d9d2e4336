/*
 * Counts up toward maxTime while active. It is not a component, so its owner must call Update
 * every frame. Start resets the count and activates the timer, while Restart resets it and stops
 * it.
 */
using System;

public class Timer
{
	private float maxTime;
	private float currentTime;
	private bool isActive;
	private Action timeAction;
	private Action<Timer> timeUpdateAction;

	public Timer(float time, Action timeAction)
	{
		maxTime = time;
		currentTime = 0f;
		isActive = false;
		this.timeAction = timeAction;
		this.timeUpdateAction = null;
	}

	public Timer(float time, Action timeAction, Action<Timer> timeUpdateAction)
	{
		maxTime = time;
		currentTime = 0f;
		isActive = false;
		this.timeAction = timeAction;
		this.timeUpdateAction = timeUpdateAction;
	}

	public void Start()
	{
		isActive = true;
		currentTime = 0;
	}

	public void Restart()
	{
		currentTime = 0;
		isActive = false;
	}

	public void Update()
	{
		if(isActive)
		{
			currentTime += UnityEngine.Time.deltaTime;

			// On reaching maxTime the timer stops and resets. If timeAction is set, the update
			// callback is skipped that frame. Example: maxTime 2 with 0.5 second frames fires on
			// the fourth Update.
			if(currentTime >= maxTime)
			{
				isActive = false;
				currentTime = 0;

				if(timeAction != null)
				{
					timeAction();
					return;
				}
			}

			if(timeUpdateAction != null)
				timeUpdateAction(this);
		}
	}

	public float CurrentTime
	{
		get { return currentTime; }
	}

	public float MaxTime
	{
		get { return maxTime; }
	}

	public float Ratio
	{
		// Gives the fraction of maxTime elapsed, running from 0 toward 1 while active.
		get { return currentTime / maxTime; }
	}

	public bool IsActive
	{
		get { return isActive; }
	}
}
