// Stand-in for the Chartboost ads SDK (ChartboostSDK): no rewarded video is ever ready, unless a test's own call
// (Chartboost.TestMakeRewardedVideoReady) makes one ready; showing a ready video completes it.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation { public static readonly CBLocation Default = new CBLocation(); CBLocation() { } }

    public class Chartboost : MonoBehaviour
    {
        static int? readyReward;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        // Stand-in only: a test makes a rewarded video ready, paying this reward when shown.
        public static void TestMakeRewardedVideoReady(int reward) => readyReward = reward;

        public static void setCustomId(string customId) { }
        public static bool hasRewardedVideo(CBLocation location) => readyReward != null;
        public static void cacheRewardedVideo(CBLocation location) { }

        public static void showRewardedVideo(CBLocation location)
        {
            if (readyReward == null) return;
            int reward = readyReward.Value;
            readyReward = null;
            didCompleteRewardedVideo?.Invoke(location, reward);
        }
    }
}
