/*
 * Bundles a save-or-load flag with the data and both possible completion callbacks for one queued
 * request.
 */
using System;

namespace Cat.SaveLoadSystem
{
    public struct SaveQueueData
    {
        #region Public Fields

        public bool isSave;
        public SaveData data;
        public Action onSaveComplete;
        public Action<SaveData> onLoadComplete;

        #endregion Public Fields
    }
}
