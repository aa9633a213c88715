// Stand-in for the ConsoliAds ad service, which can't be had here: it shows no ad and only keeps
// what it was asked.
public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public bool bannerHidden;
    public int interstitialsAsked;

    public void HideBanner() => bannerHidden = true;
    public void ShowInterstitial(int sceneIndex) => interstitialsAsked++;
}
