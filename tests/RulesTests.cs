/*
 * Checks game rules in isolation by three means: calling the managers directly, editing saved
 * prefs and relaunching, and putting hand-built racers into GameMgr's list. SetPref rewrites the
 * prefs file on disk, so its values take effect only at the next Launch. PlayerPrefs calls change
 * what the running game sees at once.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Reads a private instance float field by name through reflection. A wrong name makes GetField
    /// return null, so the call throws, and a field of another type fails the cast.
    /// </summary>
    private static float Private(object target, string field)
    {
        return (float)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    [Fact]
    public void GoldIsSpentOnlyWhenEnoughAndSkinsComeBackFromTheirSavedString()
    {
        using (var play = new Play())
        {
            // Spending more than the balance is refused and leaves the balance unchanged; spending
            // exactly the balance empties it.
            GoldMgr.Instance.AddGold(300);
            Assert.False(GoldMgr.Instance.SpendGold(301));
            Assert.Equal(300, GoldMgr.Instance.GetCoin);
            Assert.True(GoldMgr.Instance.SpendGold(300));
            Assert.Equal(0, GoldMgr.Instance.GetCoin);

            // Buying skin 4 saves the current skin before the ':' and each owned skin as
            // "index,1;".
            SkinMgr.Instance.BuySkin(4);
            Assert.Equal("4:1,1;4,1;", PlayerPrefs.GetString("Key_BallRacer_SkinStatus"));
            // The edited string has no current-skin part. After the relaunch, skins 4 and 7 are
            // owned, 2 is not, and skin 4 stays current with its material on the ball.
            play.SetPref("Key_BallRacer_SkinStatus", "1,1;4,1;7,1;");
            play.Launch();
            Assert.True(SkinMgr.Instance.IsOwnSkin(7) && SkinMgr.Instance.IsOwnSkin(4));
            Assert.False(SkinMgr.Instance.IsOwnSkin(2));
            Assert.Equal(4, SkinMgr.Instance.CurSkinIndex);
            Assert.Equal("skin_mat_4", Player.Instance.player_inside.GetComponent<MeshRenderer>().material.name);
        }
    }

    [Fact]
    public void SignInDaysWrapAfterSevenAndAnUnclaimedDayStays()
    {
        using (var play = new Play())
        {
            string yesterday = DateTime.Now.AddDays(-1).ToString();
            // Day 7 claimed yesterday wraps to day 1, which is not yet claimed.
            play.SetPref("Key_BallRacer_SignInRecord", "7,True");
            play.SetPref("Key_BallRacer_SignInTime", yesterday);
            play.Launch();
            Assert.Equal(1, SignInMgr.Instance.CurDay);
            Assert.False(SignInMgr.Instance.GetState);
            // Day 3 left unclaimed stays day 3. Its item, index 2, is selected, and day 2's item,
            // index 1, is masked.
            play.SetPref("Key_BallRacer_SignInRecord", "3,False");
            play.SetPref("Key_BallRacer_SignInTime", yesterday);
            play.Launch();
            Assert.Equal(3, SignInMgr.Instance.CurDay);
            Assert.True(Play.Get<SignInDlg>().itemList[2].selectGo.activeSelf);
            Assert.True(Play.Get<SignInDlg>().itemList[1].mask.activeSelf);
        }
    }

    [Fact]
    public void SavedSoundTogglesAreReadOneByOne()
    {
        using (var play = new Play())
        {
            // Only the effect toggle is saved off and music stays on, so eight seconds of a race
            // print the background music but no effect sounds.
            PlayerPrefs.SetInt("Key_SoundEffectStatus", 0);
            play.Launch(2);
            Assert.False(SoundManager.Instance.GetSoundEffectStatus);
            Assert.True(SoundManager.Instance.GetBgMusicStatus);
            string said = play.Output("click MainWindow.Btn_OnStartGameClick", "wait 8");
            Assert.Contains("sound BGMusic: playbgm", said);
            Assert.DoesNotContain("sound SoundSys", said);
        }
    }

    [Fact]
    public void UpgradePriceGrowsByPercentAndTheCapShowsMax()
    {
        using (var play = new Play())
        {
            // At 145 percent the upgrade costs 1000. One click reaches the cap of 150, which shows
            // max and the mask, hides the gold, upgrade and ad controls, and leaves the second row
            // unmasked.
            PlayerPrefs.SetInt("Key_BallRacer_CurSpeedPercent", 145);
            play.Launch();
            LevelUpMessage speed = Play.Get<MainWindow>().levelUpList[0];
            Assert.Equal("1000", speed.levelUpGoldText.text);
            Assert.True(speed.adGo.activeSelf && speed.upGo.activeSelf && !speed.maskGo.activeSelf);
            play.Run("click LevelUpMessage.Btn_OnLevelUpClick");
            Assert.Equal(150, SceneControl.Instance.CurSpeedPercent);
            Assert.True(speed.maxGo.activeSelf && speed.maskGo.activeSelf);
            Assert.False(speed.goldGo.activeSelf || speed.upGo.activeSelf || speed.adGo.activeSelf);
            Assert.False(Play.Get<MainWindow>().levelUpList[1].maskGo.activeSelf);
        }
    }

    [Fact]
    public void SpeedFollowsTheSavedPercentForThePlayerAndTheLevelForOpponents()
    {
        using (var play = new Play())
        {
            // A saved 112 gives the player speed 22, and 130 gives acceleration 13. An opponent on
            // level 3 gets 23 and 11.5. Values are compared to 3 decimals.
            PlayerPrefs.SetInt("Key_BallRacer_CurSpeedPercent", 112);
            PlayerPrefs.SetInt("Key_BallRacer_CurAcceleratedPercent", 130);
            play.Launch(3);
            Assert.Equal(22f, Private(Player.Instance, "curSpeed"), 3);
            Assert.Equal(13f, Private(Player.Instance, "curAccelerated"), 3);
            play.Run("click MainWindow.Btn_OnStartGameClick", "wait 1");
            Player_AI ai = Play.Get<Player_AI>();
            Assert.Equal(23f, Private(ai, "curSpeed"), 3);
            Assert.Equal(11.5f, Private(ai, "curAccelerated"), 3);
        }
    }

    [Fact]
    public void OpponentCountsAreDrawnOncePerInstallWithinEachLevelsRange()
    {
        using (var play = new Play())
        {
            string saved = PlayerPrefs.GetString("Key_BallRacer_AICreateNumber");
            string[] items = saved.TrimEnd(';').Split(';');
            // A fresh install saves counts for levels 1 to 50 in order. Item i, which is level i +
            // 1, lies between min(i / 10 + 2, 6) and min(i / 6 + 3, 9) - 1 under integer division.
            // So level 1 must have 2, level 13 has 3 or 4, and level 50 has 6 to 8.
            Assert.Equal(50, items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                Assert.Equal((i + 1).ToString(), items[i].Split(',')[0]);
                int count = int.Parse(items[i].Split(',')[1]);
                Assert.InRange(count, Math.Min(i / 10 + 2, 6), Math.Min(i / 6 + 3, 9) - 1);
            }
            // Building again with a last argument other than Launch's 7 keeps the saved string.
            Scene.Build(play.Prefs, 0, 99);
            Assert.Equal(saved, PlayerPrefs.GetString("Key_BallRacer_AICreateNumber"));
        }
    }

    [Theory]
    [InlineData(2, 4, new[] { 0, 1, 8, 9 })]
    [InlineData(4, 7, new[] { 0, 1, 2, 3, 4, 10, 11 })]
    [InlineData(5, 5, new[] { 0, 1, 2, 3, 4 })]
    public void OpponentsTakeTheirCountsSpawnPointsAndUniqueNames(int level, int count, int[] points)
    {
        using (var play = new Play())
        {
            // After a 3-second start, opponent i sits at spawn point points[i] in x and z, to 2
            // decimals. For example, level 2 with 4 opponents uses points 0, 1, 8 and 9. Every
            // racer, the player included, has a distinct name.
            play.SetPref("Key_BallRacer_AICreateNumber", level + "," + count + ";");
            play.Launch(level);
            play.Run("click MainWindow.Btn_OnStartGameClick", "wait 3");
            AISpawn spawn = Play.Get<AISpawn>();
            Assert.Equal(count, spawn.transform.childCount);
            for (int i = 0; i < count; i++)
            {
                Vector3 at = spawn.AICreatePos[points[i]].localPosition;
                Vector3 now = spawn.transform.GetChild(i).localPosition;
                Assert.Equal(at.x, now.x, 2);
                Assert.Equal(at.z, now.z, 2);
            }
            var names = GameMgr.Instance._rankDetailList.Select(r => r.name).ToList();
            Assert.Equal(count + 1, names.Distinct().Count());
        }
    }

    /// <summary>
    /// Builds a bare AI racer at a road index and position, with endRank 8 unless given. Setting
    /// the component's name renames its GameObject.
    /// </summary>
    private static RankDetail Racer(string name, int road, Vector3 at, int endRank = 8)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        RankDetail detail = go.AddComponent<RankDetail>();
        detail.name = name;
        detail._type = PlayerType.AI;
        detail._curRoadIndex = road;
        detail.endRank = endRank;
        return detail;
    }

    [Fact]
    public void StandingsFollowTheRoadIndexThenTheDistanceAlongThePiece()
    {
        using (var play = new Play())
        {
            GameMgr mgr = GameMgr.Instance;
            // The expected order shows the rule: road index first, then progress along the piece.
            // That is z on the forward pieces 0 and 2, and x on the right piece 1. So "first" at z
            // 50 leads "front" at z 40, and "right" at x 9 leads "ahead" at x 5. Places are then
            // numbered 1 to 5.
            mgr._rankDetailList.Clear();
            mgr._rankDetailList.Add(Racer("behind", 0, new Vector3(0f, 0f, 30f)));
            mgr._rankDetailList.Add(Racer("ahead", 1, new Vector3(5f, 0f, 35f)));
            mgr._rankDetailList.Add(Racer("front", 2, new Vector3(31f, 0f, 40f)));
            mgr._rankDetailList.Add(Racer("first", 2, new Vector3(30f, 0f, 50f)));
            mgr._rankDetailList.Add(Racer("right", 1, new Vector3(9f, 0f, 34f)));
            mgr.isUpdateRank = true;
            mgr.RankSort();
            Assert.Equal(new[] { "first", "front", "right", "ahead", "behind" }, mgr._rankDetailList.Select(r => r.name));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, mgr._rankDetailList.Select(r => r._rankNum));
        }
    }

    [Fact]
    public void ResultListsFivePlacesWithRewardsAndCreditsOnlyThePlayer()
    {
        using (var play = new Play(4))
        {
            GameMgr mgr = GameMgr.Instance;
            RankDetail me = Player.Instance.GetComponent<RankDetail>();
            me.endRank = 3;
            mgr._rankDetailList.Clear();
            mgr._rankDetailList.Add(me);
            foreach (int place in new[] { 1, 2, 4, 5, 6 }) mgr._rankDetailList.Add(Racer("AI" + place, 4, Vector3.zero, place));
            // AddRank runs once per racer, six in all.
            for (int i = 0; i < 6; i++) mgr.AddRank();
            int gold = GoldMgr.Instance.GetCoin;
            UIMgr.Instance.ShowDlg(UIDlgId.ResultDlg);
            play.Run("wait 1");
            RankItem[] rows = Play.Get<RankGroup>().GetComponentsInChildren<RankItem>();
            // Only five rows are listed, so place 6 is dropped. The player's third-place row shows
            // 40, and only those 40 are credited.
            Assert.Equal(5, rows.Length);
            Assert.Equal(new[] { "AI1", "AI2", "你", "AI4", "AI5" }, rows.Select(r => r.nameText.text));
            Assert.Equal("40", rows[2].awardGoldText.text);
            Assert.Equal(gold + 40, GoldMgr.Instance.GetCoin);
            Assert.Equal("再加把劲吧！", Play.Get<ResultDlg>().titleText.text);
        }
    }
}
