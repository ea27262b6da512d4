// Stand-in for the ad SDK: prints what would show. ConsoliAds gives the rate-us and more-apps URLs held
// in its settings (placeholders here).
using System;

public class ConsoliGSSUtills
{
    public static void showAd(int placement)
    {
        Console.WriteLine("ad: interstitial " + placement);
    }

    public static void showBanner()
    {
        Console.WriteLine("ad: banner shown");
    }

    public static void hideBanner()
    {
        Console.WriteLine("ad: banner hidden");
    }

    public static void showExitAd()
    {
        Console.WriteLine("ad: exit ad");
    }
}

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public string rateUsURL = "market://details?id=app.placeholder";
    public string moreFunURL = "market://search?q=pub:placeholder";

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }
}

namespace AppodealAds.Unity.Api
{
}

namespace AppodealAds.Unity.Common
{
}
