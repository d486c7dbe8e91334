/*
 * Serializable per-mount record of unlock state, price, favorability values and limits, feeding
 * state and the live entity last summoned.
 */
using System;

[Serializable]
public class TamedEntity
{
	public bool isUnlocked;

	public MoneyType moneyType;

	public int price;

	public int id;

	public float summoningFavorDec = 0.001f;

	public float summoningFavorDecPerMeter = 0.001f;

	public float summoningFavorability;

	public int maxSummoningFavorability;

	public int summoningSucceedFavorability;

	public FeedController feedController;

	public EntityLiving summonedEntity;
}
