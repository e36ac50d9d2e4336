/*
 * Enemy that reacts as the player approaches along x. A knight stays hidden until the player is
 * within assemblePosition, assembles, then at 5 units plays the same clip backwards and is hidden
 * once it stops. A poker pokes when the player comes within pokePosition, rising over pokingTime
 * to pokeHeight. Running into either kills the player outside terminator mode; a smash destroys it
 * only when isSmashable is set, which Initialize does for knights and clears for pokers.
 * Initialize, Deinitialize and Restart reset the per-type flags so a pooled enemy can be reused.
 */
using UnityEngine;

public sealed class SCR_Enemy : SCR_Smashable
{
    public enum EnemyType
    {
        Knight,
        Poker
    }
    /// <summary>
    /// Selects which children Awake looks up and which behaviour Update runs.
    /// </summary>
    public EnemyType enemyType;

    #region Variables

    #region Animations
    
    // Animation //
    private Animation enemyAnimation;

    // Knight //
    private Transform knight;
    private Animation knightAnimation;
    private AnimationState knightAssembleState;
    private bool isAssembled;
    private bool isDissembled;

    // Poker //
    private bool isPoking;
    private float currentPokingTime;
    private Transform poker;
    private Vector3 pokerOriginalPosition;
    
    #endregion

    private ParticleSystem enemyParticleSystem;

    #region Animation States

    // Poker //
    private AnimationState pokerLaughAnimationState;
    private AnimationState pokerPokeAnimationState;

    // Knight //
    private AnimationState knightAssembleAnimationState;

    #endregion

    #region Animation Play Values

    // Knight //
    public float assemblePosition = 35f;

    // Poker //
    public float pokePosition = 35f;
    public float pokeHeight = 4f;
    public float pokingTime = 0.15f;

    #endregion

    protected override void Awake()
    {
        isPoking = false;
        currentPokingTime = 0f;

       enemyAnimation = GetComponentInChildren<Animation>();

        switch (enemyType)
        {
            case EnemyType.Knight:
                knight = transform.FindChild("Knight").FindChild("knight");
                enemyParticleSystem = transform.Find("PRT_Knight").particleSystem;
                if (enemyAnimation != null)
                {
                    // Assemble plays at double speed; PlayDisassembleAnimation reuses this same
                    // state backwards.
                    knightAssembleAnimationState = enemyAnimation["ANI_Knight_Assemble"];
                    knightAssembleAnimationState.speed = 2f;
                }
                break;
            case EnemyType.Poker:
                enemyParticleSystem = transform.Find("PRT_Poker").particleSystem;
                if (enemyAnimation != null)
                {
                    pokerPokeAnimationState = enemyAnimation["ANI_Poker_PokeSideways"];
                    pokerLaughAnimationState = enemyAnimation["ANI_Poker_Laugh"];
                    pokerLaughAnimationState.speed = 1f;
                }
                break;
        }
        poker = transform.Find("FBX_Poker");

        base.Awake();
        
    }

    public override void Initialize(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        switch(enemyType)
        {
            case EnemyType.Knight:
                // The knight mesh starts hidden with its clip rewound, so Update can show and
                // assemble it when the player gets close.
                knight.renderer.enabled = false;
                enemyAnimation.Rewind();
                isSmashable = true;
                isAssembled = false;
                isDissembled = false;
                break;
            case EnemyType.Poker:
                isPoking = false;
                currentPokingTime = 0f;
                // Pokers start unsmashable, so SmashedInto makes them laugh and kill the player
                // instead of breaking.
                isSmashable = false;
                pokerOriginalPosition = poker.position;
                break;
        }
        base.Initialize(position, scale, rotation);
    }

    public override void Deinitialize()
    {
        switch(enemyType)
        {
            case EnemyType.Knight:
                knight.renderer.enabled = false;
                isAssembled = false;
                isDissembled = false;
                break;
            case EnemyType.Poker:
                poker.position = pokerOriginalPosition;
                isPoking = false;
                currentPokingTime = 0f;
                break;
        }
        base.Deinitialize();
    }

    public override void Restart()
    {
        base.Restart();
        switch(enemyType)
        {
            case EnemyType.Knight:
                knight.renderer.enabled = false;
                isAssembled = false;
                isDissembled = false;
                collider.enabled = true;
                break;
            case EnemyType.Poker:
                isPoking = false;
                currentPokingTime = 0f;
                poker.transform.position = pokerOriginalPosition;
                collider.enabled = true;
                enemyAnimation.Stop();
                break;
        }    
    }

    #region Animation
    private void PlayAssembleAnimation()
    {
        knightAssembleAnimationState.speed = 2f;
        enemyAnimation.Play("ANI_Knight_Assemble");
		audioManager.PlayClip("Knight");
    }
    public void PlayDisassembleAnimation()
    {
		// A negative speed with time set to the clip's end plays ANI_Knight_Assemble backwards
		// from its last frame, mirroring the assembly at the same double rate.
		knightAssembleAnimationState.speed = -2f;
        knightAssembleAnimationState.time = knightAssembleAnimationState.length;
        enemyAnimation.Play("ANI_Knight_Assemble");
    }

    private void PlayPokeAnimation()
    {
        pokerPokeAnimationState.speed = 1f;
        enemyAnimation.Play("ANI_Poker_PokeSideways");
		audioManager.PlayClip("PokerPoke");
    }

