using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void NewPlayerFinishesTheGuideLevelAndReturnsAtLevelTwo()
    {
        using (var play = new Play())
        {
            play.FollowGuide();
            Play.Until(() => Play.Shown("PassDlg"));
            Assert.Equal("第1名", Play.Get<PassDlg>().nameText.text);
            Play.Until(() => Play.Shown("ResultDlg"), 10);
            play.Run("click GuideDlg.Btn_OnFinishGuideClick", "wait 1");
            Assert.Contains("Name: 你", play.Output("show"));
            play.Run("click ResultDlg.Btn_OnReturnClick");
            Assert.True(Play.Shown("MainWindow"));
            Assert.Equal(2, SceneControl.Instance.CurLevel);
            Assert.True(GoldMgr.Instance.GetCoin > 100);
        }
    }
}
