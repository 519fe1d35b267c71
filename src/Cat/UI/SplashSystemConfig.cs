/*
 * Serializable array of SplashData entries, one per splash graphic.
 */
using System;

namespace Cat.UI
{
    [Serializable]
    public struct SplashSystemConfig
    {
        public SplashData[] SplashDatas;
    }
}
