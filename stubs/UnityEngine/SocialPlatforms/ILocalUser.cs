// Stand-in for the Unity engine's social local user interface (UnityEngine.SocialPlatforms.ILocalUser), written for this project.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
