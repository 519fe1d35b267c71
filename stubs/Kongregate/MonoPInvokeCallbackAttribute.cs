// Stand-in for the Kongregate SDK's MonoPInvokeCallback attribute (Kongregate), written for this project.
using System;

namespace Kongregate
{
    /// <summary>
    /// Marks a static method that native code calls back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
