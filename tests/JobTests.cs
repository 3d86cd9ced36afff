/*
 * Plays each job by feeding text commands to Commands.Run, then asserting on what they print to
 * the console, on what GameObject.Find sees afterwards, and on PlayerPrefs. xUnit builds a new
 * instance for every test, so the constructor redirects the console into this instance's writer
 * and resets prefs, the quit flag and the time scale before each one. Every test then loads its
 * own scene with Engine.Load. Run clears the captured text first, so each returned string holds
 * only what that call's commands printed. The shared sequences GetIn and Attach put the farmer in
 * the tractor and hitch an implement, and many tests start from them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of JOBS.md played through the host's scenes and commands, from cleared PlayerPrefs.</summary>
public class JobTests
{
    /// <summary>
    /// Collects everything written to Console once the constructor has redirected it; Run reads it
    /// and clears it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Walks the farmer to the spot beside the tractor where the door button appears, then gets in;
    /// FarmerGetsIntoAndOutOfTheTractor checks both steps.
    /// </summary>
    static readonly string[] GetIn = { "move Farmer 8 0 0 1", "click Canvas EnterInCar" };
    /// <summary>
    /// Drives from GetIn to the implement in front of z -5.5, picks it up and waits one second
    /// before the next command; in scene 3 the sprayer then hangs from MachineRoot.
    /// </summary>
    static readonly string[] Attach = GetIn.Concat(new[] { "move Tractor 10 0 -5.5 1", "click Canvas PickObject", "wait 1" }).ToArray();

    public JobTests()
    {
        // The redirect must come before any scene is loaded, or the first lines printed would go
        // to the real console and not be captured.
        Console.SetOut(output);
        // Later assertions such as opl reading 0 and only Level1 being open depend on starting
        // from empty prefs.
        PlayerPrefs.DeleteAll();
        Engine.Quitting = false;
        Time.timeScale = 1;
        Scenes.Register();
    }

    string Run(params string[] commands)
    {
        // Clearing first keeps output printed by an earlier Run or during scene load out of the
        // returned string.
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
            Commands.Run(command);
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Unlike Find, this expects the object to exist; tests check for absence with Find and
    /// Assert.Null.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void SplashLoadsTheMainMenuAfterFiveSeconds()
    {
        Engine.Load(0);
        // The waits straddle the five-second mark: 4.9 s prints no menu, and 0.2 s more brings the
        // total to 5.1 s, which prints the scene change.
        Assert.DoesNotContain("Main Menu", Run("wait 4.9"));
        Assert.Contains("scene 13 Main Menu", Run("wait 0.2"));
    }

    [Fact]
    public void MainMenuPlaysOpensTheStoreAndQuits()
    {
        Engine.Load(13);
        // More and RateUs each print an open line with their store address; Play prints the switch
        // to scene 14.
        Assert.Contains("open https://play.google.com/store/apps/developer?id=Example+Studio", Run("click MainMenu More"));
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.farmgame", Run("click MainMenu RateUs"));
        Assert.Contains("scene 14 LevelSelection", Run("click MainMenu Play"));
        // Reloaded because the Play click has already left the menu.
        Engine.Load(13);
        Run("click MainMenu Exit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void RemoveAdsButtonHidesOnceAdsAreBought()
    {
        Engine.Load(13);
        Assert.NotNull(Find("RemoveAds"));
        // A value of 1 under ShowAds is what the menu reads as ads bought; the button is absent
        // after the reload.
        PlayerPrefs.SetInt("ShowAds", 1);
        Engine.Load(13);
        Assert.Null(Find("RemoveAds"));
    }

    [Fact]
    public void LevelButtonsOpenUpToTheSavedLevelAndLoadIt()
    {
        Engine.Load(14);
        Assert.True(Get<Button>("Level1").interactable);
        Assert.False(Get<Button>("Level2").interactable);
        // Unlocked buttons run one past the saved value: opl 0 opens only Level1, and opl 3 opens
        // Level1 to Level4.
        PlayerPrefs.SetInt("opl", 3);
        Engine.Load(14);
        Assert.True(Get<Button>("Level4").interactable);
        Assert.False(Get<Button>("Level5").interactable);
        // Loading waits five seconds, as on the splash: nothing is loaded at 4.9 s, while the
        // click sound plays and the Loading object is shown.
        Assert.DoesNotContain("scene", Run("click LevelSelection Level4", "wait 4.9"));
        Assert.True(Get<AudioSource>("ButtonSound").isPlaying);
        Assert.NotNull(Find("Loading"));
        Assert.Contains("scene 4 Level4", Run("wait 0.2"));
    }

    [Fact]
    public void LeavingLevelSelectionShowsAnAdAndOpensTheMenuOrDeletesSaves()
    {
        Engine.Load(14);
        var shown = Run("click LevelSelection Back", "wait 5");
        // Carriage returns are stripped so the check holds whatever line ending the console
        // writes; the ad line must come directly before the scene line.
        Assert.Contains("ad: Chartboost\nscene 13 Main Menu", shown.Replace("\r", ""));
        Engine.Load(14);
        Assert.Contains("scene 13 Main Menu", Run("key Escape"));
        // Saving some cash makes sure the prefs file exists, so the check after R shows that R
        // deletes it.
        PlayerPrefs.SetInt("Cash", 5);
        Engine.Load(14);
        Run("key R");
        Assert.False(File.Exists(PlayerPrefs.path));
    }

    [Fact]
    public void LevelStartSetsTheClockTextsAndTypesTheObjective()
    {
        Engine.Load(7);
        Run("wait 0.1");
        // The clock counts down in whole minutes and seconds: 03:19 after 0.1 s, then 02:19 after
        // another 60 s.
        Assert.Equal("03:19", Get<Text>("TimeText").text);
        Assert.Contains("Corn Crop", Get<Text>("InfoText").text);
        // DayTimeText must parse as a date and time within a minute of now.
        Assert.True((DateTime.Now - DateTime.Parse(Get<Text>("DayTimeText").text)).TotalMinutes < 1);
        // The objective is typed out over time, so after 0.1 s only "Pl" is visible; by 60 s the
        // whole sentence is shown and InfoDia is gone.
        Assert.Equal("Pl", Get<Text>("ObjectiveText").text);
        Run("wait 60");
        Assert.Equal("02:19", Get<Text>("TimeText").text);
        Assert.Equal("Plough the field", Get<Text>("ObjectiveText").text);
        Assert.Null(Find("InfoDia"));
    }

    [Fact]
    public void TimeOutShowsTheFailedDialogAndStopsTime()
    {
        Engine.Load(6);
        // Scene 6's limit lies between 199.9 s and 200.1 s of waiting; on failure the dialog
        // appears and the time scale drops to 0.
        Run("wait 199.9");
        Assert.Null(Find("Dia_Failed"));
        Run("wait 0.2");
        Assert.NotNull(Find("Dia_Failed"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseResumeAndLoadingTheLevel()
    {
        Engine.Load(1);
        Run("click Canvas Btn_Paused", "wait 2");
        Assert.NotNull(Find("Dia_Pause"));
        Assert.Equal("05:59", Get<Text>("TimeText").text);
        Run("click Canvas Btn_Resume");
        Assert.Null(Find("Dia_Pause"));
        Assert.Equal(1, Time.timeScale);
        // Pausing and then pressing BtnOk must still leave time running.
        Run("click Canvas Btn_Paused", "click Canvas BtnOk");
        Assert.Equal(1, Time.timeScale);
        // LoadTheLevel takes the level number as an argument and loads the scene of that number.
        Assert.Contains("scene 3 Level3", Run("click Canvas LoadTheLevel 3"));
        Assert.Contains("scene 6 Level6", Run("click Canvas LoadTheLevel 6"));
    }

    [Fact]
    public void LevelButtonsLoadTheirScenesShowingTheNextAdNetworkEachTime()
    {
        string[] networks = { "Admob", "Unity", "Chartboost", "AdColony", "AppLovin", "Vungle" };
        var clicks = new[] { ("Btn_MainMenu", "Main Menu"), ("Btn_Restart", "LevelSelection"), ("Btn_Next", "LevelSelection"), ("BtnLevels", "LevelSelection") };
        // Eight loads, each from a fresh scene 2, with the four clicks used twice so the rotation
        // must wrap past the sixth name.
        var ads = clicks.Concat(clicks).Select(click =>
        {
            Engine.Load(2);
            var shown = Run("click Canvas " + click.Item1);
            Assert.Contains("scene " + (click.Item2 == "Main Menu" ? 13 : 14) + " " + click.Item2, shown);
            // Takes the first line after "ad: " and turns it into its index in networks, which is
            // -1 for a name not listed.
            return Array.IndexOf(networks, shown.Split("ad: ")[1].Trim().Split('\n')[0].Trim());
        }).ToList();
        for (int i = 1; i < ads.Count; i++)
            Assert.Equal((ads[i - 1] + 1) % 6, ads[i]);
    }

    [Fact]
    public void MissionSuccessRewardsAndUnlocksTheNextLevel()
    {
        Engine.Load(1);
        // Clicking Dia_Success starts a five-second celebration: particles and the complete sound
        // come first, and the dialog, vibration and stopped time come after 5 s.
        Run("click Canvas Dia_Success", "wait 4.9");
        Assert.NotNull(Find("Particles"));
        Assert.True(Get<AudioSource>("CompleteSound").enabled);
        Assert.Null(Find("Dia_Success"));
        Assert.Contains("vibrate", Run("wait 0.2"));
        Assert.NotNull(Find("Dia_Success"));
        Assert.Equal(0, Time.timeScale);
        // Finishing level 1 saves opl 1 and adds 250 cash to empty prefs.
        Assert.Equal(1, PlayerPrefs.GetInt("opl"));
        Assert.Equal(250, PlayerPrefs.GetInt("Cash"));
        // With under five seconds left, the clock stops at success and cannot fail the mission.
        Engine.Load(6);
        // 197 s plus 5.1 s would pass the roughly 200 s limit checked in
        // TimeOutShowsTheFailedDialogAndStopsTime, so no failure dialog shows that the clock
        // stopped at the click.
        Run("wait 197", "click Canvas Dia_Success", "wait 5.1");
        Assert.Null(Find("Dia_Failed"));
        Assert.NotNull(Find("Dia_Success"));
    }

    [Fact]
    public void Level12NeverSavesAnUnlock()
    {
        Engine.Load(12);
        Run("click Canvas Dia_Success", "wait 5.1");
        // The success still pays 500 cash, but opl stays at its cleared value of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("opl"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void FarmerGetsIntoAndOutOfTheTractor()
    {
        Engine.Load(1);
        Assert.Null(Find("DoorButton"));
        Run("move Farmer 8 0 0 1");
        Assert.NotNull(Find("DoorButton"));
        Run("click Canvas EnterInCar");
        Assert.Null(Find("Farmer"));
        Assert.Null(Find("PersonControls"));
        Run("click Canvas EnterInCar");
        // Getting out places the farmer at (6, 0, 0), two units short of the x 8 spot where he got
        // in, and brings his controls back.
        Assert.Equal(new Vector3(6, 0, 0), Find("Farmer").transform.position);
        Assert.NotNull(Find("PersonControls"));
        Assert.Null(Find("DoorButton"));
    }

    [Fact]
    public void TractorAttachesAndDropsTheImplementBehindIt()
    {
        Engine.Load(3);
        Run(GetIn);
        Run("move Tractor 10 0 -5.5 1");
        Assert.NotNull(Find("PickButton"));
        // Kept before the click so the sprite checks below read the same button image.
        var image = Get<Image>("PickButton");
        Run("click Canvas PickObject");
        Assert.Equal("MachineRoot", Find("Sprayer").transform.parent.name);
        // Hitched 3.5 units behind the tractor's z of -5.5, which gives z -9, with the lift
        // lowered.
        Assert.Equal(new Vector3(10, 0, -9), Find("Sprayer").transform.position);
        Assert.Equal("DownMachine", Get<Animator>("MachineRoot").lastTrigger);
        Assert.Equal("detach", image.sprite.name);
        Run("wait 2");
        // The arrow pointing at the sprayer is gone once two seconds have passed after the hitch.
        Assert.Null(Find("SprayerArrow"));
        Run("click Canvas PickObject");
        Assert.Null(Find("Sprayer").transform.parent);
        Assert.Equal("attach", image.sprite.name);
    }

    [Fact]
    public void LiftButtonsFollowTheAttachedImplement()
    {
        Engine.Load(1);
        // The lift buttons show only while someone drives a tractor with an implement hitched:
        // getting out hides them, getting back in shows them, and dropping the implement hides
        // them again.
        Run(Attach);
        Assert.NotNull(Find("LiftButtons"));
        Run("click Canvas LiftAnimUp");
        Assert.Equal("UpMachine", Get<Animator>("MachineRoot").lastTrigger);
        Run("click Canvas LiftAnimDown");
        Assert.Equal("DownMachine", Get<Animator>("MachineRoot").lastTrigger);
        Run("click Canvas EnterInCar");
        Assert.Null(Find("LiftButtons"));
        Run("move Farmer 8 0 -5.5 1", "click Canvas EnterInCar");
        Assert.NotNull(Find("LiftButtons"));
        Run("click Canvas PickObject");
        Assert.Null(Find("LiftButtons"));
    }

    [Fact]
    public void PloughOpensTheGateAndClearsTheField()
    {
        Engine.Load(1);
        Run(Attach);
        // Driving through the field with the hitched implement turns off the gate collider and
        // removes every object tagged Piece; success follows after the five-second celebration.
        Run("move Tractor 10 0 100 10");
        Assert.False(Get<BoxCollider>("FieldGate").enabled);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Piece"));
        Assert.Contains("vibrate", Run("wait 6"));
        Assert.NotNull(Find("Dia_Success"));
    }

    [Fact]
    public void GateAsksForThePloughOrTheTractor()
    {
        Engine.Load(1);
        Run("move Farmer 0 0 38 2");
        // On foot the gate asks for the tractor; in a tractor with nothing hitched it asks for the
        // plough, keeps its collider on and leaves all three pieces.
        Assert.Equal("Bring Tracter", Get<Text>("InfoText").text);
        Run("move Farmer 8 0 0 1", "click Canvas EnterInCar", "move Tractor 10 0 50 3");
        Assert.Equal("Attach Plough", Get<Text>("InfoText").text);
        Assert.True(Get<BoxCollider>("FieldGate").enabled);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Piece").Length);
    }

    [Fact]
    public void WaterTankFillsTheFieldBarWhenDrivenFast()
    {
        Engine.Load(2);
        Run(Attach);
        Run("move Tractor 10 0 400 30");
        var bar = Get<Image>("FieldBar");
        // The first drive must leave the bar partly filled, between 0.3 and 0.99.
        Assert.InRange(bar.fillAmount, 0.3f, 0.99f);
        Run("move Tractor 10 0 60 30", "wait 6");
        Assert.Equal(1, bar.fillAmount);
        Assert.NotNull(Find("Dia_Success"));
    }

    [Fact]
    public void WaterFieldRefusesWithoutTheTankAnotherVehicleAndOnLeaving()
    {
        // With this pref set the scene also holds a bought Tractor(Clone), so a second vehicle can
        // be driven into the field.
        PlayerPrefs.SetInt("Tracter", 1);
        Engine.Load(2);
        var info = Get<Text>("InfoText");
        Run("move Tractor(Clone) 10 0 100 5");
        Assert.Equal("Bring Tractor", info.text);
        Assert.Null(Find("FieldBar"));
        Run(GetIn);
        Run("move Tractor 10 0 100 5");
        Assert.Equal("Attach Water Tank", info.text);
        Run("move Tractor 10 0 -5.5 5", "click Canvas PickObject", "wait 1", "move Tractor 10 0 100 5");
        Assert.NotNull(Find("FieldBar"));
        // Driving back out to z 0 hides the bar again.
        Run("move Tractor 10 0 0 5");
        Assert.Null(Find("FieldBar"));
    }

    [Fact]
    public void SprayerFillsTheFieldBarAndTheSeederIsRefused()
    {
        Engine.Load(4);
        Run(GetIn);
        // The implement at x 20 is the wrong one for this field, so the field names the spray tank
        // and shows no bar.
        Run("move Tractor 20 0 -5.5 1", "click Canvas PickObject", "wait 1", "move Tractor 20 0 100 10");
        Assert.Equal("Attach Spray Tank", Get<Text>("InfoText").text);
        Assert.Null(Find("FieldBar"));
        Engine.Load(4);
        Run(Attach);
        Run("move Tractor 10 0 100 10");
        Assert.True(Get<Image>("FieldBar").fillAmount > 0);
    }

    [Fact]
    public void HarvesterCutsTheWheatAndTheMissionSucceeds()
    {
        Engine.Load(5);
        Run("move Harvester 10 0 80 6");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Wheat"));
        Assert.Contains("vibrate", Run("wait 6"));
        // The harvest mission pays 450 cash into the empty prefs.
        Assert.Equal(450, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void ParkingInTheBayFillsItsBarAndSucceedsOnce()
    {
        Engine.Load(6);
        Run("move Tractor 30 0 20 1", "wait 1");
        var bar = Get<Image>("BayBar");
        // After one second in the bay the bar is partly filled; leaving resets it to 0 and hides
        // it.
        Assert.InRange(bar.fillAmount, 0.4f, 0.9f);
        Run("move Tractor 10 0 0 1");
        Assert.Equal(0, bar.fillAmount);
        Assert.Null(Find("BayBar"));
        Run("move Tractor 30 0 20 1", "wait 8");
        Assert.NotNull(Find("Dia_Success"));
        Assert.Equal(550, PlayerPrefs.GetInt("Cash"));
    }

    [Fact]
    public void WaterFailsTheMission()
    {
        Engine.Load(1);
        // Walking the farmer out to z -30 fails the mission at once and stops time.
        Run("move Farmer 0 0 -30 2");
        Assert.NotNull(Find("Dia_Failed"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void FieldPlaysTheEngineAndShowsTheImplementsParticles()
    {
        Engine.Load(3);
        Run(Attach);
        Run("move Tractor 10 0 100 5");
        // The engine sound and the implement's particles run only while the tractor is in the
        // field; scene 3 uses seed particles and scene 4 watering particles.
        Assert.True(Get<AudioSource>("Field").isPlaying);
        Assert.NotNull(Find("SeedParticles"));
        Run("move Tractor 10 0 0 5");
        Assert.False(Get<AudioSource>("Field").isPlaying);
        Assert.Null(Find("SeedParticles"));
        Engine.Load(4);
        Run(Attach);
        Run("move Tractor 10 0 100 5");
        Assert.NotNull(Find("WateringParticles"));
    }

    [Fact]
    public void ShopSellsEachVehicleOnceAndPlacesOwnedOnes()
    {
        Engine.Load(1);
        Run("move Farmer -10 0 0 1");
        Assert.NotNull(Find("ShopPanel"));
        Run("click Shop BuyTracter");
        Assert.StartsWith("Congratulations", Get<Text>("OkText").text);
        // A bought tractor is placed at (-20, 0, 10); buying it again shows the already-purchased
        // message instead of a second tractor.
        Assert.Equal(new Vector3(-20, 0, 10), Find("Tractor(Clone)").transform.position);
        Run("click Shop BuyHarvester");
        Assert.NotNull(Find("Harvester(Clone)"));
        Run("click Shop BuyTracter");
        Assert.StartsWith("You have already Purchased", Get<Text>("OkText").text);
        Run("click Shop HideOk");
        Assert.Null(Find("OkDia"));
        Run("click Shop Back");
        Assert.Null(Find("ShopCanvas"));
        Engine.Load(7);
        // Owned vehicles appear in other levels too, and the Delete key clears the Tracter pref
        // back to 0.
        Assert.NotNull(Find("Tractor(Clone)"));
        Assert.NotNull(Find("Harvester(Clone)"));
        Run("key Delete");
        Assert.Equal(0, PlayerPrefs.GetInt("Tracter"));
    }

    [Fact]
    public void SceneHelpersPlaceHideAndReset()
    {
        Engine.Load(1);
        Assert.NotNull(Find("Environment(Clone)"));
        Run("click CloseButton Hide");
        Assert.Null(Find("CloseButton"));
        // Loading the main menu resets all three static ad counters, so their sum must come back
        // to 0.
        GameManager.AdsCount = GameManager.AdLimit = GameManager.VideoAds_Count = 3;
        Engine.Load(13);
        Assert.Equal(0, GameManager.AdsCount + GameManager.AdLimit + GameManager.VideoAds_Count);
    }
}
