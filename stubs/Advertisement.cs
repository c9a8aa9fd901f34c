// Stand-in for the Unity Ads service, which can't be reached here: it keeps whether an ad has
// loaded (none until the caller, as the menu scene would, makes one ready) and counts the ads shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;
        public static int shown;

        public static bool IsReady() => ready;

        public static void Show()
        {
            if (ready) shown++;
        }
    }
}
