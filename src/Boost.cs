/*
 * The boosts the player can hold (HamstrongBoost keeps one at a time): BoostUpdateAction runs every
 * frame while it lasts, Activate and Deactivate run when it starts and ends.
 */
using System;

public struct BoostInfo
{
	private BoostType boostType;

	public BoostType BoostType
	{
		get { return boostType; }
		set { boostType = value; }
	}
}

public class Boost
{
	protected BoostInfo boostInfo;
	private Action boostUpdateAction;

	public Boost(Action boostUpdateAction)
	{
		this.boostUpdateAction = boostUpdateAction;
	}

	public virtual void Activate()
	{
	}

	public virtual void Deactivate()
	{
	}

	public Action BoostUpdateAction
	{
		get { return boostUpdateAction; }
	}

	public BoostInfo BoostInfo
	{
		get { return boostInfo; }
	}
}

// Pulls the coins near the player in through the update action that HamstrongBoost hands in.
public class CoinMagnetBoost : Boost
{
	public CoinMagnetBoost(Action boostUpdateAction) : base(boostUpdateAction)
	{
		boostInfo.BoostType = BoostType.CoinMagnet;
	}
}

// Multiplies every coin collected by the multiplier level bought in the store while it lasts.
public class CoinMultiplierBoost : Boost
{
	public CoinMultiplierBoost(Action boostUpdateAction) : base(boostUpdateAction)
	{
		boostInfo.BoostType = BoostType.CoinMultiplier;
	}

	public override void Activate()
	{
		Singleton<LevelManager>.Instance.CoinMultiplier = Singleton<BoostManager>.Instance.CoinMultiplier;
	}

	public override void Deactivate()
	{
		Singleton<LevelManager>.Instance.CoinMultiplier = 1;
	}
}
