// Stand-in for the TJAP ad SDK (TJAP and ADCallBack, global namespace), written from the calls in
// src/Demo.cs. No ad is shown: each call logs a line to TJAP.log and answers through the handlers
// of the ADCallBack it was given.
using System;
using System.Collections.Generic;

public class TJAP
{
    public enum INITSTATE { InitSuccess, InitFail }
    public enum ADSTATE { onADExposure, onADClosed, onADComplete, onADIncomplete }

    static TJAP instance;

    public static string log = string.Empty;

    /// <summary>
    /// The shown banner's callbacks, told onADClosed by CloseBanner.
    /// </summary>
    ADCallBack banner;

    public static TJAP Instance
    {
        get { return instance ?? (instance = new TJAP()); }
    }

    public void Init(string appKey, ADCallBack callback)
    {
        Log("Init " + appKey + ": success");
        callback.Invoke(INITSTATE.InitSuccess);
    }

    public void ShowSplash(ADCallBack callback)
    {
        Log("ShowSplash: shown and closed");
        callback.Invoke(ADSTATE.onADExposure);
        callback.Invoke(ADSTATE.onADClosed);
    }

    public void ShowBanner(ADCallBack callback)
    {
        Log("ShowBanner: shown");
        banner = callback;
        callback.Invoke(ADSTATE.onADExposure);
    }

    public void CloseBanner()
    {
        Log("CloseBanner");
        ADCallBack callback = banner;
        banner = null;
        if (callback != null) callback.Invoke(ADSTATE.onADClosed);
    }

    public void ShowInsert(ADCallBack callback)
    {
        Log("ShowInsert: shown and closed");
        callback.Invoke(ADSTATE.onADExposure);
        callback.Invoke(ADSTATE.onADClosed);
    }

    public bool IsInsertReady()
    {
        Log("IsInsertReady: true");
        return true;
    }

    public void ShowIncentVideo(ADCallBack callback)
    {
        Log("ShowIncentVideo: watched to the end");
        callback.Invoke(ADSTATE.onADExposure);
        callback.Invoke(ADSTATE.onADComplete);
        callback.Invoke(ADSTATE.onADClosed);
    }

    public bool isIncentVideoReady()
    {
        Log("isIncentVideoReady: true");
        return true;
    }

    /// <summary>
    /// Only logs: the process is not ended.
    /// </summary>
    public void QuitGame()
    {
        Log("QuitGame");
    }

    static void Log(string line)
    {
        log += line + "\n";
    }
}

/// <summary>
/// Handlers for the states (TJAP.INITSTATE or TJAP.ADSTATE) one TJAP call may answer.
/// </summary>
public class ADCallBack
{
    readonly Dictionary<Enum, Action> handlers = new Dictionary<Enum, Action>();

    public void Add(Enum state, Action handler)
    {
        Action previous;
        handlers.TryGetValue(state, out previous);
        handlers[state] = previous + handler;
    }

    internal void Invoke(Enum state)
    {
        Action handler;
        if (handlers.TryGetValue(state, out handler)) handler();
    }
}
