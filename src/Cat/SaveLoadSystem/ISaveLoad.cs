/*
 * Callback-based save and load contract with a separate RunUpdate hook.
 */
using System;

namespace Cat.SaveLoadSystem
{
    public interface ISaveLoad
    {
		void RunUpdate();
		void Save(SaveData saveData, Action onComplete);
		void Load(Action<SaveData> onComplete);
	}
}
