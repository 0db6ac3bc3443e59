/*
 * Exercises support pieces on their own: window mounting, character spacing, the event dictionary
 * and the Params factory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SupportTests
{
    [Fact]
    public void ChangeWindowsCreatesTheWindowFromItsPrefabAndShowsOnlyIt()
    {
        using (var play = new Play())
        {
            // Changing to MainWindow instantiates its prefab as the mount's only child, active at
            // the local origin. Mounting the window again prints "Mainis mount".
            play.Run("click UIWindowMount.ChangeWindows Main MainWindow");
            UIWindowMount mount = Play.Get<UIWindowMount>();
            Assert.Equal(1, mount.transform.childCount);
            Transform window = mount.transform.GetChild(0);
            Assert.Equal("MainWindow(Clone)", window.name);
            Assert.True(window.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, window.localPosition);
            Assert.Contains("Mainis mount", play.Output("click UIWindowMount.Mount Main MainWindow"));
        }
    }

    [Fact]
    public void TextSpacingMovesEachCharacterAfterTheFirst()
    {
        using (var play = new Play())
        {
            Text label = Play.Get<MainWindow>().showText;
            string said = play.Output("mesh FreeGiftButton/Label");
            Assert.Contains("x = 0", said);
            Vector3[] at = label.characterPositions;
            // Each character moves by CharWidth plus 2, so character 3 sits at 3 * (CharWidth + 2)
            // and the first stays at x = 0.
            for (int i = 1; i < at.Length; i++) Assert.Equal(i * (Text.CharWidth + 2f), at[i].x, 3);
        }
    }

    [Fact]
    public void EventDictionaryRunsRemovesAndReplacesHandlers()
    {
        var calls = new List<string>();
        var events = EventDictionary<EventCode, bool>.Create();
        Action<bool> a = ok => calls.Add("a" + ok);
        Action<bool> b = ok => calls.Add("b" + ok);
        // Handlers run in registration order. Removing one leaves the rest, and removing the last
        // makes Execute do nothing.
        events.RegistEvent(EventCode.revive, a);
        events.RegistEvent(EventCode.revive, b);
        events.Execute(EventCode.revive, true);
        events.RemoveEvent(EventCode.revive, a);
        events.Execute(EventCode.revive, false);
        events.RemoveEvent(EventCode.revive, b);
        events.Execute(EventCode.revive, true);
        Assert.Equal(new[] { "aTrue", "bTrue", "bFalse" }, calls);

        calls.Clear();
        Action<bool> again = null;
        // A handler that re-registers itself while ExecuteAndRemove runs stays registered for the
        // next call. RegistEventSingle then replaces it, and Clear drops every handler.
        again = ok => { calls.Add("again"); events.RegistEvent(EventCode.freeGold, again); };
        events.RegistEvent(EventCode.freeGold, again);
        events.ExecuteAndRemove(EventCode.freeGold, true);
        events.ExecuteAndRemove(EventCode.freeGold, true);
        events.RegistEventSingle(EventCode.freeGold, a);
        events.Execute(EventCode.freeGold, true);
        events.Clear();
        events.Execute(EventCode.freeGold, true);
        Assert.Equal(new[] { "again", "again", "aTrue" }, calls);
    }

    [Fact]
    public void ParamsBoxByStaticTypeAndRefuseTheWrongGetter()
    {
        // The overload is chosen by static type, so a boxed int gives Param_object. Calling a
        // getter for a type the param does not hold throws NotImplementedException.
        Params.Params sprite = Params.Factory.Create(new Sprite("icon"));
        Assert.Equal("icon", sprite.GetSprite().name);
        Assert.Equal(3, Params.Factory.Create(3).GetInt());
        object boxed = 3;
        Assert.IsType<Params.Param_object>(Params.Factory.Create(boxed));
        Assert.Throws<NotImplementedException>(() => Params.Factory.Create(3).GetBool());
    }
}
