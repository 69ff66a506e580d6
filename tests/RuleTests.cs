/*
 * Uses the map loader directly and Stage1 through Play's scene commands. Each Get takes column
 * then row, and the two rows read back differently.
 */
using UnityEngine;
using Xunit;
using static Play;

// The rules the scenes rest on.
public class RuleTests
{
	[Fact]
	public void TMXLoader_ReadsEachLayerByColumnAndRowFromTheTop()
	{
		var map = new TMXLoader();
		map.Load("Maps/small");
		Layer2D floor = map.GetLayer("floor");
		Assert.Equal(3, floor.Width);
		Assert.Equal(2, floor.Height);
		Assert.Equal(6, floor.Get(1, 0));
		Assert.Equal(0, floor.Get(2, 0));
		Assert.Equal(46, floor.Get(0, 1));
		Assert.Equal(12, floor.Get(2, 1));
		Assert.Equal(55, map.GetLayer("enemy").Get(1, 1));
	}

	[Fact]
	public void LeavingALanternUnderAMinuteLeft_ShrinksTheDarkAreaToTheSmallSize()
	{
		Begin("Stage1");
		// At 121 s the candle has already turned mini in the timer test, so leaving the lantern
		// shrinks the dark area to 2.1 instead of the 3.5 seen earlier.
		Do("wait 121");
		GameObject dark = Find("DarkArea");
		TapAt(-4, 2.5f);
		Do("wait 2.5");
		Assert.Equal(7, dark.transform.localScale.x);
		TapAt(-4, 0);
		Do("wait 2.5");
		Assert.Equal(2.1f, dark.transform.localScale.x);
	}
}
