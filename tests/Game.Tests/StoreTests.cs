/*
 * Covers spending: equipment upgrades and unlocks paid from saved coins, store purchases that
 * grant something only when Billing.Paid lists the product, and the rating prompt after wins.
 * WithCoins tops the fresh 50 up to the wanted amount and opens equipment. On an upgrade row, the
 * first tap previews the cost and stat change and a second tap buys it.
 */
using Xunit;

// Equipment upgrades and unlocks, store purchases, rating.
public class StoreTests
{
	static World WithCoins(int Coins)
	{
		World W = new World();
		W.Camera.AddCurrency(Coins - W.Coins);
		W.Tap("MainEquipment");
		return W;
	}
	
	[Fact]
	public void UpgradeIsShownThenBoughtAndLasts()
	{
		World W = WithCoins(100);
		// The first tap only previews: cost 27, grade D to C, +50 to the stat, and no coins spent.
		W.Tap("EquipmentUpgrades0");
		Assert.Equal("-27", W.Text("EquipmentUpgradeCosts0"));
		Assert.Equal("C", W.Text("EquipmentUpgradeValues0"));
		Assert.Equal("50", W.Text("EquipmentStatUpgradeValues0"));
		Assert.True(W.Shown("EquipmentUpgradeArrows0"));
		Assert.False(W.Shown("EquipmentUpgradeArrows1"));
		Assert.Equal(100, W.Coins);
		
		W.Tap("EquipmentUpgrades0");
		Assert.Equal("C", W.Text("EquipmentUpgradeValues0"));
		Assert.Equal("350", W.Text("EquipmentStatValues0"));
		// Buying raises the stat from 300 to 350 and leaves 100 - 27 = 73 coins.
		Assert.Equal("73", W.Text("TickerCurrency"));
		Assert.False(W.Shown("EquipmentUpgradeCosts0"));
		
		W.Restart();
		W.Tap("MainEquipment");
		Assert.Equal("C", W.Text("EquipmentUpgradeValues0"));
	}
	
	[Fact]
	public void UpgradeCostRisesWithLevelAndBallAndStopsAtA()
	{
		World W = WithCoins(1000);
		W.Tap("EquipmentUpgrades2");
		Assert.Equal("-47", W.Text("EquipmentUpgradeCosts2"));
		// Three preview-and-buy pairs take stat 0 from D to A for 27, 37 and 49.
		for(int Level = 0; Level < 3; Level++) {W.Tap("EquipmentUpgrades0"); W.Tap("EquipmentUpgrades0");}
		Assert.Equal("A", W.Text("EquipmentUpgradeValues0"));
		Assert.Equal(1000 - 27 - 37 - 49, W.Coins);
		// At A there is nothing left to buy, so no cost is shown.
		W.Tap("EquipmentUpgrades0");
		Assert.False(W.Shown("EquipmentUpgradeCosts0"));
		Assert.Equal("A", W.Text("EquipmentUpgradeValues0"));
		
		// On the unlocked second ball, the same first upgrade costs 53 instead of 27.
		Saver.Set("UnlockedEquipment0_1", true);
		W.Tap("EquipmentArrowRight");
		W.Tap("EquipmentUpgrades0");
		Assert.Equal("-53", W.Text("EquipmentUpgradeCosts0"));
	}
	
	[Fact]
	public void ShortOfCoinsOffersTheStore()
	{
		World W = WithCoins(10);
		// With 10 coins, the 27-coin upgrade cannot be paid for.
		W.Tap("EquipmentUpgrades0");
		W.Tap("EquipmentUpgrades0");
		Assert.Equal("Not Enough Coins", W.Text("PopupTitle"));
		// PopupTwo2 closes the popup and stays on equipment. PopupTwo1 opens the store without
		// spending.
		W.Tap("PopupTwo2");
		Assert.False(W.Shown("Popup"));
		Assert.True(W.Shown("Equipment"));
		
		W.Tap("EquipmentArrowRight");
		W.Tap("EquipmentUnlock");
		Assert.Equal("Not Enough Coins", W.Text("PopupTitle"));
		W.Tap("PopupTwo1");
		Assert.True(W.Shown("Store"));
		Assert.Equal(10, W.Coins);
	}
	
