/*
 * Covers the save file and the number encoding behind it: values written on focus loss must read
 * back unchanged, a stored purchase string must load until it is deleted, and DataManager's save
 * and load pairs must round-trip.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	// Losing focus in the menu writes the save encoded; it reads back equal.
	[Fact]
	public void FocusLostSavesAndTheSaveReadsBackEqual()
	{
		Game.Fresh();
		Game.Load("MainMenu");
		GameDataManager.Level = 12;
		GameDataManager.CoinCount = 4321;
		GameDataManager.Characters[5] = true;
		GameDataManager.Powers[3] = 7;
		GameDataManager.Times[10] = 12;
		GameDataManager.Sound = false;
		GameDataManager.Notify = false;
		Engine.Broadcast("OnApplicationFocus", false);

		string file = Application.persistentDataPath + "/PlayerData.dat";
		// The coin count must not appear as plain text in the file.
		Assert.DoesNotContain("4321", File.ReadAllText(file));
		// Resetting the static fields first means every value checked below comes from the file.
		Game.Restore(typeof(GameDataManager));
		GameDataManager.ReadData();
		Assert.Equal(12, GameDataManager.Level);
		Assert.Equal(4321, GameDataManager.CoinCount);
		Assert.True(GameDataManager.Characters[5]);
		// Only the character that was set comes back as owned.
		Assert.False(GameDataManager.Characters[6]);
		Assert.Equal(7, GameDataManager.Powers[3]);
		Assert.Equal(12, GameDataManager.Times[10]);
		Assert.False(GameDataManager.Sound);
		Assert.False(GameDataManager.Notify);

		GameDataManager.SavePurchase("{\"OrderId\":\"1\"}");
		Assert.Equal("{\"OrderId\":\"1\"}", GameDataManager.LoadPurchase());
		GameDataManager.DeletePurchase();
		Assert.Equal(string.Empty, GameDataManager.LoadPurchase());
		Game.NoErrors();
	}

	// The encoding's rules: one to several digits, the four-wide padding, and level 0 read as 1.
	[Fact]
	public void NumbersRoundTripAndLevelZeroReadsAsOne()
	{
		Game.Fresh();
		DataManager dm = new DataManager();
		// The values run from zero up to six digits.
		foreach (int n in new[] { 0, 7, 70, 71, 5000, 123456 })
			Assert.Equal(n, dm.LoadCoin(dm.SaveCoin(n)));
		Assert.Equal(4, dm.DataSaveInt(3, 4).Length);
		int[] powers = { 100, 1, 0, 9, 70, 71, 500, 2, 3, 4 };
		Assert.Equal(powers, dm.LoadPowers(dm.SavePowers(powers)));
		// A saved level of 0 loads as 1.
		Assert.Equal(1, dm.LoadLevel(dm.SaveLevel(0)));
	}
}
