using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's four screens: gun shop, in-app shop, achievements and character stats.
/// </summary>
public static partial class Scenes
{
	static void GunShop()
	{
		GameObject canvas = Make.Ui("Canvas");
		// The lambdas read shop at click time; it is assigned once the InventoryController exists.
		InventoryController shop = null;
		Make.Button("LeftArrow", canvas, () => shop.LeftArrowPressed());
		Make.Button("RightArrow", canvas, () => shop.RightArrowPressed());
		Make.Button("Back", canvas, () => shop.BackClicked());
		Button buy = Make.Button("BuyOrEquip", canvas, () => shop.BuyOrEquipClicked());
		// The label is a child of the buy button.
		Make.Text("TextBuyOrEquip", buy.gameObject);
		GameObject noFunds = Make.Ui("CanvasNoFunds", canvas, false);
		Make.Button("NoFundsYes", noFunds, () => shop.NoFundsYesClicked());
		Make.Button("NoFundsNo", noFunds, () => shop.NoFundsNoClicked());
		shop = Make.Add<InventoryController>(Make.Obj("InventoryController"), new
		{
			gunName = Make.Text("GunName", canvas),
			gunPrice = Make.Text("GunPrice", canvas),
			gunSprite = Make.Image("GunImage", canvas),
			gunLockSprite = Make.Image("GunLock", canvas, "lock"),
			currencySprite = Make.Image("Currency", canvas),
			gunDamageCurrent = Make.Text("DamageCurrent", canvas),
			gunDamageUpgrade = Make.Text("DamageUpgradeValue", canvas),
			gunDamageCoins = Make.Text("DamageCoins", canvas),
			gunAccuracyCurrent = Make.Text("AccuracyCurrent", canvas),
			gunAccuracyUpgrade = Make.Text("AccuracyUpgradeValue", canvas),
			gunAccuracyCoins = Make.Text("AccuracyCoins", canvas),
			gunClipSizeCapacityMax = Make.Text("ClipSizeMax", canvas),
			gunClipSizeCapacityUpgrade = Make.Text("ClipSizeUpgradeValue", canvas),
			gunClipSizeCoins = Make.Text("ClipSizeCoins", canvas),
			gunAmmoCurrent = Make.Text("AmmoCurrent", canvas),
			gunAmmoUpgrade = Make.Text("AmmoUpgradeValue", canvas),
			gunAmmoCoins = Make.Text("AmmoCoins", canvas),
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas),
			BuyOrEquipRef = buy,
			canvasMessage = noFunds,
			Buttons = new[]
			{
				Make.Button("DamageUpgrade", canvas, () => shop.DamageUpgradeClicked()),
				Make.Button("AccuracyUpgrade", canvas, () => shop.AccuracyUpgradeClicked()),
				Make.Button("ClipSizeUpgrade", canvas, () => shop.ClipSizeUpgradeClicked()),
				Make.Button("AmmoUpgrade", canvas, () => shop.AmmoUpgradeClicked())
			}
		});
	}

	static void InAppShop()
	{
		GameObject canvas = Make.Ui("Canvas");
		InAppController shop = null;
		for (int i = 0; i < 4; i++)
		{
			// The for variable is shared across iterations, so without this copy every button
			// would pass 4.
			int product = i;
			Make.Button("Product" + (i + 1), canvas, () => shop.ProductClicked(product));
		}
		Make.Button("Restore", canvas, () => shop.RestorePurchaseClicked());
		Make.Button("FreeGold", canvas, () => shop.onFreeGoldsClicked());
		Make.Button("FreeCandies", canvas, () => shop.onFreeCandiesClicked());
		Make.Button("Back", canvas, () => shop.BackClicked());
		GameObject message = Make.Ui("CanvasMessage", canvas);
		Make.Button("OK", message, () => shop.OkClicked());
		shop = Make.Add<InAppController>(Make.Obj("InAppController"), new
		{
			totalCostInfo = Enumerable.Range(1, 4).Select(i => Make.Text("Price" + i, canvas)).ToArray(),
			spinnerObj = Make.Image("Spinner", canvas, "spinner").gameObject,
			messageObj = message,
			textMessage = Make.Text("TextMessage", message),
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas)
		});
	}

	static void AchievementsScreen()
	{
		GameObject canvas = Make.Ui("Canvas");
		AchievementController screen = null;
		Make.Button("Back", canvas, () => screen.BackClicked());
		screen = Make.Add<AchievementController>(Make.Obj("AchievementController"), new
		{
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas),
			achievementData = Enumerable.Range(1, System.Enum.GetValues<EAchievementId>().Length).Select(i =>
			{
				GameObject slot = Make.Ui("Achievement" + i, canvas);
				return new AchievementStruct
				{
					imageBg = Make.Image("Background" + i, slot),
					achievementDescription = Make.Text("Description" + i, slot),
					bonusImage = Make.Image("BonusImage" + i, slot),
					bonusAmount = Make.Text("BonusAmount" + i, slot)
				};
			}).ToArray()
		});
	}

	static void CharacterStats()
	{
		GameObject canvas = Make.Ui("Canvas");
		CharacterStatsController screen = null;
		Make.Button("Back", canvas, () => screen.BackClicked());
		screen = Make.Add<CharacterStatsController>(Make.Obj("CharacterStatsController"), new
		{
			totalGoldCoins = Make.Text("TotalGoldCoins", canvas),
			totalCandy = Make.Text("TotalCandy", canvas),
			gamesPlayed = Make.Text("GamesPlayed", canvas),
			totalKills = Make.Text("TotalKills", canvas),
			totalBarnPlayed = Make.Text("BarnyardPlayed", canvas),
			totalCrystalMinePlayed = Make.Text("CrystalMinePlayed", canvas),
			totalSwampPlayed = Make.Text("SwampPlayed", canvas),
			dreamsCompleted = Make.Text("DreamsCompleted", canvas),
			dreamsFailed = Make.Text("DreamsFailed", canvas)
		});
	}
}
