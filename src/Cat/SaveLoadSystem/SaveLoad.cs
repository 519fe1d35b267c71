using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Cat.SaveLoadSystem
{
    /// <summary>
    /// Queues saves and loads and works off one of them per RunUpdate. The save is one JSON file in
    /// the persistent data folder.
    /// </summary>
    public class SaveLoad : ISaveLoad, IPlatformSaveLoadHandler
    {
        private const string SaveFileName = "savedata.json";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

        private readonly Queue<SaveQueueData> queue = new Queue<SaveQueueData>();

        private static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
        }

        public bool IsBusy()
        {
            return queue.Count > 0;
        }

        public void Save(SaveData saveData, Action onComplete)
        {
            queue.Enqueue(new SaveQueueData { isSave = true, data = saveData, onSaveComplete = onComplete });
        }

        public void Load(Action<SaveData> onComplete)
        {
            queue.Enqueue(new SaveQueueData { isSave = false, onLoadComplete = onComplete });
        }

        public void RunUpdate()
        {
            if (queue.Count == 0)
            {
                return;
            }

            SaveQueueData work = queue.Dequeue();
            if (work.isSave)
            {
                // A missing save (null) has nothing to write, but still completes.
                if (work.data != null)
                {
                    File.WriteAllText(SavePath, JsonSerializer.Serialize(work.data, JsonOptions));
                }
                if (work.onSaveComplete != null)
                {
                    work.onSaveComplete();
                }
            }
            else
            {
                // No file yet loads as no save (null).
                SaveData data = File.Exists(SavePath) ? JsonSerializer.Deserialize<SaveData>(File.ReadAllText(SavePath), JsonOptions) : null;
                if (work.onLoadComplete != null)
                {
                    work.onLoadComplete(data);
                }
            }
        }
    }
}
