/*
 * Tracks whether the current level runs as a tutorial and counts guide steps, pausing or resuming
 * play through Time.timeScale. LoadingGameState resets the step to 0 and chooses Guide only for
 * level 1. GuideOver resumes time and returns to Normal.
 */
using UnityEngine;

public class GuideMgr  {

    private static GuideMgr _instance;
    private GameState _state;
    private int _step;

    public GuideMgr()
    {

    }

    public static GuideMgr Instance
    {
        get
        {
            if(_instance == null) _instance = new GuideMgr();
            return _instance;
        }
    }

    public GameState State
    {
        get
        {
            return _state;
        }
    }

    public int Step
    {
        get
        {
            return _step;
        }
    }

    public bool AddStep ()
    {
        ++_step;
        return false;
    }

    public void LoadingGameState (int _curlevel)
    {
        _step = 0;
        if(_curlevel==1)
            _state = GameState.Guide;
        else
            _state = GameState.Normal;
    }

    public void GuideNormalOperation()
    {
        Time.timeScale = 1;
    }

    public void GuideViolationOperation()
    {
        // A timeScale of 0 freezes time-scaled updates until GuideNormalOperation or GuideOver
        // sets it back to 1.
        Time.timeScale = 0;
    }

    public void GuideOver()
    {
        Time.timeScale = 1;
        _state = GameState.Normal;
    }

}
