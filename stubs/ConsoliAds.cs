// Stand-in for the ConsoliAds ad service: it writes that an interstitial was asked for, and shows
// no ad.
using System;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void ShowInterstitial(int sceneIndex)
    {
        Console.WriteLine("ConsoliAds: interstitial " + sceneIndex + " asked for");
    }
}
