/*
 * Holds one tutorial step: the delay in seconds before it starts, the action that starts it, the
 * predicate polled until it reports the step done, and a flag that records whether the action has
 * already run.
 */
using System;

public class Tutorial
{
	private float time;
	private Action tutorialAction;
	private Func<bool> tutorialFinishedFunc;
	/// <summary>
	/// Starts false, and SCR_TutorialGenerator sets it just before invoking the action, so the
	/// action runs once and the finished predicate is polled only after that.
	/// </summary>
	private bool hasActivated;
	
	public Tutorial(float time, Action tutorialAction, Func<bool> tutorialFinishedFunc)
	{
		this.time = time;
		this.tutorialAction = tutorialAction;
		this.tutorialFinishedFunc = tutorialFinishedFunc;
		hasActivated = false;
	}
		
	#region Properties
	
	public float Time
	{
		get
		{
			return time;
		}
	}
	
	public bool HasActivated
	{
		get
		{
			return hasActivated;
		}
		set
		{
			hasActivated = value;
		}
	}
	
	public Action TutorialAction
	{
		get
		{
			return tutorialAction;
		}
	}
	
	public Func<bool> TutorialFinishedFunc
	{
		get
		{
			return tutorialFinishedFunc;
		}
		set
		{
			tutorialFinishedFunc = value;
		}
	}
	
	#endregion
}
