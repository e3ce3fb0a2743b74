/*
 * Checks StoneModel and StonesCollection directly, without the engine: damage and death, the name
 * choices that follow the remaining strength and the skin, and the table's fallback to its first
 * stone.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The fight's stone rules: damage, death, the sprite and animation names, and the stone table's fallback.
/// </summary>
public class StoneRulesTests
{
	static StoneModel Stone(int id, int skin, float strength)
	{
		var stone = new StoneModel { Id = id, Skin = skin, Strength = strength };
		// InitStone sets the current strength to the full Strength, as the 10 checked below shows.
		stone.InitStone();
		return stone;
	}

	static FightSingleHitModel Hit(float damage)
	{
		return new FightSingleHitModel(Guid.NewGuid(), damage, true, false, AttackType.Punch);
	}

	[Fact]
	public void HitsWearTheStoneDownAndAnExactHitBreaksIt()
	{
		var stone = Stone(3, 3, 10);
		Assert.False(stone.IsDeadAfterDamage(9));
		// Damage equal to the remaining strength is enough to kill the stone; IsDeadAfterDamage
		// does not change the strength.
		Assert.True(stone.IsDeadAfterDamage(10));
		Assert.Equal(10, stone.CurrentStrenght);

		stone.GetHit(Hit(4));
		// A null hit is ignored, so only the 4 damage counts and 6 strength is left.
		stone.GetHit(null);
		Assert.Equal(6, stone.CurrentStrenght);
		Assert.False(stone.IsDead);

		stone.GetHit(Hit(6));
		Assert.True(stone.IsDead);
	}

	/// <summary>
	/// Out of 10 full strength, 10 left gives level 1, 5 gives level 2, 2 or 0.5 give level 3 and 0
	/// gives image 4 with animation level 3; skin 9 has no animation prefix.
	/// </summary>
	[Theory]
	[InlineData(1, 10, "stone_3_1", "WoodLevel1")]
	[InlineData(3, 5, "stone_3_2", "IronLevel2")]
	[InlineData(5, 2, "stone_3_3", "GoldLevel3")]
	[InlineData(2, 0.5f, "stone_3_3", "StoneLevel3")]
	[InlineData(6, 0, "stone_3_4", "DiamondLevel3")]
	[InlineData(9, 9, "stone_3_1", "Level1")]
	public void NamesFollowTheRemainingStrengthAndTheSkin(int skin, float left, string image, string state)
	{
		var stone = Stone(3, skin, 10);
		stone.CurrentStrenght = left;
		Assert.Equal(image, stone.GetImageName);
		Assert.Equal(state, stone.StateAnimation);
	}

	[Fact]
	public void BreakAnimationCarriesTheSkinPrefix()
	{
		Assert.Equal("IceBreak", Stone(1, 4, 5).BreakAnimation);
		Assert.Equal("Break", Stone(1, 0, 5).BreakAnimation);
	}

	[Fact]
	public void UnknownAndPastTheLastStoneFallBackToTheFirstAtFullStrength()
	{
		var first = Stone(1, 1, 8);
		var stones = new StonesCollection { items = new Dictionary<int, StoneModel> { { 1, first }, { 2, Stone(2, 2, 12) } } };
		first.CurrentStrenght = 1;

		// An unknown id returns the first stone and restores it to full strength, and the stone
		// after the last is the first again.
		Assert.Same(first, stones.GetStoneById(42));
		Assert.Equal(8, first.CurrentStrenght);
		Assert.Equal(2, stones.GetNextStone(1).Id);
		Assert.Same(first, stones.GetNextStone(2));
	}
}
