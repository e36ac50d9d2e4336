/*
 * Snapshots the player and every registered interactable object and writes them back on restart.
 * It keeps two snapshot sets: one from level start, taken by the SetupCheckpoint overloads, and
 * one updated by the CheckpointTriggered overloads. Restore applies the latter and
 * RestoreFromBeginning the former. An object must be registered with SetupCheckpoint before
 * CheckpointTriggered will record it. The player is restored through the instance taken from the
 * game in the constructor, not the one passed to the methods.
 */
using UnityEngine;
using System.Collections.Generic;

/*----------------------------------------------------------- CLASS -----------------------------------------------------------*/
#region CLASS

/*----------------------------------------*
 *				Checkpointer
 *----------------------------------------*/
/* The manager behind setting and restoring checkpoints for both the game itself and hamstrong */
public sealed class Checkpointer
{
	/*----------------------------------------------------------- VARIABLES -----------------------------------------------------------*/
	#region VARIABLES

	// Player variables
	private SCR_InteractableObjectState beginningHamstrongState;
	/// <summary>
	/// Until SetupCheckpoint(SCR_Hamstrong) runs, both player states hold the struct's default
	/// values, which either restore would apply.
	/// </summary>
	private SCR_InteractableObjectState hamstrongState;
	private SCR_Hamstrong hamstrong;

	/// <summary>
	/// Starts true and is only read or written through IsBeginning; nothing else in this class
	/// changes it.
	/// </summary>
	private bool isBeginning;

	// Game variables
	private Dictionary<SCR_InteractableObject, SCR_InteractableObjectState> beginningGameStates = new Dictionary<SCR_InteractableObject, SCR_InteractableObjectState>();
	/// <summary>
	/// Keyed by object reference; beginningGameStates is a separate dictionary, so replacing
	/// entries here never alters the level-start set.
	/// </summary>
	private Dictionary<SCR_InteractableObject, SCR_InteractableObjectState> gameStates = new Dictionary<SCR_InteractableObject, SCR_InteractableObjectState>();

	#endregion

	/*----------------------------------------------------------- FUNCTIONS -----------------------------------------------------------*/
	#region FUNCTIONS

	// --- [ Constructor ] ---
	
	#region Constructor

	/*----------------------------------------*
	 *			Checkpointer()
	 *----------------------------------------*/
	/* Constructor for the checkpointer */
	public Checkpointer( SCR_Game game )
	{
		// Hamstrong
		hamstrong = game.Hamstrong;
		isBeginning = true;
	} // Checkpointer()

	#endregion

	// --- [ Public Methods ] ---
	
	#region Public Methods

	/*----------------------------------------*
	 *			SetupCheckpoint()
	 *----------------------------------------*/
	/* Initial sets a checkpoint for hamstrong */
	public void SetupCheckpoint( SCR_Hamstrong hamstrong )
	{
		hamstrongState = new SCR_InteractableObjectState() { Position = hamstrong.transform.position,
			Rotation = hamstrong.transform.rotation };
		// The struct is copied, so later checkpoints replace hamstrongState without touching the
		// level-start state.
		beginningHamstrongState = hamstrongState;
	} // SetupCheckpoint()

	/*----------------------------------------*
	 *			SetupCheckpoint()
	 *----------------------------------------*/
	/* Initial sets a checkpoint for an interactable */
	public void SetupCheckpoint( SCR_InteractableObject interactable )
	{
		// A second registration of the same object keeps the first state and only logs a message.
		if( !gameStates.ContainsKey( interactable ) )
		{
			gameStates[ interactable ] = new SCR_InteractableObjectState() { IsActive = interactable.IsObjectActive,
				Position = interactable.transform.position, Rotation = interactable.transform.rotation, CustomVariable = interactable.CustomVariable };

			// The level-start set takes this object's first state alone; the struct value is
			// copied, so it stays fixed as later checkpoints update gameStates.
			beginningGameStates[ interactable ] = gameStates[ interactable ];
		}
		else
		{
			Debug.Log( "The object (" + interactable.name + ") already exists! Tell Morgan he's terrible." );
		}
	} // SetupCheckpoint()

	/*----------------------------------------*
	 *			CheckpointTriggered()
	 *----------------------------------------*/
	/* Updates the restore point for hamstrong */
	public void CheckpointTriggered( SCR_Hamstrong hamstrong )
	{
		// Overwrites the restore point with wherever the player stands when the checkpoint fires.
		hamstrongState = new SCR_InteractableObjectState() { Position = hamstrong.transform.position,
			Rotation = hamstrong.transform.rotation };
	} // CheckpointTriggered()

