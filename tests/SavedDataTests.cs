/*
 * Checks the save layer. PlayerProfile slots, PlayerAttributes, Inventory and the PlayerPrefsX
 * helpers all keep their values in PlayerPrefs under keys that begin with a slot prefix such as
 * DP_2_, and a fresh object built with the same prefix reads them back. One test plays a level to
 * see saved coins reach the level select. Another uses a loaded level to check the SearchUtils
 * lookups and the GUIUtils panel moves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedDataTests : LevelTest
{
    [Fact]
    public void A_profile_saved_by_one_object_loads_in_a_new_one_per_slot()
    {
        PlayerProfile saved = new PlayerProfile(2);
        saved.Load();
        saved.GameplayType = GameplayType.Tutorial;
        saved.SetLevelCoins(3, 2);
        saved.SetLevelCompleted(3);
        saved.MusicVolume = 0.2f;
        saved.LevelAchievedMasterMode = 5;
        saved.LevelName = "Level 04";
        saved.LevelEntry = "Start";
        saved.UnlockAchievement(AchievementID.None, true);
        saved.SetHintShown("jump", true);
        saved.SetPlayerXP(40, 2);
        saved.UpdateGameProgress(9);
        // Save writes the profile's keys, and PlayerPrefs.Save flushes them before Host.Reset, so
        // the fresh object below can only get its values from PlayerPrefs.
        saved.Save();
        PlayerPrefs.Save();
        Host.Reset();

        PlayerProfile loaded = new PlayerProfile(2);
        loaded.Load();
        Assert.Equal(GameplayType.Tutorial, loaded.GameplayType);
        Assert.Equal(2, loaded.GetLevelCoins(3));
        // The coin total comes back as 2, matching the only level coins that were set.
        Assert.Equal(2, loaded.TotalCoins);
        Assert.True(loaded.IsLevelCompleted(3));
        Assert.Equal(1, loaded.NumberLevelsCompleted());
        Assert.Equal(0.2f, loaded.MusicVolume);
        Assert.Equal(5, loaded.LevelAchievedMasterMode);
        Assert.Equal("Level 04", loaded.LevelName);
        Assert.Equal("Start", loaded.LevelEntry);
        Assert.True(loaded.IsAchievementUnlocked(AchievementID.None));
        Assert.True(loaded.WasHintShown("jump"));
        Assert.Equal(40, loaded.PlayerXP.XP);
        // A stored progress of 9 reads back as 20 percent.
        Assert.Equal(20, loaded.GameProgressPercent);
        // Total points live under a key that holds the gameplay type, Tutorial here, after the
        // slot prefix.
        Assert.Equal(2, PlayerPrefs.GetInt("DP_2_Tutorial_TotalPoints"));

        // Slot 1 shares nothing with slot 2, so its coin total stays 0.
        PlayerProfile other = new PlayerProfile(1);
        other.Load();
        Assert.Equal(0, other.TotalCoins);
        // GameController.Profile follows the ActiveProfile key at the time it is read.
        PlayerPrefs.SetInt("ActiveProfile", 2);
        Assert.Equal(2, GameController.Profile.Index);
    }

    [Fact]
    public void Profile_rules_for_coins_progress_achievements_reset_and_arcade_keys()
    {
        PlayerProfile profile = new PlayerProfile(3);
        profile.Load();
        // A second SetLevelCoins call for the same level replaces the first. Keeping the 2 would
        // give 3 + 2 = 5, but level 1 ends at 1, so the total is 3 + 1 = 4.
        profile.SetLevelCoins(0, 3);
        profile.SetLevelCoins(1, 2);
        profile.SetLevelCoins(1, 1);
        Assert.Equal(4, profile.TotalCoins);
        // Progress only rises: 10 after 30 keeps 30, and 60 is shown as 100 percent.
        profile.UpdateGameProgress(30);
        profile.UpdateGameProgress(10);
        Assert.Equal(30, profile.GameProgress);
        profile.UpdateGameProgress(60);
        Assert.Equal(100, profile.GameProgressPercent);
        // A stored 2 under the achievement key is not read as unlocked.
        PlayerPrefs.SetInt("DP_3_A_None", 2);
        Assert.False(profile.IsAchievementUnlocked(AchievementID.None));
        profile.LevelName = "Level 09";
        profile.Save();
        // The Arcade_ key is not written for this profile's gameplay type.
        Assert.False(PlayerPrefs.HasKey("DP_3_Arcade_LevelName"));
        // The leaderboard update clears the coin total but keeps each level's coins.
        profile.UpdateLeaderboardsAndResetPoints();
        Assert.Equal(0, profile.TotalCoins);
        Assert.Equal(3, profile.GetLevelCoins(0));
        profile.SetLevelCompleted(0);
        // Reset clears level coins and progress but keeps completed levels, and it restocks the
        // inventory with one InventoryObject3.
        profile.Reset();
        Assert.Equal(0, profile.GetLevelCoins(0));
        Assert.Equal(0, profile.GameProgress);
        Assert.True(profile.IsLevelCompleted(0));
        Assert.Equal(1, profile.Inventory.GetItemCount(ItemID.InventoryObject3));
    }

    [Fact]
    public void A_training_victory_shows_in_the_level_select()
    {
        Play("Level 03");
        Place(10, 9);
        Place(16, 9);
        Place(45, 7);
        RunUntil(() => Shown("VictoryMenu"), 120);
        Run("click VictoryMenu/QuitToLevelSelectionButton");
        RunUntilScene("StartGameMenu");
        Run("frames 1");
        // The run earns 2 coins on Level 03, which is index 2. They show as two stars, an open
        // button and a total of 002.
        Assert.True(Find<UISlicedSprite>("LevelInfo03/Star2").enabled && !Find<UISlicedSprite>("LevelInfo03/Star3").enabled);
        Assert.True(Active("LevelInfo03/LevelSelectButton"));
        Assert.Equal("002", Text("TotalCoins"));
    }

    [Fact]
    public void Attributes_save_load_reset_and_reach_the_player()
    {
        // Attributes use the same prefix scheme: a new object with the prefix reads saved values,
        // and Reset also clears what is stored.
        PlayerAttributes attributes = new PlayerAttributes("DP_2_");
        attributes.SetAttribute(PlayerAttributeID.Speed, 3);
        attributes.Save();
        Assert.Equal(3, new PlayerAttributes("DP_2_").Speed);
        attributes.Reset();
        Assert.Equal(0, new PlayerAttributes("DP_2_").Speed);
        // Setting LastElement leaves nothing to read back, so GetAttribute returns the given
        // fallback of 7.
        attributes.SetAttribute(PlayerAttributeID.LastElement, 9);
        Assert.Equal(7, attributes.GetAttribute(PlayerAttributeID.LastElement, 7));
        // The constructor without a prefix sees none of the DP_2_ values.
        Assert.Equal(0, new PlayerAttributes().Speed);

        Host.Start("Level 03");
        Run("frames 1");
        // Init applies the attribute to the player. Speed picks an entry of
        // HorizontalSpeedPerLevel by zero-based index, and past the end it takes the last entry.
        // With the three-entry table, 4 gives 1300 and 1 gives 1100.
        GameController.Profile.PlayerAttributes.SetAttribute(PlayerAttributeID.Speed, 4);
        GameController.Profile.Init();
        Assert.Equal(1200f, Player.HorizontalSpeed);
        Player.HorizontalSpeedPerLevel = new[] { 1000f, 1100f, 1300f };
        GameController.Profile.Init();
        Assert.Equal(1300f, Player.HorizontalSpeed);
        GameController.Profile.PlayerAttributes.SetAttribute(PlayerAttributeID.Speed, 1);
        GameController.Profile.Init();
        Assert.Equal(1100f, Player.HorizontalSpeed);
    }

    [Fact]
    public void Inventory_parses_saves_adds_removes_and_resets()
    {
        // The stored form is name=count pairs joined by a pipe. A part without an equals sign is
        // dropped, and a non-numeric count reads as 0, as the asserts trace.
        PlayerPrefs.SetString("DP_3_Inventory", "InventoryObject2=4|bad|InventoryObject3=x|Lost=5|Unknown=2");
        Inventory inventory = new Inventory("DP_3_");
        Assert.Equal(4, inventory.GetItemCount(ItemID.InventoryObject2));
        Assert.Equal(0, inventory.GetItemCount(ItemID.InventoryObject3));
        Assert.Equal(2, inventory.GetItemCount(ItemID.None));
        Assert.Equal(1, inventory.GetItemCount(ItemID.InventoryObject1));
        Assert.Equal(new[] { ItemID.None, ItemID.InventoryObject1, ItemID.InventoryObject2 }, inventory.ItemsIDs);
        int added = 0, removed = 0;
        inventory.ItemAdded = () => added++;
        inventory.ItemRemoved = () => removed++;
        // Each successful Add and Remove calls its callback. The second Remove finds no
        // InventoryObject1 left, so it returns false and calls nothing.
        inventory.Add(ItemID.InventoryObject3);
        inventory.Add(ItemID.InventoryObject3);
        Assert.Equal(2, inventory.GetItemCount(ItemID.InventoryObject3));
        Assert.True(inventory.Remove(ItemID.InventoryObject1));
        Assert.False(inventory.Remove(ItemID.InventoryObject1));
        Assert.Equal((2, 1), (added, removed));
        // A count of 0 takes the ID out of ItemsIDs, yet Save still writes it as =0. The removed
        // InventoryObject1 is not written.
        inventory.SetItemCount(ItemID.InventoryObject2, 0);
        Assert.DoesNotContain(ItemID.InventoryObject2, inventory.ItemsIDs);
        inventory.Save();
        Assert.Equal("InventoryObject2=0|None=2|InventoryObject3=2", PlayerPrefs.GetString("DP_3_Inventory"));
        // Reset stores the starting items, which a new Inventory on DP_3_ reads back, while
        // another prefix starts empty.
        inventory.Reset();
        Assert.Equal(new[] { ItemID.InventoryObject1, ItemID.InventoryObject2, ItemID.InventoryObject3 }, new Inventory("DP_3_").ItemsIDs);
        Assert.Empty(new Inventory("DP_4_").ItemsIDs);
    }

    [Fact]
    public void PlayerPrefsX_arrays_and_vectors_read_back_with_defaults()
    {
        // Each setter stores an array under one key, and the getter with no defaults reads it
        // back. The c pair uses a comma as its separator on both sides.
        PlayerPrefsX.SetBoolArray("b", true, false);
        PlayerPrefsX.SetIntArray("i", 1, 2, 3);
        PlayerPrefsX.SetFloatArray("f", 0.5f, 2f);
        PlayerPrefsX.SetStringArray("s", "a", "b");
        PlayerPrefsX.SetStringArray("c", ',', "x", "y");
        PlayerPrefsX.SetVector3("v", new Vector3(1, 2, 3));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b"));
        // Stored values win over the default value 9 and the count 1.
        Assert.Equal(new[] { 1, 2, 3 }, PlayerPrefsX.GetIntArray("i", 9, 1));
        Assert.Equal(new[] { 0.5f, 2f }, PlayerPrefsX.GetFloatArray("f"));
        Assert.Equal(new[] { "a", "b" }, PlayerPrefsX.GetStringArray("s"));
        Assert.Equal(new[] { "x", "y" }, PlayerPrefsX.GetStringArray("c", ','));
        Assert.Equal(2f, PlayerPrefsX.GetVector3("v").y);

        // For a missing key, the default and count build the result, such as 7 twice. Without them
        // the result is empty.
        Assert.Equal(new[] { 7, 7 }, PlayerPrefsX.GetIntArray("none", 7, 2));
        Assert.Equal(new[] { true }, PlayerPrefsX.GetBoolArray("none", true, 1));
        Assert.Equal(new[] { 0.5f }, PlayerPrefsX.GetFloatArray("none", 0.5f, 1));
        Assert.Equal(new[] { "d", "d" }, PlayerPrefsX.GetStringArray("none", "d", 2));
        Assert.Empty(PlayerPrefsX.GetBoolArray("none"));
        // Setting an empty array fails and writes no key.
        Assert.False(PlayerPrefsX.SetIntArray("empty"));
        Assert.False(PlayerPrefs.HasKey("empty"));
        // Reading a Vector3 from a key that holds a float array gives the zero vector.
        Assert.Equal(Vector3.zero.x, PlayerPrefsX.GetVector3("f").x);
    }

    [Fact]
    public void SearchUtils_finds_scripts_and_objects_and_GUIUtils_shows_and_hides_panels()
    {
        Host.Start("Level 03");
        Run("frames 1");
        // The find methods search the loaded level: one script or all scripts of a type, null when
        // none exists, and objects by name or by tag.
        Assert.Same(Game, SearchUtils.FindScriptOfType(typeof(GameController)));
        Assert.Equal(4, SearchUtils.FindScriptsOfType(typeof(PickupBase)).Length);
        Assert.Null(SearchUtils.FindScriptOfType(typeof(WallpaperController)));
        Assert.Same(Player.gameObject, SearchUtils.FindObjectWithName("Player"));
        Assert.Equal(3, SearchUtils.FindObjectsWithName("Coin").Length);
        Find("Halo").tag = "Target";
        Assert.Same(Find("Halo"), SearchUtils.FindObjectWithTag("Target"));
        Assert.Single(SearchUtils.FindObjectsWithTag("Target"));

        Transform root = Find("GameRoot").transform;
        Assert.Same(Find<EnemyBase>("SideEnemy/Enemy"), SearchUtils.FindChildScriptOfType(root, typeof(EnemyBase)));
        Assert.Null(SearchUtils.FindChildScriptOfType(Find("Coin").transform, typeof(CoinPickup)));
        Assert.Equal(new MonoBehaviour[] { Find<EnemySensor>("MainObjective/Sensor") }, SearchUtils.FindChildrenScriptsOfType(Find("MainObjective").transform, typeof(EnemySensor)));
        Assert.Single(SearchUtils.FindChildrenScriptsOfType(Find("Coin").transform, typeof(PickupBase)));
        Find("Enemy").tag = "Target";
        Assert.Same(Find("Enemy"), SearchUtils.FindChildWithTag(root, "Target"));
        // Once the root carries the tag, FindChildWithTag returns it instead of Enemy, so the root
        // is checked before its children.
        root.gameObject.tag = "Target";
        Assert.Same(root.gameObject, SearchUtils.FindChildWithTag(root, "Target"));

        UIPanel pause = Find<UIPanel>("PauseMenu");
        // ShowPanel enables the UIPanel and puts it at y 0, and HidePanel disables it and moves it
        // to y -2000. ActivatePanel and DeactivatePanel act on the GameObject, which turns
        // ResumeButton on and off with it.
        GUIUtils.ShowPanel(pause);
        Assert.True(pause.enabled && pause.transform.position.y == 0);
        GUIUtils.HidePanel(pause);
        Assert.True(!pause.enabled && pause.transform.position.y == -2000);
        GUIUtils.DeactivatePanel(pause.gameObject);
        Assert.False(Active("ResumeButton"));
        GUIUtils.ActivatePanel(pause.gameObject);
        Assert.True(Active("ResumeButton"));
    }
}
