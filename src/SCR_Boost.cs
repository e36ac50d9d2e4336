/*
 * Two pickups that hand out a boost when smashed into or run into. SCR_BoostObject has a fixed
 * type set in the inspector. SCR_BoostObjectSpawner rolls a weighted random type in Awake, Restart
 * and Initialize, and shows the matching child model. In both classes a mystery box only plays a
 * sound and increments gameScript.QueuedMysteryBoxes, while every other type is passed to
 * hamstrong.ActivateBoost.
 */
using UnityEngine;
using System;



public class SCR_BoostObject : SCR_InteractableObject {
	public BoostType boostType;

	/// <summary>
	/// Working copy of boostType, taken in Awake and read by both hit handlers, so changing
	/// boostType after Awake does not change what is handed out.
	/// </summary>
	private BoostType currentBoostType;

	protected override void Awake() {
		currentBoostType = boostType;

		base.Awake();
	}



	// Re-enable all renderers on restart
	public override void Restart() {
		base.Restart();
		
		// Without an includeInactive argument, only renderers on active objects are found, so
		// renderers under inactive children are left as they are.
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].enabled = true;
		}
	}



	// When degood smashes into
	protected override void SmashedInto() {
		if(currentBoostType == BoostType.MysteryBox) {
			hamstrong.AudioManager.PlayClip("Powerup");

			gameScript.QueuedMysteryBoxes ++;
			Debug.Log ("fsfs");
		} else {
			hamstrong.ActivateBoost(currentBoostType);
		}
		Deinitialize();
	}

	// When degood immediately runs into (no movement)
	protected override void RanInto() {
		if(currentBoostType == BoostType.MysteryBox) {
			hamstrong.AudioManager.PlayClip("Powerup");

			gameScript.QueuedMysteryBoxes ++;
		} else {
			hamstrong.ActivateBoost(currentBoostType);
		}
		Deinitialize();
	}
}

public class SCR_BoostObjectSpawner : SCR_InteractableObject {
	private BoostType currentBoostType;

	/// <summary>
	/// These three child models are looked up by name in Awake, before the first roll toggles them.
	/// If Find returns null, reading .gameObject throws, so the object needs children with these
	/// exact names.
	/// </summary>
	private GameObject mysteryBox;
	private GameObject coinMultiplier;
	private GameObject coinMagnet;

	/// <summary>
	/// Relative weights, not percentages, since each band is compared against their running sum.
	/// With the defaults 20, 20, 20 and 5 the sum is 65, so a mystery box comes up about 5 times in
	/// 65.
	/// </summary>
	public float blankSpawnRate = 20;
	public float coinMagnetSpawnRate = 20;
	public float coinMultiplierSpawnRate = 20;
	public float mysteryBoxSpawnRate = 5;

	protected override void Awake() {
		mysteryBox = transform.Find ("MysteryBox").gameObject;
		coinMultiplier = transform.Find ("CoinMultiplier").gameObject;
		coinMagnet = transform.Find ("CoinMagnet").gameObject;

		base.Awake();

		SpawnRandomBoost ();
	}



	// Pick a new random boost on restart
	public override void Restart() {
		base.Restart();
		
		SpawnRandomBoost ();
	}

	// Pick again once placed, as placing turns the collider back on
	public override void Initialize(Vector3 position, Vector3 scale, Quaternion rotation) {
		base.Initialize(position, scale, rotation);

		SpawnRandomBoost ();
	}



	private void SpawnRandomBoost() {
		// The range is split into consecutive bands in the order blank, magnet, multiplier,
		// mystery box. With the defaults, rand 30 falls in [20, 40) and gives CoinMagnet, and rand
		// 62 falls in [60, 65) and gives MysteryBox.
		float rand = UnityEngine.Random.Range (0f, blankSpawnRate + coinMagnetSpawnRate + coinMultiplierSpawnRate + mysteryBoxSpawnRate);

		if (rand >= 0 && rand < blankSpawnRate) {
			// nothing can spawn here
			currentBoostType = BoostType.Nothing;

			mysteryBox.gameObject.SetActive(false);
			coinMultiplier.gameObject.SetActive(false);
			coinMagnet.gameObject.SetActive(false);

			ioCollider.enabled = false;
		} else if (rand >= blankSpawnRate && rand < blankSpawnRate + coinMagnetSpawnRate) {
			// coin magnet spawns here
			currentBoostType = BoostType.CoinMagnet;

			mysteryBox.gameObject.SetActive(false);
			coinMultiplier.gameObject.SetActive(false);
			coinMagnet.gameObject.SetActive(true);

			ioCollider.enabled = true;
		} else if (rand >= blankSpawnRate + coinMagnetSpawnRate && rand < blankSpawnRate + coinMagnetSpawnRate + coinMultiplierSpawnRate) {
			// coin multiplier spawns here
			currentBoostType = BoostType.CoinMultiplier;

			mysteryBox.gameObject.SetActive(false);
			coinMultiplier.gameObject.SetActive(true);
			coinMagnet.gameObject.SetActive(false);

			ioCollider.enabled = true;
		} else if (rand >= blankSpawnRate + coinMagnetSpawnRate + coinMultiplierSpawnRate && rand < blankSpawnRate + coinMagnetSpawnRate + coinMultiplierSpawnRate + mysteryBoxSpawnRate) {
			// mystery box spawns here
			currentBoostType = BoostType.MysteryBox;

			mysteryBox.gameObject.SetActive(true);
			coinMultiplier.gameObject.SetActive(false);
			coinMagnet.gameObject.SetActive(false);

			ioCollider.enabled = true;
		}
	}

	// When degood smashes into
	protected override void SmashedInto() {
		// Unlike SCR_BoostObject, this does not call Deinitialize. It hides the models and turns
		// off the collider, leaving the spawner in place for the next roll in Restart or
		// Initialize.
		mysteryBox.gameObject.SetActive(false);
		coinMultiplier.gameObject.SetActive(false);
		coinMagnet.gameObject.SetActive(false);

		if(currentBoostType == BoostType.MysteryBox) {
			hamstrong.AudioManager.PlayClip("Powerup");
			
			gameScript.QueuedMysteryBoxes ++;
		} else {
			hamstrong.AudioManager.PlayClip("Powerup");
			hamstrong.ActivateBoost(currentBoostType);
		}

		ioCollider.enabled = false;
	}
	
	// When degood immediately runs into (no movement)
	protected override void RanInto() {
		mysteryBox.gameObject.SetActive(false);
		coinMultiplier.gameObject.SetActive(false);
		coinMagnet.gameObject.SetActive(false);
		
		if(currentBoostType == BoostType.MysteryBox) {
			hamstrong.AudioManager.PlayClip("Powerup");
			
			gameScript.QueuedMysteryBoxes ++;
		} else {
			hamstrong.AudioManager.PlayClip("Powerup");
			hamstrong.ActivateBoost(currentBoostType);
		}

		ioCollider.enabled = false;
	}
}
