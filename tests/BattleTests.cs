/*
 * Drives the battle through commands and reads the results back from the screen text, the log of
 * sounds and ads, and the BattleManager fields. Most tests call Battle first, so they start after
 * the title tap and the girl's entrance; the tests that skip it check the title state. Expected
 * numbers are recomputed from the formulas the tests assert, so changing a cost, attack or heart
 * rule breaks several tests at once.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Play
{
	[Fact]
	public void StartShowsTitleStatusAndBanner()
	{
		Assert.Contains("Title_Text: ", Screen);
		Assert.Contains("BANNER ad requested", log.ToString());
		Do("window 1");
		Assert.Contains("CharaName_Text: あなた\nCharaAtk_Text: 100\nLvNum_Text: 1\nLvUpCoin_Text: 100\n", Screen);
		Assert.Contains("CharaName_Text: 親友タケシ\nCharaAtk_Text: 50\nLvNum_Text: 1\nLvUpCoin_Text: 20,000\n", Screen);
		Assert.DoesNotContain("先輩リョウ", Screen);
	}

	[Fact]
	public void TitleTapBringsAGirlWithNameHpAndTimer()
	{
		var said = Do("tap");
		Assert.False(game.manager.TitleOn);
		Assert.DoesNotContain("Title_Text", Screen);
		Assert.Contains("SE se_8 ", said);
		Do("wait 1.1");
		Assert.Matches("Name_Text: \\S+ \\S+\n", Screen);
		Assert.Contains("HP_Text: 1,333\n", Screen);
		Assert.Matches("Time_Text: 9\\.\\d秒", Screen);
	}

	[Fact]
	public void EnemyHpFollowsTheFormula()
	{
		// Set before the tap so the girl it brings in gets her HP from this knock-out count.
		btl.knockOutCount = 10;
		Do("tap");
		long hp = game.manager.entityEnemyList.sheets[0].list[btl.enemySelectID].Hp;
		// This is integer arithmetic: 100 / 2 / hp is 0 for any hp above 50, and the third added
		// on the next line is truncated.
		long expected = 100 + 100 / 2 / hp + 10000 + 1000;
		Assert.Equal(expected + expected / 3, btl.enemyHP);
	}

	[Fact]
	public void TapEarnsHeartsHurtsAndTurnsItsWordIntoCoins()
	{
		Battle();
		var said = Do("tap");
		Assert.Equal(120, btl.money);
		Assert.Equal(1, btl.ttlTapNum);
		// A tap at attack 100 takes the HP from 1,333 to 1,233.
		Assert.Equal(1233, btl.enemyHP);
		Assert.Contains("SE se_7 ", said);
		Assert.Contains("HP_Text: 1,233\n", Screen);
		Assert.Contains("BtlText: 100\nBtlTextBack: 100", Screen);
		Assert.Contains("AtkText(Clone): 好きです！", Screen);
		Assert.NotNull(GameObject.Find("Effect(Clone)"));
		Do("wait 3");
		Assert.Contains("Coin_Text: +120", Screen);
		Assert.DoesNotContain("AtkText", Screen);
	}

	[Fact]
	public void HeartsPerTapFollowTheLevelWithAFloorOf120()
	{
		Battle();
		btl.tapLV = 2;
		btl.NextExpSet();
		Do("tap");
		Assert.Equal(120, btl.money);
		btl.tapLV = 50;
		btl.knockOutCount = 3;
		btl.NextExpSet();
		Do("tap");
		// The sum reads as tapLVnext / tapLV / 5 + 100 + knockOutCount per tap, with a floor of
		// 120. At level 2 the cost is 100, so 10 + 100 + 0 = 110 rounds up to the floor of 120. At
		// level 50 the cost is 124,948 (m = 49), giving 499 + 100 + 3 = 602.
		Assert.Equal(120 + 124948 / 50 / 5 + 100 + 3, btl.money);
	}

	[Fact]
	public void WinCountsOncePaysTheBonusOnceAndSaves()
	{
		Battle();
		var said = Do("tap 20");
		Assert.Equal(1, Count(said, "SE se_9 "));
		var talk = game.manager.entityTalkList.sheets[0].list;
		Assert.Contains(talk, row => said.Contains("Message_Text: " + row.WinWord));
		said += Do("wait 3");
		Assert.Equal(1, btl.knockOutCount);
		// Taps 1 to 14 earn 120 each, and the 14th brings the 1,333 HP to zero or below (13 × 100
		// falls short). The other six earn 121 each once knockOutCount is 1, and the win bonus is
		// 10 × 121.
		Assert.Equal(14 * 120 + 6 * 121 + 10 * 121, btl.money);
		Assert.Equal(1, Count(said, "SE se_9 "));
		Assert.Contains("SE se_8 ", said);
		Assert.Single(GameObject.FindGameObjectsWithTag("EnemyFace"));
		Assert.Matches("^\\d+年", btl.firstTime);
		Assert.Contains("\"knockOutCount\":\"1\"", System.IO.File.ReadAllText(saveFile));
	}

	[Fact]
	public void TimeoutSaysTheLoseLineWithoutAKnockOut()
	{
		Battle();
		var said = Do("wait 10");
		Assert.Contains("SE se_10 ", said);
		var talk = game.manager.entityTalkList.sheets[0].list;
		Assert.Contains(talk, row => said.Contains("Message_Text: " + row.LoseWord));
		said = Do("wait 2");
		Assert.Contains("SE se_8 ", said);
		Assert.Equal(0, btl.knockOutCount);
		Assert.Equal("0", btl.firstTime);
		Assert.True(System.IO.File.Exists(saveFile));
	}

	[Fact]
	public void DamagePerSecondIsShownAndTheBestKept()
	{
		Battle();
		Do("tap 5", "wait 1");
		Assert.Contains("Average_Text: 500/秒", Screen);
		Do("wait 1", "window 3");
		// A second without taps reads 0, while the best rate, 500, is kept.
		Assert.Contains("Average_Text: 0/秒", Screen);
		Assert.Contains("AtkMaxRate_Text: 最大魅力:500/秒", Screen);
	}

	[Fact]
	public void PlayerLevelUpPaysAndShowsTheNewStatus()
	{
		Battle();
		btl.money = 1000;
		var said = Do("lvup", "window 1");
		Assert.Equal(900, btl.money);
		Assert.Contains("SE se_11 ", said);
		// The level 2 attack is (long)(100 × 1.01 + 20) = 121. Level 3 would be (long)(121 × 1.01
		// + 30) = 152, hence the +31 on the button.
		Assert.Contains("CharaAtk_Text: 121\nLvNum_Text: 2\nLvUpCoin_Text: 100\nLvUpBtn_Text: +31\n", Screen);
		var price = GameObject.Find("LvUpCoin_Text").GetComponent<Text>();
		// The blue channel is 1 while 900 covers the price of 100, and the red channel is 1 once
		// 50 does not.
		Assert.Equal(1f, price.color.b);
		btl.money = 50;
		btl.CoinTextRefresh();
		Assert.Equal(1f, price.color.r);
	}

	[Fact]
	public void LevelUpIsRefusedOnTheTitleAndWhenShort()
	{
		btl.money = 1000;
		Do("lvup");
		Assert.Equal(1, btl.tapLV);
		Battle();
		btl.money = 99;
		Do("lvup");
		Assert.Equal(1, btl.tapLV);
		Assert.Equal(99, btl.money);
	}

	// Cost 100m + m³ + m² - 2 with m the level below; attack ×2 at 20-80 and each later hundred, ×10 at 100.
	[Fact]
	public void LevelUpCostsAndMilestones()
	{
		Battle();
		Do("window 1");
		btl.money = 10000000000;
		// The multiplier for reaching lv is 2 at 20, 40, 60 and 80 and at 200, 300 and so on, 10
		// at 100, and 1 otherwise.
		System.Func<int, int> ratio = lv => lv == 100 ? 10 : (lv % 20 == 0 && lv < 100) || (lv > 100 && lv % 100 == 0) ? 2 : 1;
		for (int lv = 2; lv <= 201; lv++) {
			// m has a floor of 1, so reaching level 2 and reaching level 3 both cost 100.
			long m = System.Math.Max(1, lv - 2), before = btl.money, attack = btl.tapATK;
			Assert.Equal(100 * m + m * m * m + m * m - 2, btl.tapLVnext);
			btl.TapLvUp();
			Assert.Equal(before - (100 * m + m * m * m + m * m - 2), btl.money);
			Assert.Equal((long)(attack * 1.01 * ratio(lv) + lv * 10), btl.tapATK);
			// The rate badge shows one level ahead of a milestone, so at lv 19 it reads 2 and at
			// lv 99 it reads 10.
			Assert.Equal(ratio(lv + 1) > 1, btl.atkRateObj.activeSelf);
			if (lv == 19 || lv == 99) Assert.Contains("AtkRate_Text: " + ratio(lv + 1), Screen);
			var label = Regex.Match(Screen, "LvUpNavi_Text: (.*)").Groups[1].Value;
			if (lv == 35) Assert.Equal("★Lv40で魅力2倍アップ★", label);
			if (lv == 85) Assert.Equal("★Lv100で魅力10倍アップ★", label);
			if (lv == 150) Assert.Equal("★Lv200で魅力2倍アップ★", label);
		}
	}

	[Fact]
	public void OpeningAWindowBringsItsTextsUpToDate()
	{
		Battle();
		Do("window 1", "tap 3");
		Assert.Equal(1, game.manager.openWindowID);
		// CoinNavi_Text is not on screen while window 1 is open; reopening window 0 shows 360,
		// three taps at 120.
		Assert.DoesNotContain("CoinNavi_Text", Screen);
		Do("window 0");
		Assert.Contains("CoinNavi_Text: 360\n", Screen);
		Do("window 3");
		Assert.Equal(3, game.manager.openWindowID);
		Assert.Contains("TapCount_Text: 累計告白回数:3回", Screen);
		Assert.DoesNotContain("CharaName_Text", Screen);
	}

	[Fact]
	public void EachSoundPlaysItsClipAtItsVolume()
	{
		for (int i = 1; i <= 11; i++) game.manager.soundManager.SEPlay(i, 0.5f);
		for (int i = 1; i <= 11; i++) Assert.Contains("SE se_" + i + " volume 0.5\n", log.ToString());
	}
}
