/*
 * Walks the gun shop, the in-app shop, the achievements wall and the stats screen from the menu.
 * At writes gold and candy once the menu is up and before the chosen screen opens, so the screen
 * shows those totals. Text, Saved and Gun read labels, saved ints and InventoryBase entries, and
 * purchases are checked both in saved currency and in the lock and equip state of the guns.
 */
using Billing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gun shop, in-app shop, achievements and character stats screens.</summary>
public class ShopTests
{
	static string Text(string name) { return Game.Find(name).GetComponent<Text>().text; }
	static int Saved(EKeys key) { return Game.Prefs.GetInt(key.ToString()); }
	static InventoryBase Gun(EGuns gun) { return GameManager.Instance.InventoryManagerRef.GetInventoryInfo((int)gun); }

	static Game At(string menuButton, int gold = 0, int candy = 0)
	{
		Game game = Game.AtMenu();
		// Writing after AtMenu replaces whatever the first start saved.
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), gold);
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_CANDY.ToString(), candy);
		return game.Do("click " + menuButton, "wait 1");
	}

	[Fact]
	public void GunShopBrowsesWithWrapAroundBuysWithEachCurrencyAndEquips()
	{
		using Game game = At("ToyBox", gold: 3000, candy: 20);
		Assert.Equal(10, game.Scene);
		Assert.Equal("Water Pistol", Text("GunName"));
		Assert.Equal("Equipped", Text("TextBuyOrEquip"));
		// Browsing wraps: left from the first gun shows Star Launcher. Two rights from there pass
		// the pistol and reach the SMG.
		game.Do("click LeftArrow");
		Assert.Equal("Star Launcher", Text("GunName"));
		game.Do("click RightArrow", "click RightArrow", "click BuyOrEquip");
		// Buying the SMG takes gold from 3000 down to 500, so it costs 2500.
		Assert.Equal(500, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		Assert.False(Gun(EGuns.GUN_SMG).Locked);
		Assert.Equal("Equip", Text("TextBuyOrEquip"));
		// A second click equips the SMG, after which the button is no longer interactable.
		game.Do("click BuyOrEquip");
		Assert.Equal(EGuns.GUN_SMG, GameManager.Instance.PrimaryGunId);
		Assert.False(Game.Find("BuyOrEquip").GetComponent<Button>().interactable);
		// Two more rights reach the shotgun, which is paid in candy: 20 down to 5, a price of 15.
		game.Do("click RightArrow", "click RightArrow", "click BuyOrEquip");
		Assert.Equal(5, Saved(EKeys.KEY_TOTAL_CANDY));
		Assert.False(Gun(EGuns.GUN_SHOTGUN).Locked);
		// One left is the rifle. With 500 gold it stays locked and the no-funds dialog opens; No
		// closes it, and Yes leads to scene 11.
		game.Do("click LeftArrow", "click BuyOrEquip");
		Assert.True(Gun(EGuns.GUN_RIFLE).Locked);
		Assert.NotNull(Game.Find("CanvasNoFunds"));
		game.Do("click NoFundsNo");
		Assert.Null(Game.Find("CanvasNoFunds"));
		game.Do("click BuyOrEquip", "click NoFundsYes", "wait 1");
		Assert.Equal(11, game.Scene);
	}

	[Fact]
	public void EachUpgradeChargesItsCostRaisesItsStatAndSetsTheNextCost()
	{
		using Game game = At("ToyBox", gold: 1200);
		InventoryBase pistol = Gun(EGuns.GUN_PISTOL);
		// Damage costs 850 and becomes 6; the next cost is (int)(√10·5 + 850) = (int)(15.81 + 850)
		// = 865.
		game.Do("click DamageUpgrade");
		Assert.Equal(6f, pistol.GunDamageCurrent);
		Assert.Equal((int)(Mathf.Sqrt(2 * 5) * 5 + 850), pistol.GoldCoinsGunDamageToUpgrade);
		// Accuracy 45 rises by 0.18% of itself, to about 45.081, for 80 gold; the next cost is 84.
		game.Do("click AccuracyUpgrade");
		Assert.Equal(45f + 0.18f / 100f * 45f, pistol.GunAccuracyCurrent, 3);
		Assert.Equal(84, pistol.GoldCoinsAccuracyToUpgrade);
		// Clip capacity becomes 75 for 250 gold; the next cost is 254.
		game.Do("click ClipSizeUpgrade");
		Assert.Equal(75, pistol.GunClipSizeCapacityMax);
		Assert.Equal(254, pistol.GoldCoinsGunClipSizeCapacityToUpgrade);
		// 1200 − 850 − 80 − 250 = 20 gold left, and the label shows the same.
		Assert.Equal(1200 - 850 - 80 - 250, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		Assert.Equal("20", Text("TotalGoldCoins"));
		// Twenty gold is not enough for ammo, which stays at 750 while no-funds opens. With 150
		// gold the retry raises ammo and its maximum to 800, and the next cost reads 150.
		game.Do("click AmmoUpgrade");
		Assert.Equal(750, pistol.GunAmmoCurrent);
		Assert.NotNull(Game.Find("CanvasNoFunds"));
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_GOLDCOIN.ToString(), 150);
		game.Do("click NoFundsNo", "click AmmoUpgrade");
		Assert.Equal(800, pistol.GunAmmoCurrent);
		Assert.Equal(800, pistol.GunAmmoMax);
		Assert.Equal(150, pistol.GoldCoinsGunAmmoToUpgrade);
	}

	[Fact]
	public void InAppShopShowsPricesRefusesPurchasesAndRewardsVideosWithGoldAndCandy()
	{
		using Game game = At("PiggyBank", gold: 10);
		Assert.Equal("0.99 USD", Text("Price1"));
		Assert.Null(Game.Find("CanvasMessage"));
		// A purchase result that arrives before any product was clicked adds no gold and shows no
		// message.
		game.Do("call InAppManager.OnPurchaseResult gold_small Approved x");
		Assert.Equal(10, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		Assert.Null(Game.Find("CanvasMessage"));
		// A product click shows a spinner until the store answers 0.1 seconds later; without test
		// approval the purchase is refused and the gold is unchanged.
		game.Do("click Product1");
		Assert.NotNull(Game.Find("Spinner"));
		game.Do("wait 0.1");
		Assert.Null(Game.Find("Spinner"));
		Assert.Equal("The purchase did not go through.", Text("TextMessage"));
		Assert.Equal(10, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		game.Do("click OK", "click Restore", "wait 0.1");
		Assert.Equal("Your purchases are restored.", Text("TextMessage"));
		// FreeGold adds 150 gold (10 → 160) and FreeCandies adds 150 candy, leaving gold alone.
		game.Do("click OK", "click FreeGold");
		Assert.Equal(160, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		Assert.Equal("You got 150 gold coins!", Text("TextMessage"));
		game.Do("click OK", "click FreeCandies");
		Assert.Equal(150, Saved(EKeys.KEY_TOTAL_CANDY));
		Assert.Equal(160, Saved(EKeys.KEY_TOTAL_GOLDCOIN));
		Assert.Equal("150", Text("TotalCandy"));
		// Back returns to scene 8, and across the whole log the menu music is asked to play only
		// once.
		game.Do("click Back", "wait 1");
		Assert.Equal(8, game.Scene);
		Assert.Single(game.Log.Split('\n'), line => line.Contains("Play sound_music_menu"));
	}

	[Fact]
	public void AnApprovedPurchaseAddsItsGoodsAndReportsTheTransaction()
	{
		using Game game = At("PiggyBank", candy: 1);
		// The approval switch is static store state, so it is turned off again in finally for
		// later tests.
		Store.ApprovePurchasesForTest(true);
		try { game.Do("click Product3", "wait 0.1"); }
		finally { Store.ApprovePurchasesForTest(false); }
		// Product3 is candy_small and adds 10 candy (1 → 11), which the total label and the
		// analytics transaction both show.
		Assert.Equal(11, Saved(EKeys.KEY_TOTAL_CANDY));
		Assert.Equal("11", Text("TotalCandy"));
		Assert.Contains("[UnityAnalytics] Transaction candy_small 0.99 USD", game.Log);
		Assert.Equal("Thank you! Your purchase is added.", Text("TextMessage"));
	}

	[Fact]
	public void AchievementsScreenShowsEachAchievementAsCompleteOrNot()
	{
		using Game game = Game.AtMenu();
		// Completing FIRSTKILL pays 100 gold, which shows on the wall. The first background turns
		// complete while the second stays incomplete.
		GameManager.Instance.AchievementsManagerRef.AddProgressToAchievement(EAchievementId.ACHIEVEMENT_FIRSTKILL, 1);
		game.Do("click RibbonWall", "wait 1");
		Assert.Equal("100", Text("TotalGoldCoins"));
		Assert.Equal("sprite_achievement_complete", Game.Find("Background1").GetComponent<Image>().sprite.name);
		Assert.Equal("sprite_achievement_incomplete", Game.Find("Background2").GetComponent<Image>().sprite.name);
		Assert.Equal("Defeat 25 monsters", Text("Description2"));
		// Entry 30's bonus is 50 candy.
		Assert.Equal("sprite_candy", Game.Find("BonusImage30").GetComponent<Image>().sprite.name);
		Assert.Equal("50", Text("BonusAmount30"));
		game.Do("click Back", "wait 1");
		Assert.Equal(8, game.Scene);
	}

	[Fact]
	public void CharacterStatsShowTotalsAndCounters()
	{
		using Game game = At("Computer", gold: 70, candy: 3);
		Assert.Equal(13, game.Scene);
		Assert.Equal("70", Text("TotalGoldCoins"));
		Assert.Equal("0", Text("DreamsFailed"));
		// The stats are read when the screen opens, so a kill count written while it is open shows
		// only after leaving and coming back.
		Game.Prefs.SetInt(EKeys.KEY_TOTAL_KILLS.ToString(), 42);
		game.Do("click Back", "wait 1", "click Computer", "wait 1");
		Assert.Equal("42", Text("TotalKills"));
	}
}