    private void PlayLaughAnimation()
    {
        pokerLaughAnimationState.speed = 1f;
        enemyAnimation.Play("ANI_Poker_Laugh");
    }
    #endregion

    /// <summary>
    /// A smashable enemy is destroyed; an unsmashable one kills the player, and a poker also
    /// laughs.
    /// </summary>
    protected override void SmashedInto ()
	{
        if(isObjectActive)
        {
            if(isSmashable)
            {
                switch(enemyType)
	            {
                    case EnemyType.Knight:
                        hamstrong.PlayKnightSmashParticleSystem();
                        explodable.DoExplode(upgradeManager.GetExplosionForce);
                        audioManager.PlayClip("WoodExplosion");
                        Deinitialize();
                    break;
                    case EnemyType.Poker:
                        audioManager.PlayClip("WoodExplosion");
                        Deinitialize();
                        break;
	            }
            }
            else
            {
                if(enemyType == EnemyType.Poker)
                {
					audioManager.PlayClip("PokerLaugh");
                    // Cross-fading over 0.1 s blends into the laugh instead of cutting to it.
                    enemyAnimation.CrossFade("ANI_Poker_Laugh", 0.1f);
                }
                hamstrong.Die(DeathType.KilledByEnemy);
                // The collider is switched off so later contacts do not trigger again; the enemy
                // stays active until Deinitialize or Restart.
                collider.enabled = false;
            }                
        }
	}

	protected override void RanInto ()
	{
	    if(isObjectActive)
	    {
			// In terminator mode a plain collision counts as a smash, so isSmashable decides the
			// outcome.
			if(hamstrong.TerminatorMode)
			{
				SmashedInto();
			}
			else
			{
	            switch(enemyType)
	            {
	                case EnemyType.Knight:
	                    hamstrong.Die (DeathType.KilledByEnemy);
						collider.enabled = false;
	                    PlayDisassembleAnimation();
	                    break;
	                case EnemyType.Poker:
	                    hamstrong.Die(DeathType.KilledByEnemy);
						collider.enabled = false;
						audioManager.PlayClip("PokerLaugh");
						enemyAnimation.CrossFade("ANI_Poker_Laugh", 0.1f);
	                    break;
	            }
			}
	    }
	}

    private void UpdatePoke()
    {
        // Calculate transforms
        float pokeProgress = (currentPokingTime / pokingTime);
        // Progress runs from 0 to 1 because Update clamps currentPokingTime to pokingTime, and
        // squaring it eases the rise in. For example, with pokingTime 0.15 and pokeHeight 4, at
        // 0.075 s progress is 0.5 and the poker sits 1 unit above its original y; at 0.15 s it is
        // 4 above. pokingTime must be above zero.
        float yPos = pokeHeight * pokeProgress * pokeProgress + pokerOriginalPosition.y;

        // Assign Transform
        poker.position = new Vector3(poker.position.x, yPos, poker.position.z);
    }

    /// <summary>
    /// Checkpoint notifications are ignored by enemies.
    /// </summary>
    public override void CheckpointTriggered()
    {

    }

    protected override void Update()
    {
        // This check runs in any game state: once the reversed assemble clip has stopped, the
        // disassembled knight is hidden.
        if (!enemyAnimation.isPlaying && isDissembled && knight.renderer.enabled)
        {
            knight.renderer.enabled = false;
        }

        if (isObjectActive && gameScript.GameState == GameState.Playing)
        {
            switch (enemyType)
            {
                case EnemyType.Knight:
                    if (!isAssembled && !isDissembled)
                    {
                        // The distance is signed and measured on x only, so it also passes once
                        // the player is beyond the enemy. For example, with the enemy at x 100 and
                        // the default of 35, the knight assembles once the player passes x 65 and
                        // disassembles at x 95 or beyond.
                        if (transform.position.x - hamstrong.transform.position.x < assemblePosition)
                        {
                            enemyParticleSystem.Play(true);
                            knight.renderer.enabled = true;
                            PlayAssembleAnimation();
                            isAssembled = true;
                        }
                    }
                    else if (isAssembled && !isDissembled)
                    {
                        if (transform.position.x - hamstrong.transform.position.x <= 5f)
                        {
                            PlayDisassembleAnimation();
                            isDissembled = true;
                        }
                    }
                    break;
                case EnemyType.Poker:
                    // isPoking stays set after the first poke, so a poker pokes once per
                    // Initialize or Restart.
                    if (!isPoking)
                    {
                        if (transform.position.x - hamstrong.transform.position.x < pokePosition)
                        {
                            enemyParticleSystem.Play(true);
                            PlayPokeAnimation();
                            isPoking = true;
                            currentPokingTime = 0f;
                        }
                    }
                    break;
            }

            // The rise advances only while the game is playing and the enemy is active, and it
            // stops at pokeHeight.
            if (isPoking)
            {
                currentPokingTime += Time.deltaTime;
                if (currentPokingTime >= pokingTime)
                {
                    currentPokingTime = pokingTime;
                }
                UpdatePoke();
            }
        }
        base.Update();
    }

    /// <summary>
    /// Exposes the poke flag for reading and writing through the base-class property.
    /// </summary>
    public override bool CustomVariable
    {
        get { return isPoking; }
        set { isPoking = value; }
    }

    #endregion
}
