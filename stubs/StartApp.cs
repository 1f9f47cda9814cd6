// Stand-in for the StartApp ad SDK: no ad is served here; a loaded exit ad is shown once, on the back key.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void loadAd()
        {
            loaded = true;
            Application.Log.Add("startapp ad loaded");
        }

        public static bool onBackPressed(string gameObjectName)
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            Application.Log.Add("startapp ad shown");
            return true;
        }
    }
}
