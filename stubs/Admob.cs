// Stand-in for the AdMob plug-in, whose ad service can't be reached here: one instance that keeps
// whether an interstitial is loaded, counts the ones shown and keeps which named banners are up.
using System.Collections.Generic;

namespace admob
{
    public enum AdSize { MediumRectangle }

    public enum AdPosition { BOTTOM_LEFT }

    public class Admob
    {
        static readonly Admob instance = new Admob();

        public bool interstitialReady;
        public int interstitialsShown;
        public readonly HashSet<string> banners = new HashSet<string>();

        public static Admob Instance() => instance;

        public bool isInterstitialReady() => interstitialReady;

        public void loadInterstitial() => interstitialReady = true;

        public void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialsShown++;
            interstitialReady = false;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string name) => banners.Add(name);

        public void removeBanner(string name) => banners.Remove(name);
    }
}
