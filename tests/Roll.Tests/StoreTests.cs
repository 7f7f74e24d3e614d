/*
 * Buys the five golden key pack from the title screen's store, where GoogleIAB.pays makes payment
 * fail or succeed, and then spends a key to unlock a locked story level.
 */
using UnityEngine;
using Xunit;

public class StoreTests {

	// The title screen's store, the five golden keys' page, buy.
	static void BuyFiveKeys() {
		Scene.Boot();
		Scene.Tap("MenuButton");
		Scene.Tap("StoreButton", 2);
		Scene.Tap("StoreItemView", 2, 2);
		Assert.Equal("Golden Key 5 Pack", GameObject.Find("StoreDetailView").transform.Find("Title").GetComponent<SpriteText>().Text);
		Scene.Tap("BuyButton");
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothingAndSaysSo() {
		BuyFiveKeys();
		Assert.Equal(Localization.GetText("purchaseError"), Scene.Message());
		// No keys were granted, and the purchase state has returned to Ready.
		Assert.Equal(0, RollData.AvailableUnlocks());
		Assert.Equal(RollEnums.PurchaseStatus.Ready, NativeBridge.purchaseStatus);
	}

	[Fact]
	public void PaidPurchaseGrantsFiveKeysAndOneUnlocksALockedLevel() {
		GoogleIAB.pays = true;
		try {
			BuyFiveKeys();
		} finally {
			GoogleIAB.pays = false;
		}
		Assert.Equal(Localization.GetText("purchaseThanks"), Scene.Message());
		Assert.Equal(5, RollData.AvailableUnlocks());
		Scene.Key(KeyCode.Escape);
		Scene.Tap("DetailCloseButton");
		Scene.Tap("StoryButton");
		Scene.Tap("LevelSelectBtn", 1, 2);
		Assert.StartsWith(LevelManager.GetStoryLockedMessage(0, 1), Scene.Message());
		// Unlocking Jungle level 2 spends one of the five keys, leaving four.
		Scene.Tap("UnlockButton", 3);
		Assert.True(RollData.CheckIfStoryUnlocked(0, 1));
		Assert.Equal(4, RollData.AvailableUnlocks());
	}
}
