/*
 * Plays whole nights of the game through the GameScene harness and checks camera, door, light,
 * power, clock, bot and game-state fields after each step. Each test begins with StartNight, which
 * writes the saved night and batteries into PlayerPrefs, clears save keys and the static bot
 * flags, and reloads the scene, so state from an earlier test does not leak in. Input goes through
 * Press, which fails the test on any button the scene does not accept. Time passes only through
 * GameScene.Wait. Output captures what the scene prints, such as played sounds and ad messages, by
 * swapping Console.Out for the length of one action.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Plays the night through the scripts as the example's scene joins them.
public class NightTests
{
    /// <summary>
    /// These read GameScene on every use instead of being cached, so after a reload they give
    /// whatever objects GameScene then holds.
    /// </summary>
    static ControlCam cc { get { return GameScene.controlCam; } }
    static GameManager gm { get { return GameScene.gameManager; } }

    /// Loads level 1 at a saved night (0 is night 1) with the given batteries.
    static void StartNight(int savedNight, int batteries = 0)
    {
        // gamemode holds the zero-based saved night; a saved 2 is expected to give cc.gameMode 3.
        PlayerPrefs.SetInt("gamemode", savedNight);
        PlayerPrefs.SetInt("battary", batteries);
        PlayerPrefs.SetInt("ShowAds", 0);
        // Deleting these keys keeps a save, a current level or a star count left by an earlier
        // test from changing this one.
        foreach (var key in new[] { "Save", "LevelCurrent", "lvl0" }) PlayerPrefs.DeleteKey(key);
        // These flags are static, so they outlive GameScene.Load and have to be reset here by
        // hand.
        Activebot.knight = Activebot.ghost = Activebot.bear = Activebot.corpse = false;
        Seenbot.knight = Seenbot.ghost = Seenbot.bear = Seenbot.corpse = false;
        GameScene.Load();
    }

    static void Press(params string[] buttons)
    {
        // The button name is the assertion message, so a failing press reports which button was
        // not accepted.
        foreach (var button in buttons) Assert.True(GameScene.Press(button), button);
    }

    static string Output(Action action)
    {
        var printed = new StringWriter();
        var console = Console.Out;
        Console.SetOut(printed);
        // finally puts the console back even when the action throws, so later output goes to the
        // usual writer again.
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    /// Lets a bot in and puts it at x in the row of rooms (room i spans 10 i to 10 i + 10).
    static botcontroller Bot(int index, float x, int zone = 0)
    {
        // The bot is created through its spawn point's spawnbot. The test then takes the bot at
        // the same index in GameScene.bots and moves it.
        cc.botspawn[index].GetComponent<spawnbot>().CreateBot();
        var bot = GameScene.bots[index];
        // With rooms 10 wide, x = 25 is room 2 and x = 47 is room 4.
        bot.transform.position = new Vector3(x, 0, 0);
        bot.CurZone = zone;
        return bot;
    }

    static string Clock { get { return cc.time.text; } }

    [Fact]
    public void SetupPicksUpToTheNightsCountAndGreysADisabledCamera()
    {
        // Night 1 allows two cameras: the counter reads 1/2 after one pick, and the play button
        // appears only at 2/2.
        StartNight(0);
        var count = GameObject.FindObjectOfType<CamCount>();
        Press("pick 0");
        Assert.Equal("1/2", count.GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(count.playButton.activeSelf);
        Press("pick 1", "pick 2");
        Assert.Equal("2/2", count.GetComponent<UnityEngine.UI.Text>().text);
        // In ActiveCam, 0 marks a picked camera and 1 an unpicked one. pick 2 came after the limit
        // was reached, so camera 2 stays at 1.
        Assert.Equal(new[] { 0, 0, 1, 1 }, cc.ActiveCam.Take(4));
        Assert.True(count.playButton.activeSelf);
        // Pressing a picked camera again releases it, setting its entry back to 1 and freeing one
        // slot in CountFreeCam.
        Press("pick 0");
        Assert.Equal(1, cc.ActiveCam[0]);
        Assert.Equal(1, cc.CountFreeCam);

        // On night 3 one camera starts at 2, disabled. Its button is grey, and pressing it is
        // expected to leave CountFreeCam at 0.
        StartNight(2);
        int disabled = Array.IndexOf(cc.ActiveCam, 2);
        var picker = GameObject.FindObjectsOfType<SpriteChanger>()[disabled];
        Assert.Equal(Color.gray, picker.buttonImage[disabled].color);
        Press("pick " + disabled);
        Assert.Equal(0, cc.CountFreeCam);
    }

    [Fact]
    public void NightStartReadsTheSavedNightAndBatteries()
    {
        PlayerPrefs.SetInt("LevelCurrent", 2);
        string printed = Output(() =>
        {
            PlayerPrefs.SetInt("gamemode", 2);
            PlayerPrefs.SetInt("battary", 3);
            GameScene.Load();
        });
        // gameMode is one more than the saved value, and each bot's agent speed is expected to
        // equal it, here 3.
        Assert.Equal(3, cc.gameMode);
        Assert.All(GameScene.bots, b => Assert.Equal(3, b.agent.speed));
        Assert.Equal("0:00", Clock);
        Assert.Equal("100%", cc.energyText.text);
        Assert.Equal("3/5", cc.batteryText.text);
        // cam[4] is the office view, which the camera test also falls back to.
        Assert.True(cc.cam[4].activeSelf);
        // Exactly one camera is disabled on night 3, and of the seven night objects only the third
        // is shown.
        Assert.Equal(1, cc.ActiveCam.Count(state => state == 2));
        Assert.Equal(new[] { false, false, true, false, false, false, false }, GameObject.FindObjectOfType<Night>().night.Select(n => n.activeSelf));
        Assert.Contains("plays NightStart", printed);
        Assert.Equal(GameManager.GameState.Play, gm.gameState);
        Assert.True(gm.humans[0].activeSelf);
        Assert.False(gm.animatronics[0].activeSelf);
    }

    [Fact]
    public void CamerasSwitchForPowerShowStaticAndReturnToTheOffice()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play", "cams");
        Assert.True(cc.cam[0].activeSelf);
        Assert.Equal(cc.plan.activeSprite, cc.plan.buttonImage[0].sprite);
        float power = cc.energy.fillAmount;
        // The expected power is 1 minus sqrt(0.5) × deltaEnergy / 2, about 1 − 0.354 ×
        // deltaEnergy, compared to five places.
        Assert.Equal(1 - Mathf.Sqrt(0.5f) * cc.deltaEnergy / 2, power, 5);

        // Camera 2 was not picked, so switching to it shows static, leaves camera 0 on and costs
        // no power.
        Press("cam 2");
        Assert.True(cc.WhiteNoise.activeSelf);
        Assert.True(cc.cam[0].activeSelf);
        Assert.Equal(power, cc.energy.fillAmount);

        // After just over five seconds on static a breath sound plays. Five more seconds put the
        // view back on the office screen.
        Assert.Contains("plays ScaryBreath", Output(() => GameScene.Wait(5.1f)));
        GameScene.Wait(5);
        Assert.True(cc.cam[4].activeSelf);
        Assert.True(cc.GameScreen.activeSelf);

        // Looking again and again brings interference; the 30th switch may show an ad.
        Press("cams");
        bool noise = false;
        string printed = Output(() =>
        {
            // Any single switch may or may not bring static, so the loop records whether any of
            // the thirty did.
            for (int i = 0; i < 30; i++)
            {
                Press("cam 1");
                noise |= cc.WhiteNoise.activeSelf;
            }
        });
        Assert.True(noise);
        Assert.Contains("interstitial ad shown", printed);
    }

    [Fact]
    public void ASpottedBotShowsOnTheCameraLightsItAndBreathes()
    {
        StartNight(0);
        Press("pick 0", "pick 2", "play", "cams");
        var bear = Bot(2, 25);
        var view = cc.cam[2].GetComponent<CameraBehaviour>();
        // One sighting in 20 shows the bot: it steps out of view and back until one does.
        for (int i = 0; i < 600 && !view.BearBot.activeSelf; i++)
        {
            // Each round reopens the screen and camera 2 if they were closed, then moves the bear
            // out to room 1 and back into room 2. At one chance in 20 per sighting, missing all
            // 600 rounds has odds of about 0.95^600, roughly 4e-14.
            if (!cc.CameraScreen.activeSelf) Press("cams");
            if (!cc.cam[2].activeSelf) Press("cam 2");
            bear.transform.position = new Vector3(15, 0, 0);
            GameScene.Wait(0.02f);
            bear.transform.position = new Vector3(25, 0, 0);
            GameScene.Wait(0.02f);
        }
        Assert.True(view.BearBot.activeSelf);
        // Once seen, the bot is expected to stop and its room's spot to light. A static sound
        // should play within 2.1 s, and going back to the office turns the spot off.
        Assert.False(bear.isActive);
        Assert.True(cc.spot[2].activeSelf);
        Assert.Contains("plays WhiteNoise", Output(() => GameScene.Wait(2.1f)));
        Press("office");
        Assert.False(cc.spot[2].activeSelf);
    }

    [Fact]
    public void DoorsCloseOneAtATimeAndDrainWithTheNight()
    {
        StartNight(3);
        // Only one door closes at a time: closing the right door opens the left again, so
        // countdoor stays at 1.
        Press("door 0");
        Assert.False(cc.doorLeft.isOpened);
        Assert.Equal("close", cc.doorLeft.doors[0].state);
        Assert.Equal(1, cc.countdoor);
        var click = GameObject.FindObjectOfType<DoorClick>();
        Assert.Same(click.CloseD, click.buttonImage[0].sprite);
        Press("door 1");
        Assert.True(cc.doorLeft.isOpened);
        Assert.False(cc.doorRight.isOpened);
        Assert.Same(click.OpenD, click.buttonImage[0].sprite);
        Assert.Equal(1, cc.countdoor);

        GameScene.Wait(2);
        // After 2 s with one door shut on night 4, the expected drain is deltaEnergy × sqrt(13),
        // about 3.61 × deltaEnergy.
        Assert.Equal(1 - cc.deltaEnergy * Mathf.Sqrt(4 * 3.25f), cc.energy.fillAmount, 5);
        // Pressing the shut door again opens it, and countdoor drops to 0.
        Press("door 1");
        Assert.Equal(0, cc.countdoor);
    }

    [Fact]
    public void LightTogglesTheSpotAndSendsABotBackAZone()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play", "cams", "cam 1");
        // The hare stands in room 1 (x = 15) at zone 2. Lighting camera 1 is expected to push it
        // back to zone 1 and leave Activebot.knight false.
        var hare = Bot(0, 15, 2);
        Press("light");
        Assert.True(cc.spot[1].activeSelf);
        Assert.Equal(1, hare.CurZone);
        Assert.False(Activebot.knight);
        Press("light");
        Assert.False(cc.spot[1].activeSelf);

        // Power is set back to full so the flashlight's cost can be read alone: one use is
        // expected to take exactly deltaEnergy over 2 s.
        cc.energy.fillAmount = 1;
        Press("flashlight");
        Assert.Equal(1, cc.countlight);
        GameScene.Wait(2);
        Assert.Equal(1 - cc.deltaEnergy, cc.energy.fillAmount, 5);
    }

    [Fact]
    public void ClockAndPowerShowTheNightAndPowerOutEndsIt()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play");
        // 30 s are expected to read 1:12 with power still at 100%. With timer set to 2999, one
        // 0.02 s step later the clock reads 2:24.
        GameScene.Wait(30);
        Assert.Equal("1:12", Clock);
        Assert.Equal("100%", cc.energyText.text);
        cc.timer = 2999;
        GameScene.Wait(0.02f);
        Assert.Equal("2:24", Clock);

        // Empty power is expected to stop time, choose the bear's head for the scare, and show the
        // loss screen and Lose state after 4 s.
        cc.energy.fillAmount = 0;
        GameScene.Wait(0.02f);
        Assert.Equal("0%", cc.energyText.text);
        Assert.Equal(0, Time.timeScale);
        var scream = cc.cam[5].GetComponent<screamer>();
        Assert.Same(scream.BearHead, scream.ActiveHead);
        GameScene.Wait(4);
        Assert.True(scream.BearHead.activeSelf);
        Assert.True(cc.Lose.activeSelf);
        Assert.Equal(GameManager.GameState.Lose, gm.gameState);
    }

    [Fact]
    public void ABatteryAddsPowerOnlyWhileOneIsLeft()
    {
        // With one battery stored at half power, a press adds 0.02, saves 0 left and shows rEnergy
        // for under 2 s. A second press with none left changes nothing.
        StartNight(0, 1);
        cc.energy.fillAmount = 0.5f;
        Press("battery");
        Assert.Equal(0.52f, cc.energy.fillAmount, 5);
        Assert.Equal(0, PlayerPrefs.GetInt("battary"));
        Assert.Equal("0/5", cc.batteryText.text);
        Assert.True(cc.rEnergy.activeSelf);
        GameScene.Wait(2);
        Assert.False(cc.rEnergy.activeSelf);

        Press("battery");
        Assert.Equal(0.52f, cc.energy.fillAmount, 5);
        Assert.False(cc.rEnergy.activeSelf);
    }

    [Fact]
    public void ZapLightsTheCamerasRoomAndFreezesItsBots()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play", "cams", "cam 1", "cam 0");
        // x = 5 is room 0, the room camera 0 shows. currentRoom is one more than the room index,
        // so it is expected to read 1 after 0.1 s.
        var hare = Bot(0, 5);
        // A bot with only the legacy Animation is zapped too.
        var fox = Bot(1, 6);
        fox.animator = null;
        fox.anim = fox.gameObject.AddComponent<Animation>();
        GameScene.Wait(0.1f);
        Assert.Equal(1, hare.currentRoom);
        float power = cc.energy.fillAmount;
        // A zap costs 0.04 power, lights room 0, marks both bots there zapped and shows the hare's
        // angry objects. The camera button returns after 3 s, and everything else ends after
        // ZapTime.
        Press("zap");
        Assert.Equal(power - 0.04f, cc.energy.fillAmount, 5);
        Assert.True(GameScene.rooms[0].lightings[0].activeSelf);
        Assert.True(hare.isZapped && fox.isZapped);
        Assert.True(hare.angryObjects[0].activeSelf);
        Assert.False(GameScene.zapController.cameraButton.activeSelf);
        GameScene.Wait(3);
        Assert.True(GameScene.zapController.cameraButton.activeSelf);
        GameScene.Wait(cc.ZapTime - 3);
        Assert.False(GameScene.rooms[0].lightings[0].activeSelf);
        Assert.False(hare.isZapped || fox.isZapped);
        Assert.False(hare.angryObjects[0].activeSelf);
    }

    [Fact]
    public void BotsComeInWalkUnseenStopSeenAndLearnTheirRoom()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play", "cams");
        var hare = Bot(0, 5);
        GameScene.Wait(0.1f);
        // Standing in the room shown on screen, the hare stays inactive. Moved to x = 15, it
        // becomes active with currentRoom 2.
        Assert.False(hare.isActive);
        hare.transform.position = new Vector3(15, 0, 0);
        GameScene.Wait(0.1f);
        Assert.True(hare.isActive);
        Assert.Equal(2, hare.currentRoom);

        Press("office");
        // With the office view up and Activebot.knight set, 9 s are expected to carry the hare
        // past zone 1 and away from its starting point.
        Activebot.knight = true;
        // A bot with only the legacy Animation walks too.
        hare.animator = null;
        hare.anim = hare.gameObject.AddComponent<Animation>();
        var start = hare.transform.position;
        GameScene.Wait(9);
        Assert.True(hare.CurZone > 1);
        Assert.NotEqual(start, hare.transform.position);

        // On saved night 6 no enemy appears in the first 0.5 s. With timer at 9000, all enemies
        // are expected out within 1.1 s and every spawn point turned off.
        StartNight(6);
        GameScene.Wait(0.5f);
        Assert.DoesNotContain(cc.enemy, b => b.activeSelf);
        cc.timer = 9000;
        GameScene.Wait(1.1f);
        Assert.All(cc.enemy, b => Assert.True(b.activeSelf));
        Assert.All(cc.botspawn, s => Assert.False(s.activeSelf));
    }

    [Fact]
    public void ABotInTheOfficeScreamsAndLoses()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play");
        string printed = Output(() =>
        {
            // The bot at index 1, put at x = 47 in the office room, is expected to print Foxy,
            // stop time and lose the night.
            Bot(1, 47);
            GameScene.Wait(0.1f);
        });
        Assert.Contains("Foxy", printed.Split('\n'));
        Assert.Equal(0, Time.timeScale);
        var scream = cc.cam[5].GetComponent<screamer>();
        Assert.Same(scream.FoxyHead, scream.ActiveHead);
        Assert.True(scream.FoxyHead.activeInHierarchy);
        Assert.False(cc.enemy[1].activeSelf);
        Assert.False(cc.PlanGameObject.activeSelf);
        Assert.Equal(GameManager.GameState.Lose, gm.gameState);
        // The loss screen and an interstitial ad come only after the 4 s scream.
        Assert.Contains("interstitial ad shown", Output(() => GameScene.Wait(4)));
        Assert.True(cc.Lose.activeSelf);
    }

    [Fact]
    public void WinningANightSavesAndLoadsTheNextAndNightSevenShowsWin()
    {
        StartNight(0);
        // Setting timer to 10001 wins the night. The saved gamemode becomes 1, and
        // ControlCam.Instance runs night 2.
        cc.timer = 10001;
        Assert.Contains("interstitial ad shown", Output(() => GameScene.Wait(0.02f)));
        Assert.Equal(1, PlayerPrefs.GetInt("gamemode"));
        Assert.Equal(2, ControlCam.Instance.gameMode);

        // On the last saved night, 6, a win shows Win and stops time, and gamemode stays at 6
        // instead of advancing.
        StartNight(6);
        cc.timer = 10001;
        GameScene.Wait(0.02f);
        Assert.True(cc.Win.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(6, PlayerPrefs.GetInt("gamemode"));
    }

    [Fact]
    public void ThePhoneRingsUntilTheRewardedVideoAddsPower()
    {
        StartNight(0);
        Press("pick 0", "pick 1", "play");
        // The phone rings from play. Two presses leave a single phonering, which is gone after 4
        // s. 1.6 s later power has risen from 0.5 to 0.65 and no GBNHZshowReward is left.
        Assert.Equal("phoneRing", cc.SceneAnimator.state);
        cc.energy.fillAmount = 0.5f;
        Press("phone", "phone");
        Assert.Single(GameObject.FindObjectsOfType<phonering>());
        GameScene.Wait(4);
        Assert.Empty(GameObject.FindObjectsOfType<phonering>());
        GameScene.Wait(1.6f);
        Assert.Equal(0.65f, cc.energy.fillAmount, 5);
        Assert.Empty(GameObject.FindObjectsOfType<GBNHZshowReward>());
        GameScene.Wait(2);
        Assert.False(cc.RewardText.activeSelf);
        GameScene.Wait(20);
        Assert.Equal("stopped", cc.SceneAnimator.state);
    }

    [Fact]
    public void ContinueAfterALossRestartsTheSameNight()
    {
        // The bot at index 1 in the office loses night 3. After the 4 s scream, continue is
        // pressed, and 1.6 s later the same saved night 2 runs with Save deleted.
        StartNight(2);
        Bot(1, 47);
        GameScene.Wait(4);
        Press("continue");
        GameScene.Wait(1.6f);
        Assert.False(PlayerPrefs.HasKey("Save"));
        Assert.Equal(2, PlayerPrefs.GetInt("gamemode"));
        Assert.Equal(3, ControlCam.Instance.gameMode);
        Assert.False(ControlCam.Instance.Lose.activeSelf);
    }

    [Fact]
    public void GameStatePausesRestartsKeepsStarsAndLoadsTheMenu()
    {
        StartNight(1);
        // While paused, timeScale is 0 and 2 s of waiting leave the clock unchanged.
        Press("pick 0", "pick 1", "play", "pause");
        Assert.Equal(0, Time.timeScale);
        string clock = Clock;
        GameScene.Wait(2);
        Assert.Equal(clock, Clock);
        Press("resume");
        Assert.Equal(1, Time.timeScale);
        // From saved night 1, restart is expected to store gamemode 0 and run night 1.
        Press("pause", "restart");
        Assert.Equal(0, PlayerPrefs.GetInt("gamemode"));
        Assert.Equal(1, cc.gameMode);

        // Winning with 2 stars and then 1 keeps the higher count, 2, under lvl0, while the win
        // screen shows the sprite for the latest count.
        gm.playerInfo.Star = 2;
        gm.Win();
        gm.playerInfo.Star = 1;
        gm.Win();
        Assert.Equal(2, PlayerPrefs.GetInt("lvl0"));
        Assert.Same(gm.star[1], gm.screenWin.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite);

        // levels asks for the menu and stores 1 in param_level.
        Press("levels");
        Assert.True(GameScene.menuAsked);
        Assert.Equal(1, PlayerPrefs.GetInt("param_level"));
    }

    [Fact]
    public void ModeTenNeverSwitchesAndLosesAfter200Ticks()
    {
        // On saved night 9 the cameras do not open and power stays full. The loss is expected
        // between 3.5 and 4.1 s, which fits 200 ticks of 0.02 s.
        StartNight(9);
        Press("pick 0", "pick 1", "play", "cams");
        Assert.True(cc.cam[4].activeSelf);
        Assert.Equal(1, cc.energy.fillAmount);
        GameScene.Wait(3.5f);
        Assert.False(cc.Lose.activeSelf);
        GameScene.Wait(0.6f);
        Assert.True(cc.Lose.activeSelf);
    }
}
