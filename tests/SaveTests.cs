/*
 * Builds up progress, starts a new game on the same save file, and compares thirteen fields one by
 * one before checking the restored windows.
 */
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
	[Fact]
	public void ANewStartRestoresTheSavedProgress()
	{
		Battle();
		btl.money = 50000;
		Do("lvup", "lvup", "lvup", "unlock", "helper 1", "tap 20", "wait 3");
		Assert.Equal(1, btl.knockOutCount);
		var saved = btl;
		var before = new object[] { saved.money, saved.tapLV, saved.tapATK, saved.knockOutCount, saved.ttlTapNum, saved.atkMaxRate, saved.getCoinTotal,
			saved.firstTime, saved.helperBuyID, saved.helperLockID, saved.helperReleasePrice, saved.helper_1.helperLv, saved.helper_1.helperAtk };
		game = Game.Start(saveFile);
		var after = new object[] { btl.money, btl.tapLV, btl.tapATK, btl.knockOutCount, btl.ttlTapNum, btl.atkMaxRate, btl.getCoinTotal,
			btl.firstTime, btl.helperBuyID, btl.helperLockID, btl.helperReleasePrice, btl.helper_1.helperLv, btl.helper_1.helperAtk };
		// A new BattleManager confirms that the equal values came from the file.
		Assert.NotSame(saved, btl);
		Assert.Equal(before, after);
		Assert.Equal(4, btl.tapLV);
		Do("window 1");
		// The level 4 attack is (long)(152 × 1.01 + 40) = 193, after 121 at level 2 and 152 at
		// level 3.
		Assert.Contains("CharaAtk_Text: 193\nLvNum_Text: 4\n", Screen);
		Assert.Contains("CharaName_Text: 先輩リョウ\nCharaAtk_Text: 150\nLvNum_Text: 1\nLvUpCoin_Text: 200,000\n", Screen);
		Assert.Equal(1, Count(Screen, "Lock_Text"));
	}
}
