/*
 * Plays whole races through the Play harness. Each case builds the scene, sends the text commands
 * a player's input would produce (button clicks, pointer down and up, waits and frame counts) and
 * advances frames with Until or Drive until a state is reached. It then reads the singletons
 * (SceneControl, Player, GameMgr, CameraControl, GoldMgr) and the output printed since a command,
 * so a step passes only if the game got there within the given seconds. Each Play deletes its
 * prefs file on dispose, and a later Launch on the same Play rebuilds the scene from what was
 * saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void NewPlayerFinishesTheGuideLevelAndReturnsAtLevelTwo()
    {
        // A fresh prefs file and no test level, so the run begins at the sign-in and the level 1
        // guide that FollowGuide walks through.
        using (var play = new Play())
        {
            play.FollowGuide();
            Play.Until(() => Play.Shown("PassDlg"));
            // The guided run must finish in first place, which the pass dialog shows as "第1名".
            Assert.Equal("第1名", Play.Get<PassDlg>().nameText.text);
            // The result dialog must follow the pass dialog within 10 seconds of frames.
            Play.Until(() => Play.Shown("ResultDlg"), 10);
            // The guide's finish button is clicked before the result dialog's return, and a second
            // of frames passes before "show" prints the rows.
            play.Run("click GuideDlg.Btn_OnFinishGuideClick", "wait 1");
            Assert.Contains("Name: 你", play.Output("show"));
            play.Run("click ResultDlg.Btn_OnReturnClick");
            Assert.True(Play.Shown("MainWindow"));
            // Finishing level 1 leaves level 2 as the current level.
            Assert.Equal(2, SceneControl.Instance.CurLevel);
            // The finish credits more than 100 gold.
            Assert.True(GoldMgr.Instance.GetCoin > 100);
        }
    }
}

public class RaceOnLevelTwoTests
{
    /// <summary>
    /// Reads one road's saved opponent count from "road,count;" pairs. With "2,6;" and road 2, the
    /// item "2,6" matches and 6 is returned. The empty item after the last ';' and an item such as
    /// "12,5" do not start with "2," and are skipped. Returns -1 when nothing matches.
    /// </summary>
    private static int SavedAICount(int road)
    {
        foreach (string item in PlayerPrefs.GetString("Key_BallRacer_AICreateNumber").Split(';'))
        {
            if (item.StartsWith(road + ",")) return int.Parse(item.Split(',')[1]);
        }
        return -1;
    }

    [Fact]
    public void RaceStartDropsTheBallSpawnsNamedOpponentsAndCountsDown()
    {
        using (var play = new Play(2))
        {
            // The start click alone plays the board-down sound and puts the camera into SetOut.
            string said = play.Output("click MainWindow.Btn_OnStartGameClick");
            Assert.Contains("sound SoundSys: boardDownClip", said);
            Assert.Equal(CameraStatus.SetOut, CameraControl.Instance.state);
            said += play.Output("wait 1.3");
            // After 1.3 seconds the dropped ball rests at a height of about 0.4.
            Assert.InRange(Player.Instance.transform.position.y, 0.39f, 0.41f);
            int count = SavedAICount(2);
            // There is one spawned child per saved opponent, and the name panel holds one label
            // more, for the player.
            Assert.Equal(count, Play.Get<AISpawn>().transform.childCount);
            Assert.Equal(count + 1, Play.Get<PlayWindow>().nameTrans.childCount);
            said += play.Output("wait 4");
            // The four countdown sounds must come in this order. [\s\S]* spans the newlines that
            // Output puts between printed lines, and the outputs are summed so that all of them
            // are searched.
            Assert.Matches("ready_3_Clip[\\s\\S]*ready_2_Clip[\\s\\S]*ready_1_Clip[\\s\\S]*goClip", said);
            Assert.True(SceneControl.Instance.isPlaying);
            Assert.Equal(CameraStatus.PlayGame, CameraControl.Instance.state);
            Assert.Contains("Info: 1、", play.Output("show"));
            RankDetail leader = GameMgr.Instance._rankDetailList.Find(r => r._rankNum == 1);
            // The leader may be the player or an opponent, so kingGo is read from whichever
            // component it carries.
            Assert.True((leader.GetComponent<Player>() ? leader.GetComponent<Player>().kingGo : leader.GetComponent<Player_AI>().kingGo).activeSelf);
            Assert.True(Play.Get<PlayWindow>().fillImage.fillAmount > 0f);

            // With six opponents the fourth row shows the player's own place once it is fifth or lower.
            PlayerPrefs.SetString("Key_BallRacer_AICreateNumber", "2,6;");
            // Relaunching on the same Play reads the count of six for level 2, which gives seven
            // racers.
            play.Launch(2);
            play.Run("click MainWindow.Btn_OnStartGameClick");
            // With seven racers, fifth or lower means fifth, sixth or seventh, hence [5-7] below.
            // One frame then passes before "show" prints the standings.
            Play.Until(() => SceneControl.Instance.isPlaying && Player.Instance.GetComponent<RankDetail>()._rankNum >= 5, 10);
            Assert.Matches("Info: [5-7]、你", play.Output("frames 1", "show"));
        }
    }

    [Fact]
    public void RacingSteersPicksUpAndFallsOffTheRoad()
    {
        // The speed percent is set before Launch so that the relaunched scene starts from 130.
        using (var play = new Play())
        {
            PlayerPrefs.SetInt("Key_BallRacer_CurSpeedPercent", 130);
            play.Launch(2);
            play.Run("click MainWindow.Btn_OnStartGameClick");
            Play.Until(() => SceneControl.Instance.isPlaying);
            Rigidbody body = Player.Instance.GetComponent<Rigidbody>();
            RankDetail rank = Player.Instance.GetComponent<RankDetail>();
            Play.Until(() => Player.Instance.addSpeedTrail.activeSelf);
            // The velocity is sampled while the speed trail shows, and one frame later it must be
            // higher: the pad keeps pushing for as long as the ball is on it.
            float pushed = body.velocity.z;
            play.Run("frames 1");
            Assert.True(Player.Instance.addSpeedTrail.activeSelf && body.velocity.z > pushed, "the pad pushes while the ball is on it");
            Play.Until(() => Player.Instance.transform.position.z > 10.3f);
            Assert.True(body.velocity.z > 27f, "the speed-up pad pushes");
            Player_AI opponent = null;
            // The assignment inside the condition keeps the first opponent seen on a pad, so its
            // velocity can be sampled the same way as the player's.
            Play.Until(() => (opponent = GameMgr.Instance._rankDetailList.Select(r => r.GetComponent<Player_AI>()).FirstOrDefault(a => a && a.addSpeedTrail.activeSelf)) != null);
            pushed = opponent.GetComponent<Rigidbody>().velocity.z;
            play.Run("frames 1");
            Assert.True(opponent.addSpeedTrail.activeSelf && opponent.GetComponent<Rigidbody>().velocity.z > pushed, "the pad pushes an opponent too");
            // Six coins are picked up before z reaches 27.
            Play.Until(() => SceneControl.Instance.PlayCoin == 6);
            Assert.True(Player.Instance.transform.position.z < 27f);
            // Both corners are taken early, in their near half.
            Play.Until(() => Player.Instance.transform.position.z > 32.2f);
            // Holding at the first corner turns onto the right-going piece. After 20 frames the
            // road index is 1 and the speed is almost all along x.
            play.Run("down", "frames 20");
            Assert.Equal(1, rank._curRoadIndex);
            Assert.True(body.velocity.x > 15f && body.velocity.z < 1f);
            Play.Until(() => Player.Instance.transform.position.x > 10.6f);
            Assert.True(body.velocity.x < 15f, "the slow-down pad halves the speed");
            Play.Until(() => Player.Instance.transform.position.x > 28f);
            // Letting go near x 28 turns back onto a forward piece, road index 2. At that point
            // the player leads and at least one opponent has passed the first corner.
            play.Run("up", "wait 1.1");
            Assert.Equal(2, rank._curRoadIndex);
            Assert.Contains("Info: 1、你", play.Output("show"));
            Assert.Contains(GameMgr.Instance._rankDetailList, r => r._type == PlayerType.AI && r._curRoadIndex >= 1);
            // Holding on the forward piece steers the ball off the road. It dies beyond x 33 and
            // the revive dialog shows.
            play.Run("down");
            Play.Until(() => Player.Instance._state == PlayerState.Die, 10);
            Assert.True(Player.Instance.transform.position.x > 33f);
            Assert.True(Play.Shown("ReviveDlg"));
        }
    }

    [Fact]
    public void DeathOffersDefeatOrAReviveThatRacesOnToTheFinish()
    {
        // Holding right after the start drives the ball off the first piece.
        using (var play = new Play(2))
        {
            play.Run("click MainWindow.Btn_OnStartGameClick");
            Play.Until(() => SceneControl.Instance.isPlaying);
            play.Run("down");
            Play.Until(() => Play.Shown("ReviveDlg"), 6);
            // In the Die state the camera stays where it is: its position after a second of frames
            // is unchanged.
            Assert.Equal(CameraStatus.Die, CameraControl.Instance.state);
            Vector3 camera = CameraControl.Instance.transform.position;
            play.Run("up", "wait 1");
            Assert.Equal(camera, CameraControl.Instance.transform.position);
            // The revive bar drains, falling below 0.8 after one second, and overGo shows after
            // 3.2 seconds.
            Assert.True(Play.Get<ReviveDlg>().fillImage.fillAmount < 0.8f);
            play.Run("wait 2.2");
            Assert.True(Play.Get<ReviveDlg>().overGo.activeSelf);
            // Skipping leads to the defeat dialog. Its double-award click credits exactly the 7
            // coins added just before and returns to an idle main window.
            play.Run("click ReviveDlg.Btn_OnSkipOverClick");
            Assert.True(Play.Shown("DefeatedDlg"));
            SceneControl.Instance.AddCoin(7);
            int gold = GoldMgr.Instance.GetCoin;
            play.Run("click DefeatedDlg.Btn_OnDoubleAwardClick");
            Assert.Equal(gold + 7, GoldMgr.Instance.GetCoin);
            Assert.True(Play.Shown("MainWindow"));
            Assert.Equal(CameraStatus.Idle, CameraControl.Instance.state);

            // Held through the last corner, from right to forward: the ball overshoots and falls.
            play.Run("click MainWindow.Btn_OnStartGameClick");
            Play.Until(() => SceneControl.Instance.isPlaying);
            Play.Until(() => Player.Instance.transform.position.z > 33f);
            play.Run("down");
            Play.Until(() => Play.Shown("ReviveDlg"), 6);
            play.Run("up", "click ReviveDlg.Btn_OnReviveClick");
            // Reviving places the ball at the saved point on the last piece, (30, 0.4, 36.25).
            Assert.Equal(new Vector3(30f, 0.4f, 36.25f), Player.Instance.transform.position);
            // Play resumes between 3 and 4 seconds after the revive, and by then the dialog is
            // gone. The ball then reaches the finish within 6 seconds without further input.
            play.Run("wait 3");
            Assert.False(SceneControl.Instance.isPlaying);
            play.Run("wait 1");
            Assert.True(SceneControl.Instance.isPlaying);
            Assert.False(Play.Shown("ReviveDlg"));
            Play.Until(() => Play.Shown("PassDlg"), 6);
        }
    }

    [Fact]
    public void FinishShowsThePlaceAndCreditsTheReward()
    {
        using (var play = new Play(2))
        {
            play.Run("click MainWindow.Btn_OnStartGameClick");
            // Gold is read before the race, so it does not include this race's coins.
            int gold = GoldMgr.Instance.GetCoin;
            Play.Drive(() => Play.Shown("PassDlg"));
            Assert.Equal(CameraStatus.End, CameraControl.Instance.state);
            int place = Player.Instance.GetComponent<RankDetail>().endRank;
            int picked = SceneControl.Instance.PlayCoin;
            Assert.Equal("第" + place + "名", Play.Get<PassDlg>().nameText.text);
            Play.Until(() => Play.Shown("ResultDlg"), 8);
            play.Run("wait 1");
            // Place rewards for places 1 to 5, indexed by endRank. For example, second place with
            // 4 coins picked up ends with PlayCoin 54, which is 50 more than was picked up.
            int[] rewards = { 100, 50, 20, 10, 10 };
            int coins = SceneControl.Instance.PlayCoin;
            Assert.Equal(rewards[place - 1], coins - picked);
            // The finish credits the whole PlayCoin once, and the double-award click credits it a
            // second time.
            Assert.Equal(gold + coins, GoldMgr.Instance.GetCoin);
            Assert.Contains("Award: " + coins, play.Output("show"));
            play.Run("click ResultDlg.Btn_OnDoubleAwardClick");
            Assert.Equal(gold + 2 * coins, GoldMgr.Instance.GetCoin);
            Assert.True(Play.Shown("MainWindow"));
            // Only a first place moves the saved level on from 2 to 3.
            Assert.Equal(place == 1 ? 3 : 2, SceneControl.Instance.CurLevel);
        }
    }
}

public class LevelTests
{
    [Fact]
    public void GuideFreezesTimeUntilThePromptedHoldOrRelease()
    {
        using (var play = new Play())
        {
            play.Run("click SignInDlg.Btn_OnSignInClick", "click MainWindow.Btn_OnStartGameClick");
            Play.Until(() => Play.Shown("NextButton"));
            Assert.Equal(GameState.Guide, GuideMgr.Instance.State);
            Assert.True(Play.Shown("Hint0"));
            play.Run("click GuideDlg.Btn_OnNextStepClick");
            Assert.False(Play.Shown("NextButton"));
            // At each prompted step, time stops a few frames after the step changes. The frames
            // run first, and the ball then stays put through a second of waiting.
            Play.Until(() => GuideMgr.Instance.Step == 1);
            play.Run("frames 3");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Shown("Hint1") && Play.Shown("HandHold"));
            Vector3 frozen = Player.Instance.transform.position;
            play.Run("wait 1");
            Assert.Equal(frozen, Player.Instance.transform.position);
            // The prompted hold restarts time, and the next step asks for a release.
            play.Run("down", "frames 2");
            Assert.Equal(1f, Time.timeScale);
            Play.Until(() => GuideMgr.Instance.Step == 2);
            play.Run("frames 3");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Shown("Hint2") && Play.Shown("HandRelease"));
            play.Run("up");
            Play.Until(() => GuideMgr.Instance.Step == 3);
            play.Run("down");
            Play.Until(() => GuideMgr.Instance.Step == 4);
            // The fourth action, a release, shows the finish button and the last hint at once.
            play.Run("up");
            Assert.True(Play.Shown("FinishButton") && Play.Shown("Hint4"));
            Play.Until(() => Play.Shown("PassDlg"));
            play.Run("click GuideDlg.Btn_OnFinishGuideClick");
            Assert.Equal(GameState.Normal, GuideMgr.Instance.State);
            Assert.False(Play.Shown("GuideDlg"));
        }
    }

    [Fact]
    public void SkinLevelOpensTheShowGrantsTheSkinAndOffersOneForAnAd()
    {
        // Level 3 ends in the skin show before the result.
        using (var play = new Play(3))
        {
            play.Run("click MainWindow.Btn_OnStartGameClick");
            // Drive stops at either dialog, and the skin dialog must then appear within 8 seconds.
            Play.Drive(() => Play.Shown("ResultDlg") || Play.Shown("ShowSkinDlg"));
            Play.Until(() => Play.Shown("ShowSkinDlg"), 8);
            Assert.True(Play.Shown("SkinShowStand"));
            // Lighting up plays the skin sound, grants skin 11 and puts its material on the inner
            // model.
            Assert.Contains("sound SoundSys: passLevelSkinClip", play.Output("click SkinShow.LightingUp"));
            Assert.True(SkinMgr.Instance.IsOwnSkin(11));
            Assert.True(Play.Shown("Light"));
            Assert.Equal("skin_mat_11", Play.Get<SkinShow>().model_in_side.GetComponent<MeshRenderer>().material.name);
            play.Run("click SkinShow.ShowGetButton");
            Assert.True(Play.Shown("GetButton") && Play.Shown("VideoSkinButton"));
            // The video click grants skin 16, shows its icon in BuyTip and swaps the skin show for
            // the result dialog.
            play.Run("click ShowSkinDlg.Btn_OnVedioSkinClick");
            Assert.True(SkinMgr.Instance.IsOwnSkin(16));
            Assert.Equal("skin_icon_16", Play.Get<BuyTip>().skinImage.sprite.name);
            Assert.True(Play.Shown("ResultDlg"));
            Assert.False(Play.Shown("ShowSkinDlg") || Play.Shown("SkinShowStand"));
        }
    }

    [Fact]
    public void LoopLevelsKeepTheirRandomOrderForAReplay()
    {
        using (var play = new Play(6))
        {
            // Level 6 saves an order of three distinct ids from 2 to 5, ending with a comma.
            string order = PlayerPrefs.GetString("Key_BallRacer_RandomLevelList");
            string[] ids = order.TrimEnd(',').Split(',');
            Assert.Equal(3, ids.Length);
            Assert.Equal(3, new System.Collections.Generic.HashSet<string>(ids).Count);
            Assert.All(ids, id => Assert.InRange(int.Parse(id), 2, 5));
            // Level 6 builds the road for ids[1] and level 7 the one for ids[2]. For example, the
            // order "4,2,5," gives road 2 at level 6 and road 5 at level 7. Relaunching keeps the
            // saved order.
            Assert.Contains(ids[1], Engine.Objects.First(o => o.name.StartsWith("road_") && o.name.EndsWith("(Clone)")).name);
            play.Launch(6);
            Assert.Equal(order, PlayerPrefs.GetString("Key_BallRacer_RandomLevelList"));
            play.Launch(7);
            Assert.Contains(ids[2], Engine.Objects.First(o => o.name.StartsWith("road_") && o.name.EndsWith("(Clone)")).name);
        }
    }

    [Fact]
    public void TestLevelPlaysWithoutSavingTheLevel()
    {
        using (var play = new Play(4))
        {
            Assert.Equal(GameState.Normal, GuideMgr.Instance.State);
            play.Run("click MainWindow.Btn_OnStartGameClick");
            // The label shows the test level, but a later launch without one starts at level 1, so
            // the test level is not saved.
            Assert.Equal("4", Play.Get<PlayWindow>().curLevelText.text);
            play.Launch();
            Assert.Equal(1, SceneControl.Instance.CurLevel);
        }
    }

    [Fact]
    public void CameraIdlesThenFollowsTheRace()
    {
        using (var play = new Play(2))
        {
            Assert.Equal(CameraStatus.Idle, CameraControl.Instance.state);
            play.Run("click MainWindow.Btn_OnStartGameClick");
            Play.Until(() => SceneControl.Instance.isPlaying);
            play.Run("wait 1");
            // Once racing, the camera keeps a fixed offset from the ball, behind it along z and
            // above it.
            Vector3 offset = CameraControl.Instance.transform.position - Player.Instance.transform.position;
            play.Run("wait 0.5");
            Assert.Equal(offset, CameraControl.Instance.transform.position - Player.Instance.transform.position);
            Assert.True(offset.z < 0f && offset.y > 0f);
        }
    }
}
