// Boot (M1): splash, sign-in, hub; and save/load of the player data (M34).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MITEVIK;
using UnityEngine;
using Xunit;
using Manager = MITEVIK.MITEVIK;
using PlayerData = MITEVIK.RPlayerData;

public class BootTests : EngineTest {
    // One app start: the host registers the assets, opens the splash and runs until the hub has loaded.
    static bool Boot() {
        // Boot returns what RunUntil reports, so a hub that has not loaded within the 30f limit
        // makes the caller's Assert.True fail, with no further wait.
        GameScenes.OpenSplash();
        return Host.RunUntil(() => Host.sceneName == "RMain", 30f);
    }

    [Fact]
    public void Boot_SplashSignsInAndLoadsHub_FirstBootThenDailyEligibleOnNext() {
        Assert.True(Boot());
        Assert.Equal(new[] { "RInit", "RMain" }, Host.loadedScenes);
        Assert.Contains("WE MADE IT!", Host.log);
        var data = Manager.instance.data;
        // isSecondBoot is already true once the first boot finishes, while isDailyEligible is
        // still false; the second boot below expects both to be true.
        Assert.True(data.isSecondBoot);
        Assert.False(data.isDailyEligible);
        Assert.True(Manager.instance.isGPGSEnabled);
        Assert.True(Manager.instance.pauseButton.activeSelf);
        Assert.False(Manager.instance.loadingScreen.activeSelf);
        Assert.NotNull(GameObject.Find("RMain").GetComponent<MITEVIK.RMain>());
        Assert.Empty(Host.exceptions);
        // The save file is expected only after Host.Quit, so the quit step is what writes the data
        // that the next start reads.
        Host.Quit();
        Assert.True(File.Exists(dataPath + PlayerData.path));

        // Relaunch keeps the same dataPath, so this second start reads the file written at quit
        // instead of beginning from a new player's defaults.
        Relaunch();
        Assert.True(Boot());
        Assert.True(Manager.instance.data.isSecondBoot);
        Assert.True(Manager.instance.data.isDailyEligible);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Boot_FailedSignInStillReachesHubWithServiceOff() {
        // With sign-in made to fail, the boot must still reach RMain, and isGPGSEnabled must stay
        // off.
        Social.hostSignInSucceeds = false;
        Assert.True(Boot());
        Assert.False(Manager.instance.isGPGSEnabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void Boot_PriceAdjustorInSceneHoldsSplash() {
        GameScenes.OpenSplash();
        // A GameObject named PriceAdjustor, added after the splash opens, keeps the hub from
        // loading within 15f. The "WE MADE IT!" log line still appears, and the pause button stays
        // hidden.
        new GameObject("PriceAdjustor");
        Assert.False(Host.RunUntil(() => Host.sceneName == "RMain", 15f));
        Assert.Contains("WE MADE IT!", Host.log);
        Assert.False(Manager.instance.pauseButton.activeSelf);
    }

    [Fact]
    public void Save_PauseWritesDataThatTheNextStartLoads() {
        GameScenes.RegisterGamePrefab();
        // Each test gets a new folder from EngineTest, so no save file exists yet, and
        // createInstance must fall back to defaults.
        Assert.False(File.Exists(dataPath + PlayerData.path));
        Host.BuildScene(() => Manager.createInstance());
        var data = Manager.instance.data;
        Assert.True(data.isTutorialModeEnabled);   // no file: a new player's defaults
        data.coins = 340;
        data.gems = 12;
        data.inventory["Almond"] = 2;
        data.rotatingInventory = new Dictionary<string, DateTime> { { "Banana", new DateTime(2030, 1, 2) } };
        data.vendorPurchasedSlots = new[] { true, false };
        // The entry added here is expected back at gameshowHistory[0], and its choices list is
        // checked in order after the load.
        data.addTriviaItem(new TriviaItem { question = "Q?", answer = "A", choices = new List<string> { "A", "B" } });
        data.highScores = new List<RScoreEntry> { new RScoreEntry { name = "ME", score = 90 } };
        data.isFirstGameTutorial = false;
        // Pausing is the only save step in this test; no quit happens before the relaunch.
        Host.Pause(true);

        Relaunch();
        GameScenes.RegisterGamePrefab();
        Host.BuildScene(() => Manager.createInstance());
        var loaded = Manager.instance.data;
        // Relaunch nulls the manager's instance, so a different object proves the values below
        // came back from the file.
        Assert.NotSame(data, loaded);
        Assert.Equal(340, loaded.coins);
        // The wallet texts are read from the loaded coins and gems, so they show "340" and "12"
        // without the test touching them.
        Assert.Equal("340", Manager.instance.wallet.coinText.text);
        Assert.Equal("12", Manager.instance.wallet.gemText.text);
        Assert.Equal(2, loaded.inventory["Almond"]);
        Assert.Equal(new DateTime(2030, 1, 2), loaded.rotatingInventory["Banana"]);
        Assert.Equal(new[] { true, false }, loaded.vendorPurchasedSlots);
        Assert.Equal(new[] { "A", "B" }, loaded.gameshowHistory[0].choices);
        Assert.Equal(90, loaded.highScores[0].score);
        Assert.False(loaded.isFirstGameTutorial);
        Assert.Empty(Host.exceptions);
    }

    [Serializable]
    public class ForeignRecord {
        public string note = "x";
    }

    // The binder lets back only the game's types, plain values and generic collections of them.
    [Fact]
    public void Load_RefusesTypesOutsideTheAllowedSet() {
        var foreignGraphs = new object[] {
            new ForeignRecord(),                                 // a type from another assembly
            new List<Version> { new Version(1, 2) },             // an allowed collection of a type that is not
        };
        for (int i = 0; i < foreignGraphs.Length; i++) {
            var graph = foreignGraphs[i];
            // A refused load leaves its file open, so each case gets its own folder.
            Application.persistentDataPath = Path.Combine(dataPath, "case" + i);
            // A plain BinaryFormatter writes the foreign graph straight to the player-data path,
            // so only the loader's binder stands between it and the game.
            using (var file = File.Create(Application.persistentDataPath + PlayerData.path))
                new BinaryFormatter().Serialize(file, graph);
            // Each graph must be refused with a SerializationException and not come back as some
            // other object.
            Assert.Throws<SerializationException>(() => PlayerData.loadData());
        }
    }
}
