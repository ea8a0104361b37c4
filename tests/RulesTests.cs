using UnityEngine;
using Xunit;

/// <summary>
/// GameBRIMENIX's clamps and saved totals, which aiming, wind, throws and the shop rest on.
/// </summary>
public class RulesTests
{
	/// <summary>
	/// 0.1 and below are ignored (the angle stays), the rest is held in 0.35..0.7.
	/// </summary>
	[Theory]
	[InlineData(0.1f, 0.5f)]
	[InlineData(-1f, 0.5f)]
	[InlineData(0.2f, 0.35f)]
	[InlineData(0.6f, 0.6f)]
	[InlineData(0.9f, 0.7f)]
	public void ElevationIgnoresTinyValuesAndClamps(float value, float angle)
	{
		Scenes.Clear();
		GameBRIMENIX.Instance.DiscElevationAngle = 0.5f;

		GameBRIMENIX.Instance.DiscElevationAngle = value;

		Assert.Equal(angle, GameBRIMENIX.Instance.DiscElevationAngle);
	}

	[Theory]
	[InlineData(0f, 1f)]
	[InlineData(12f, 12f)]
	[InlineData(30f, 25f)]
	public void WindSpeedIsHeldWithinOneToTwentyFive(float value, float speed)
	{
		Scenes.Clear();

		GameBRIMENIX.Instance.WindSpeed = value;

		Assert.Equal(speed, GameBRIMENIX.Instance.WindSpeed);
	}

	[Theory]
	[InlineData(-3f, 0.2f)]
	[InlineData(0.1f, 0.2f)]
	[InlineData(5f, 5f)]
	public void DiscVelocityHasAFloor(float value, float velocity)
	{
		Scenes.Clear();

		GameBRIMENIX.Instance.DiscVelocity = value;

		Assert.Equal(velocity, GameBRIMENIX.Instance.DiscVelocity);
	}

	/// <summary>
	/// A negative total is kept as 0, yet the preference gets the value given.
	/// </summary>
	[Theory]
	[InlineData(-10, 0)]
	[InlineData(30, 30)]
	public void CashTotalKeepsZeroButSavesTheValueGiven(int value, int total)
	{
		Scenes.Clear();

		GameBRIMENIX.Instance.CashTotal = value;

		Assert.Equal(total, GameBRIMENIX.Instance.CashTotal);
		Assert.Equal(value, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_CASH_TOTAL));
	}

	[Fact]
	public void XpTotalIsSaved()
	{
		Scenes.Clear();

		GameBRIMENIX.Instance.XpTotal = 120;

		Assert.Equal(120, GameBRIMENIX.Instance.XpTotal);
		Assert.Equal(120, PlayerPrefs.GetInt(BRIMENIXConstants.PREF_XP_TOTAL));
	}
}
