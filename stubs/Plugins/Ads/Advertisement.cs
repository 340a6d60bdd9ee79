// Stand-in of the ads SDK: no ad network. A shown ad "plays" at once and tells its callback that it
// finished, so the game's reward paths run; isOnline false stands for a device without a connection.
using System;
using UnityEngine;

namespace AdsSdk
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool isOnline = true;

        public static bool IsReady(string placement) => isOnline;

        public static void Show(string placement, Action<ShowResult> resultCallback)
        {
            if (!isOnline)
            {
                resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            Debug.Log("Ad shown: " + placement);
            resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