	/*----------------------------------------*
	 *			CheckpointTriggered()
	 *----------------------------------------*/
	/* Updates the restore point for an interactable */
	public void CheckpointTriggered( SCR_InteractableObject interactable )
	{
		// Objects never passed to SetupCheckpoint are ignored here, so they are never restored
		// either.
		if( gameStates.ContainsKey( interactable ) )
		{
			gameStates[ interactable ] = new SCR_InteractableObjectState() { IsActive = interactable.IsObjectActive,
				Position = interactable.transform.position, Rotation = interactable.transform.rotation,
				CustomVariable = interactable.CustomVariable };
		}
	} // CheckpointTriggered()

	/*----------------------------------------*
	 *			Restore()
	 *----------------------------------------*/
	/* Restores the game according to the last checkpoint */
	public void Restore()
	{
		// Writes the active flag, transform and custom flag back before calling Restart, so the
		// object's restart runs on the restored values; the player is placed after all objects.
		foreach( KeyValuePair<SCR_InteractableObject, SCR_InteractableObjectState> pair in gameStates )
		{
			// Active
			pair.Key.IsObjectActive = pair.Value.IsActive;

			// Position & Rotation
			pair.Key.transform.position = pair.Value.Position;
			pair.Key.transform.rotation = pair.Value.Rotation;

			// Custom
			pair.Key.CustomVariable = pair.Value.CustomVariable;

			pair.Key.Restart();
		}
		hamstrong.transform.position = hamstrongState.Position;
		hamstrong.transform.rotation = hamstrongState.Rotation;
	} // Restore()

	/*----------------------------------------*
	 *		RestoreFromBeginning()
	 *----------------------------------------*/
	/* Restores the game back to the last time the entered the level, not to the last checkpoint */
	public void RestoreFromBeginning()
	{
		// Performs the same writes as Restore, but from the set captured during setup.
		foreach( KeyValuePair<SCR_InteractableObject, SCR_InteractableObjectState> pair in beginningGameStates )
		{
			// Active
			pair.Key.IsObjectActive = pair.Value.IsActive;
			
			// Position & Rotation
			pair.Key.transform.position = pair.Value.Position;
			pair.Key.transform.rotation = pair.Value.Rotation;
			
			// Custom
			pair.Key.CustomVariable = pair.Value.CustomVariable;
			
			pair.Key.Restart();
		}
		hamstrong.transform.position = beginningHamstrongState.Position;
		hamstrong.transform.rotation = beginningHamstrongState.Rotation;
	} // RestoreFromBeginning()

	#endregion

	// --- [ Accessors ] ---
	
	#region Accessors

	/*----------------------------------------*
	 *			IsBeginning
	 *----------------------------------------*/
	/* Indicates whether the checkpoint is at the beginning */
	public bool IsBeginning
	{
		get { return isBeginning;  }
		set { isBeginning = value; }
	} // IsBeginning

	#endregion

	#endregion
} // Checkpointer

#endregion

/*----------------------------------------*
 *			InteractableObjectState
 *----------------------------------------*/
/* A structure which holds the current state of an object */
public struct SCR_InteractableObjectState
{
	/*----------------------------------------------------------- VARIABLES -----------------------------------------------------------*/
	#region VARIABLES

	// State variables
	private bool isActive;
	/// <summary>
	/// A plain value type, so storing a state in a dictionary or another field copies all four
	/// values.
	/// </summary>
	private Vector3 position;
	private Quaternion rotation;
	
	// Custom variables
	private bool customVariable;

	#endregion

	/*----------------------------------------------------------- FUNCTIONS -----------------------------------------------------------*/
	#region FUNCTIONS

	// --- [ Accessors ] ---
	
	#region Accessors

	/*----------------------------------------*
	 *			IsActive
	 *----------------------------------------*/
	/* Stores the active state */
	public bool IsActive
	{
		get { return isActive;  }
		set { isActive = value; }
	} // IsActive

	/*----------------------------------------*
	 *			Position
	 *----------------------------------------*/
	/* Stores the position */
	public Vector3 Position
	{
		get { return position;  }
		set { position = value; }
	} // Position

	/*----------------------------------------*
	 *			Rotation
	 *----------------------------------------*/
	/* Stores the rotation */
	public Quaternion Rotation
	{
		get { return rotation;  }
		set { rotation = value; }
	} // Rotation

	/*----------------------------------------*
	 *			CustomVariable
	 *----------------------------------------*/
	/* Stores a custom variable, if available */
	public bool CustomVariable
	{
		// A single bool per object, for whatever extra state the object exposes through its own
		// CustomVariable.
		get { return customVariable;  }
		set { customVariable = value; }
	} // CustomVariable

	#endregion

	#endregion
} // InteractableObjectState
