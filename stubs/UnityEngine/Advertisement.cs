// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no network, no ad; each Show
// is counted and written to stdout.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int timesShown { get; private set; }

        public static void Show()
        {
            timesShown++;
            Console.WriteLine("Interstitial ad shown (" + timesShown + ")");
        }
    }
}
