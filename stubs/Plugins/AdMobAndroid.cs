// Stand-in for the AdMob plug-in, an ad service that can't be had here: there is no banner, so
// destroying it does nothing.
public static class AdMobAndroid
{
	public static void destroyBanner() { }
}
