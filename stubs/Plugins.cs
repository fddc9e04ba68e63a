// Stand-ins for the phone's services and the audio and touch plug-ins. None of them can run here;
// each prints one line for what a player would see or hear.
using System;
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the AudioController plug-in: prints each sound or music that plays at a volume above 0.
public static class AudioController
{
    static Dictionary<string, float> _volumes = new Dictionary<string, float>();

    static float Volume(string category)
    {
        float v;
        return _volumes.TryGetValue(category, out v) ? v : 1f;
    }

    public static void Play(string audioID)
    {
        if (Volume("Sound") > 0) Console.WriteLine("[sound] " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        if (Volume("Music") > 0) Console.WriteLine("[music] " + audioID);
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        _volumes[name] = volume;
        Console.WriteLine("[volume] " + name + " " + volume);
    }
}

// Stand-in for the EasyTouch plug-in: the host raises a touch for each tap.
public class Gesture
{
    public Vector3 position;
}

public static class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public static event TouchStartHandler On_TouchStart;

    public static void RaiseTouchStart(Vector3 position)
    {
        if (On_TouchStart != null) Engine.Run(() => On_TouchStart(new Gesture { position = position }));
    }
}

// Stand-in for the UniRate plug-in: the rate prompt is printed; nobody answers it here.
public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();
    public delegate void OnUserAttemptToRateDelegate();
    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    public void PromptIfNetworkAvailable() { Console.WriteLine("[rate] Rate this game?"); }
}

// Stand-in for the native message box plug-in: prints the popup.
public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        Console.WriteLine("[popup] " + title + ": " + message);
    }
}

// Stand-in for the phone's app store: there is none here, so every purchase answers unpaid.
// Only a test's own call sets Paid.
public static class AppStore
{
    public static bool Paid;

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        Console.WriteLine("[store] " + productId + (Paid ? ": paid" : ": not paid"));
        onResult(productId, Paid);
    }
}

namespace Heyzap
{
    // Stand-in for the Heyzap ad service: a fetch readies one ad, showing it uses it up.
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { Console.WriteLine("[ad] ads started"); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static bool _ready;
        static AdDisplayListener _listener;

        public static void Fetch()
        {
            _ready = true;
            Console.WriteLine("[ad] rewarded video fetched");
        }

        public static bool IsAvailable() { return _ready; }

        public static void SetDisplayListener(AdDisplayListener listener) { _listener = listener; }

        // The player watches the video to its end.
        public static void Show()
        {
            if (!_ready) return;
            _ready = false;
            Console.WriteLine("[ad] rewarded video shown");
            if (_listener != null) _listener("incentivized_result_complete", "");
        }
    }

    public static class HZInterstitialAd
    {
        public static void Fetch() { Console.WriteLine("[ad] full-screen ad fetched"); }
        public static void Show() { Console.WriteLine("[ad] full-screen ad shown"); }
    }
}

namespace Facebook.Unity
{
    // Stand-in for the Facebook SDK: initialises at once and prints the app events.
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] initialised");
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("[facebook] app activated"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null)
        {
            Console.WriteLine("[facebook] event " + logEvent + " " + valueToSum);
        }
    }
}

namespace GooglePlayGames
{
    // Stand-in for Play Games: the local player signs in; the leaderboard is printed.
    public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
    {
        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("[leaderboard] shown: " + leaderboardId); }
    }
}