	[Fact]
	public void UnlockPaysThePriceAndTheBallStaysChosen()
	{
		World W = WithCoins(200);
		W.Tap("EquipmentArrowRight");
		// The 150-coin unlock leaves 50, and the new ball starts at D.
		W.Tap("EquipmentUnlock");
		Assert.Equal(50, W.Coins);
		Assert.False(W.Shown("EquipmentUnlock"));
		Assert.Equal("D", W.Text("EquipmentUpgradeValues0"));
		
		W.Restart();
		// The chosen ball is saved and is still chosen after a restart.
		Assert.Equal(1, Saver.GetInt("CurrentEquipment0"));
		W.Tap("MainEquipment");
		Assert.Equal("STREET", W.Text("EquipmentName"));
	}
	
	[Fact]
	public void UnpaidPurchasesGrantNothing()
	{
		World W = new World();
		W.Tap("TickerGetMore");
		// Nothing is in Billing.Paid, so every purchase is refused and restore finds nothing.
		foreach(string Name in new[] {"StoreOverlay0", "StoreOverlay1", "StoreOverlay2", "StoreOverlay3", "StoreDoubler", "StoreProPack", "StoreRestore"}) {W.Tap(Name);}
		Assert.Equal(50, W.Coins);
		Assert.False(Saver.GetBoolean("Doubler"));
		Assert.False(Saver.GetBoolean("ProPack"));
		Assert.Contains("Billing: coins4 not paid", W.Output.ToString());
		Assert.Contains("Billing: 0 purchases restored", W.Output.ToString());
	}
	
	[Fact]
	public void PaidPurchasesGrantCoinsDoublerAndProPack()
	{
		World W = new World();
		// Marking products as paid lets the store grant them.
		Billing.Paid.UnionWith(new[] {"coins1", "coins4", "doubler", "propack"});
		W.Tap("TickerGetMore");
		W.Tap("StoreOverlay0");
		W.Tap("StoreOverlay3");
		Assert.Equal(50 + 400 + 20000, W.Coins);
		W.Tap("StoreDoubler");
		// Once the doubler is bought, its price is hidden.
		Assert.False(W.Camera.Store4Price.enabled);
		W.Tap("StoreProPack");
		W.Tap("MainEquipment");
		Assert.Equal("A", W.Text("EquipmentUpgradeValues2"));
		
		W.Restart();
		// Restore brings back the flags that were cleared from the saved prefs.
		Saver.Set("Doubler", false);
		Saver.Set("ProPack", false);
		W.Tap("TickerGetMore");
		W.Tap("StoreRestore");
		Assert.True(Saver.GetBoolean("Doubler") && Saver.GetBoolean("ProPack"));
	}
	
	[Fact]
	public void DoublerDoublesMatchRewards()
	{
		World W = new World();
		Saver.Set("Doubler", true);
		W.WinMatch();
		// The doubler turns the 5 and 2 into 10 and 4. The total gains 10 plus those 14.
		Assert.Equal("10\n4\n0\n", W.Text("GameOverCoinValues"));
		Assert.Equal(50 + 10 + 14, W.Coins);
	}
	
	[Fact]
	public void RatingIsAskedOnceAfterEnoughWins()
	{
		World W = new World();
		W.WinMatch();
		W.Tap("GameOverQuit");
		Assert.DoesNotContain("rate", W.Output.ToString());
		W.WinMatch();
		W.Tap("GameOverQuit");
		// The rating page opens when quitting after the second win, not the first, and the third
		// quit shows an ad instead of asking again.
		Assert.Contains("OpenURL: http://studio.example/kickhoops/rate/", W.Output.ToString());
		Assert.True(W.Shown("Popup"));
		W.Tap("PopupExit");
		W.WinMatch();
		W.Tap("GameOverQuit");
		Assert.EndsWith("Ads: interstitial (MenuReturn)\n", W.Output.ToString());
	}
}
