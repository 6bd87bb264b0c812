// Stand-in for Unity's AOT: MonoPInvokeCallbackAttribute (marks a method handed to native code).
using System;

namespace AOT
{
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
