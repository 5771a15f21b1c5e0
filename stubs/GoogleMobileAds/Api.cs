// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no network, no ad; LoadAd
// writes one line to stdout naming the ad unit, size, position and test devices, and Destroy one
// naming the ad unit.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize IABBanner = new AdSize("IABBanner");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        private readonly string name;

        private AdSize(string name) => this.name = name;

        public override string ToString() => name;
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        private readonly List<string> testDevices = new List<string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.testDevices.Add(deviceId);
                return this;
            }

            /// <summary>
            /// Build gives back the one request this builder fills, so a later AddTestDevice still
            /// changes it, whereas the plug-in's Build makes a new request.
            /// </summary>
            public AdRequest Build() => request;
        }

        public override string ToString() => "test devices: " + string.Join(", ", testDevices);
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize adSize;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => (this.adUnitId, this.adSize, this.position) = (adUnitId, adSize, position);

        public void LoadAd(AdRequest request) => Console.WriteLine("Banner ad " + adUnitId + ": " + adSize + " at " + position + ", " + request);

        public void Destroy() => Console.WriteLine("Banner ad " + adUnitId + " destroyed");
    }
}
