/*
 * Digests one kind of feed item at a time for a tamed entity, and a current item of -1 means
 * nothing is being fed. Each UpdateTick adds the item's digest speed to a percentage. Each time
 * the percentage reaches 100, one unit is consumed and the entity's favorability rises, capped at
 * its maximum.
 */
using System.Collections.Generic;

public class FeedController
{
	private const int MAX_PERCENTAGE = 100;

	public List<int> feedItemList;

	public int currentFeedItem;

	public int currentFeedCount;

	public int feedPercentage;

	private TamedEntity feedingEntity;

	public FeedController(TamedEntity entity, List<int> itemList)
	{
		feedingEntity = entity;
		feedItemList = itemList;
		currentFeedItem = -1;
	}

	public void UpdateTick()
	{
		if (currentFeedItem < 0)
		{
			feedPercentage = 0;
			return;
		}
		ItemCommonProperty itemProperty = Item.GetItemProperty(currentFeedItem);
		feedPercentage += itemProperty.digestSpeed;
		// With digestSpeed 30 the percentage goes 30, 60, 90, 120, so the fourth tick consumes a
		// unit and the overshoot of 20 is dropped by the reset to 0.
		if (feedPercentage >= 100)
		{
			feedPercentage = 0;
			currentFeedCount--;
			feedingEntity.summoningFavorability += itemProperty.summoningFavorInc;
			if (feedingEntity.summoningFavorability > feedingEntity.maxSummoningFavorability)
			{
				feedingEntity.summoningFavorability = feedingEntity.maxSummoningFavorability;
			}
			if (currentFeedCount == 0)
			{
				currentFeedItem = -1;
			}
		}
	}
}
