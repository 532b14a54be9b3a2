/*
 * Tests helpers: unlocking and its price rule, each helper's level-up, and the two ways bought
 * helpers hit during a battle. Unlocks come through the unlock command or HelperLockRelease, and
 * level-ups through the helper command or a HelperLvUp message. The battle tests set helperBuyID
 * and knockOutCount before Battle runs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HelperTests : Play
{
	[Fact]
	public void UnlockPaysHidesTheLockAndRevealsTheNextWindow()
	{
		Battle();
		btl.money = 25000;
		var said = Do("unlock", "window 1");
		// 20,000 is paid out of 25,000. The retry below is refused because the next price,
		// 200,000, is more than the 5,000 left.
		Assert.Equal(5000, btl.money);
		Assert.Contains("SE se_11 ", said);
		Assert.Contains("CharaName_Text: 先輩リョウ\nCharaAtk_Text: 150\nLvNum_Text: 1\nLvUpCoin_Text: 200,000\n", Screen);
		Assert.Equal(1, Count(Screen, "Lock_Text"));
		Assert.DoesNotContain("後輩ユウキ", Screen);
		Do("unlock");
		Assert.Equal(1, btl.helperBuyID);
		Assert.Equal(5000, btl.money);
	}

	// 20,000 first, then 10,000 + 190,000 n² after the n-th, shown by the next helper to buy.
	[Fact]
	public void UnlockPricesRiseWithTheSquareAndTheNextHelperShowsThem()
	{
		Battle();
		btl.money = 100000000;
		for (int n = 0; n < 6; n++) {
			// For example, n = 1 gives 200,000 and n = 2 gives 770,000.
			long price = n == 0 ? 20000 : 10000 + 190000L * n * n, before = btl.money;
			Assert.Equal(price.ToString("#,0"), btl.helperNextText[n].text);
			btl.HelperLockRelease();
			Assert.Equal(before - price, btl.money);
		}
		Assert.Equal(6, btl.helperBuyID);
	}

	[Fact]
	public void EachHelperLevelsUpOnlyOnceBoughtAndWithHearts()
	{
		Battle();
		btl.money = 100000000;
		var baseAtk = game.manager.entityHelperList.sheets[0].list.Select(row => row.Atk).ToArray();
		for (int n = 1; n <= 6; n++) {
			Do("helper " + n);
			// Before the helper is unlocked, the helper command leaves its level at 1.
			Assert.Equal("1", btl.helperLvText[n - 1].text);
			Do("unlock");
			long before = btl.money;
			GameObject.Find("Helper_" + n).SendMessage("HelperLvUp");
			Assert.Equal(before - 100, btl.money);
			Assert.EndsWith("SE se_11 volume 0.3\n", log.ToString());
			Assert.Equal("2", btl.helperLvText[n - 1].text);
			// The level 2 attack is (long)(base × 1.01 + 20), with base taken from the helper
			// sheet.
			Assert.Equal(((long)(baseAtk[n - 1] * 1.01 + 20)).ToString("#,0"), btl.helperAtkText[n - 1].text);
		}
		btl.money = 99;
		Do("helper 6");
		Assert.Equal("2", btl.helperLvText[5].text);
	}

	[Fact]
	public void TweenHelpersHitWhileTheBattleRunsAndGoHomeWhenItEnds()
	{
		btl.helperBuyID = 6;
		btl.knockOutCount = 1000;
		Battle();
		long hp = btl.enemyHP;
		var said = Do("wait 5");
		// Tween helpers 1, 2, 4 and 6 sound while no tap sound, se_7, plays.
		foreach (var id in new[] { 1, 2, 4, 6 }) Assert.Contains("SE se_" + id + " ", said);
		Assert.DoesNotContain("SE se_7 ", said);
		Assert.True(btl.enemyHP < hp);
		btl.enemyTimer = 0.01f;
		Do("wait 1");
		Assert.False(btl.btlOn);
		// Once btlOn is false, Helper_1 sits at y = -7, and none of se_1 to se_6 plays afterwards.
		Assert.Equal(-7f, GameObject.Find("Helper_1").transform.position.y);
		Assert.DoesNotMatch("SE se_[1-6] ", Do("wait 1.5"));
	}

	[Fact]
	public void PhysicsHelpersHitByFallingOnHerFaceOnceBought()
	{
		btl.helperBuyID = 3;
		btl.knockOutCount = 1000;
		Battle();
		var said = Do("wait 6");
		Assert.Contains("SE se_3 ", said);
		Assert.DoesNotContain("SE se_5 ", said);
	}
}
