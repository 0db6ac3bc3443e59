/*
 * Drives the lobby through a scripted Play session: each test launches the game, sends text
 * commands such as clicking a named button method, pressing a key, typing, waiting or stepping
 * frames, and checks the printed screen, the game's singletons and saved prefs. Calling Launch
 * again starts the game anew on the same saved data, and SetPref before it moves stored times back
 * to reach the next day or an ended countdown. Numbered targets such as "SkinItem.1" pick the item
 * at that index.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void LaunchShowsTheLobbyAndSignInThenASecondLaunchIsNoFirstRun()
    {
        // Each test builds its own session inside a using block, so it is disposed when the test
        // ends, even when an assertion throws first.
        using (var play = new Play())
        {
            // The flag is read straight from the static field on Launch: true on a fresh start,
            // false on a launch that follows a sign-in.
            Assert.True(Launch.isFirstEnterGame);
            string screen = play.Output("show");
            Assert.Contains("windows: MainWindow", screen);
            Assert.Contains("dialogs: SignInDlg", screen);
            Assert.Contains("MainWindow/Gold: 0", screen);
            Assert.Contains("SpeedRow/Percent: 100%", screen);
            Assert.Contains("AccelerateRow/Percent: 100%", screen);
            play.Run("click SignInDlg.Btn_OnSignInClick");
            play.Launch();
            Assert.False(Launch.isFirstEnterGame);
            Assert.DoesNotContain("SignInDlg", play.Output("show"));
        }
    }

    [Fact]
    public void SignInPaysTheDayOnceAndMovesOnTheNextDay()
    {
        using (var play = new Play())
        {
            // The double award on day one pays 200 coins and closes the dialog without a plain
            // sign-in first.
            play.Run("click SignInDlg.Btn_OnDooubleAwardClick");
            Assert.Equal(200, GoldMgr.Instance.GetCoin);
            Assert.False(Play.Shown("SignInDlg"));
            play.Run("key Y");
            Assert.True(Play.Get<SignInDlg>().mask_1.activeSelf);
            Assert.True(Play.Get<SignInDlg>().itemList[0].mask.activeSelf);
            // Both buttons on a day already paid leave the coins at 200, so each day pays once.
            play.Run("click SignInDlg.Btn_OnSignInClick", "click SignInDlg.Btn_OnDooubleAwardClick");
            Assert.Equal(200, GoldMgr.Instance.GetCoin);
            play.Run("click SignInDlg.Btn_OnExitClick");
            Assert.False(Play.Shown("SignInDlg"));

            // Moving the stored sign-in time back one day and relaunching advances to day 2, whose
            // plain sign-in adds 150: 200 + 150 = 350.
            play.SetPref("Key_BallRacer_SignInTime", DateTime.Now.AddDays(-1).ToString());
            play.Launch();
            Assert.Equal(2, SignInMgr.Instance.CurDay);
            play.Run("click SignInDlg.Btn_OnSignInClick");
            Assert.Equal(350, GoldMgr.Instance.GetCoin);
        }
    }

    [Fact]
    public void SoundToggleSilencesEffectsAndMusicAndSurvivesARelaunch()
    {
        using (var play = new Play())
        {
            MainWindow main = Play.Get<MainWindow>();
            play.Run("click MainWindow.Btn_OnVoiceSetClick");
            Assert.Equal("voice_close", main.voiceImage.sprite.name);
            // With sound off, signing in, starting a race and waiting a second print no line
            // containing "sound".
            Assert.DoesNotContain("sound", play.Output("click SignInDlg.Btn_OnSignInClick", "click MainWindow.Btn_OnStartGameClick", "wait 1"));
            // The off state is read back after a relaunch, with both flags false and the closed
            // icon shown; toggling once more brings back the board sound on start.
            play.Launch();
            Assert.False(SoundManager.Instance.GetSoundEffectStatus);
            Assert.False(SoundManager.Instance.GetBgMusicStatus);
            Assert.Equal("voice_close", Play.Get<MainWindow>().voiceImage.sprite.name);
            play.Run("click MainWindow.Btn_OnVoiceSetClick");
            Assert.Contains("sound SoundSys: boardDownClip", play.Output("click MainWindow.Btn_OnStartGameClick"));
        }
    }

    [Fact]
    public void TypedNameTagsThePlayerAndAnEmptyNameFallsBack()
    {
        using (var play = new Play())
        {
            // A name typed before signing in is saved under the player-name pref.
            play.Run("type Bob", "click SignInDlg.Btn_OnSignInClick");
            Assert.Equal("Bob", PlayerPrefs.GetString("Key_BallRacer_PlayerName"));
            play.Run("click MainWindow.Btn_OnStartGameClick", "wait 2");
            Assert.Contains("NameTag(Clone): Bob", play.Output("show"));
            // After the guide step and four more seconds, the ranking line shows Bob in first
            // place.
            play.Run("click GuideDlg.Btn_OnNextStepClick", "wait 4");
            Assert.Contains("Info: 1、Bob", play.Output("show"));
            play.Launch();
            // After a relaunch, typing an empty name leaves the player's RankDetail with the
            // fallback name asserted here rather than an empty string.
            play.Run("type ");
            Assert.Equal("你", Player.Instance.GetComponent<RankDetail>().name);
        }
    }

    [Fact]
    public void FreeGoldWaitsOutItsCountdownThenPaysLevelTimesThirty()
    {
        using (var play = new Play())
        {
            // Sign-in pays 100 and the first free-gift click only starts the wait, so coins stay
            // at 100; the pattern accepts any label from 04:00 to 05:59, allowing for time passed.
            play.Run("click SignInDlg.Btn_OnSignInClick", "click MainWindow.Btn_OnFreeGiftClick");
            Assert.Equal(100, GoldMgr.Instance.GetCoin);
            Assert.Matches(@"^0[45]:\d\d$", Play.Get<MainWindow>().showText.text);
            // Setting the countdown start six minutes back and relaunching ends the wait, so the
            // label shows the claim text.
            play.SetPref("Key_BallRacer_CountDownTime", DateTime.Now.AddMinutes(-6).ToString());
            play.Launch();
            Assert.Equal("免费领取", Play.Get<MainWindow>().showText.text);
            // The claim requests the FreeGold ad and pays 30 coins, 100 + 30 = 130, with a flying
            // coin shown.
            string said = play.Output("click MainWindow.Btn_OnFreeGiftClick");
            Assert.Contains("ad requested: FreeGold", said);
            Assert.Equal(130, GoldMgr.Instance.GetCoin);
            Assert.True(Play.Shown("FlyCoin0(Clone)"));
            // Two frames later a second click starts a new wait instead of paying: coins stay 130
            // and the label reads 04:59.
            play.Run("frames 2", "click MainWindow.Btn_OnFreeGiftClick");
            Assert.Equal(130, GoldMgr.Instance.GetCoin);
            Assert.Equal("04:59", Play.Get<MainWindow>().showText.text);
        }
    }

    [Fact]
    public void UpgradesSpendThePriceAndRaiseSpeedUntilTheCap()
    {
        using (var play = new Play())
        {
            LevelUpMessage speed = Play.Get<MainWindow>().levelUpList[0];
            // The first speed raise adds 5 percent, 100 to 105, and leaves the coins at 0.
            play.Run("click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(105, SceneControl.Instance.CurSpeedPercent);
            Assert.Equal("105%", speed.percentText.text);
            Assert.Equal(0, GoldMgr.Instance.GetCoin);
            // After 1.1 s, a second click with no coins is refused: speed stays 105 and the
            // not-enough-gold tip appears.
            play.Run("wait 1.1", "click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(105, SceneControl.Instance.CurSpeedPercent);
            Assert.True(Play.Shown("NotEnoughGoldTip(Clone)"));

            GoldMgr.Instance.AddGold(10000);
            // Two sound-toggle clicks cancel out, leaving sound as it was before the price is
            // read.
            play.Run("click MainWindow.Btn_OnVoiceSetClick", "click MainWindow.Btn_OnVoiceSetClick");
            Assert.Equal("200", speed.levelUpGoldText.text);
            // The raise to 110 costs 200 (10000 − 200 = 9800), and the next price shown is 300.
            play.Run("click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(9800, GoldMgr.Instance.GetCoin);
            Assert.Equal("300", speed.levelUpGoldText.text);
            Assert.Equal(22f, Speed());
            // From 110, eight 5-percent raises reach the 150 cap, so two of these ten clicks
            // change nothing and the max marker shows; a further click at the cap leaves the coins
            // unchanged.
            for (int i = 0; i < 10; i++) play.Run("click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(150, SceneControl.Instance.CurSpeedPercent);
            Assert.True(speed.maxGo.activeSelf);
            int gold = GoldMgr.Instance.GetCoin;
            play.Run("click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(gold, GoldMgr.Instance.GetCoin);

            // Index 1 addresses the second LevelUpMessage, the acceleration row, which rises from
            // 100 to 105 in the same way.
            play.Run("click LevelUpMessage.1.Btn_OnLevelUpClick");
            Assert.Equal(105, SceneControl.Instance.CurAcceleratedPercent);
        }
    }

    private static float Speed()
    {
        // Reads Player.Instance's private curSpeed field by reflection; if the field is renamed,
        // GetField returns null and this line throws a NullReferenceException.
        return (float)typeof(Player).GetField("curSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Player.Instance);
    }

    [Fact]
    public void SkinShopSelectsBuysAndRefuses()
    {
        using (var play = new Play())
        {
            // After sign-in the shop lists 31 skin items; item index 1 is skin 2, which 100 coins
            // cannot buy.
            play.Run("click SignInDlg.Btn_OnSignInClick", "click MainWindow.Btn_OnSkinDlgClick", "wait 1.1");
            Assert.Equal(31, Play.Get<SkinGroup>().skinItems.Count);
            play.Run("click SkinItem.1.Btn_OnSelectSkinClick");
            Assert.False(SkinMgr.Instance.IsOwnSkin(2));
            Assert.True(Play.Shown("NotEnoughGoldTip(Clone)"));

            GoldMgr.Instance.AddGold(1000);
            // With 1100 coins, buying skin 2 leaves 600, so it costs 500; it becomes the current
            // skin, its material goes on the player's outer mesh and the buy tip shows its icon.
            play.Run("click SkinItem.1.Btn_OnSelectSkinClick");
            Assert.Equal(600, GoldMgr.Instance.GetCoin);
            Assert.Equal(2, SkinMgr.Instance.CurSkinIndex);
            Assert.Equal("skin_mat_2", Player.Instance.player_outside.GetComponent<MeshRenderer>().material.name);
            Assert.Equal("skin_icon_2", Play.Get<BuyTip>().skinImage.sprite.name);
            // Cancelling the tip and choosing item 0 switches back to skin 1 at no cost, and the
            // coins stay at 600.
            play.Run("click BuyTip.Btn_OnCancelClick", "click SkinItem.0.Btn_OnSelectSkinClick");
            Assert.Equal("skin_mat_1", Player.Instance.player_outside.GetComponent<MeshRenderer>().material.name);
            Assert.Equal(600, GoldMgr.Instance.GetCoin);

            GoldMgr.Instance.AddGold(10000);
            // Even with 10600 coins, choosing item 10 does not make skin 11 owned.
            play.Run("click SkinItem.10.Btn_OnSelectSkinClick");
            Assert.False(SkinMgr.Instance.IsOwnSkin(11));
            play.Run("click SkinDlg.Btn_OnExitSkinClick");
            Assert.False(Play.Shown("SkinDlg"));
        }
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        using (var play = new Play())
        {
            // Escape opens the exit tip and cancel closes it; the exit button then logs
            // Application.Quit and sets Engine.QuitRequested.
            play.Run("key Escape");
            Assert.True(Play.Shown("ExitTip"));
            play.Run("click ExitTip.Btn_OnCancelClick");
            Assert.False(Play.Shown("ExitTip"));
            play.Run("key Escape");
            Assert.Contains("Application.Quit", play.Output("click ExitTip.Btn_OnExitGameClick"));
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void LookIsSetAtStartAndKeyKPicksAgain()
    {
        using (var play = new Play())
        {
            EnvironmentMgr env = Play.Get<EnvironmentMgr>();
            // A road texture is already set at start, with a name beginning "road_".
            Assert.StartsWith("road_", env._roadMaterial.mainTexture.name);
            var seen = new System.Collections.Generic.HashSet<string>();
            for (int i = 0; i < 12; i++)
            {
                play.Run("key K");
                seen.Add(env._roadMaterial.mainTexture.name);
                // After each K press, the fog's blue channel equals that of the environment entry
                // whose road texture is now on the road material; Find gives null if no entry
                // matches, and reading fogColor then throws.
                Assert.Equal(RenderSettings.fogColor.b, env.envirSet.Find(s => s.roadTexture == env._roadMaterial.mainTexture).fogColor.b);
            }
            // Twelve presses show exactly three distinct road textures.
            Assert.Equal(3, seen.Count);
        }
    }
}
