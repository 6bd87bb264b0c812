// Stand-in for Unity's Burst package: its attributes (no compiler behind them) and the v128 type jobs take.
using System;

namespace Unity.Burst
{
    public class BurstCompileAttribute : Attribute
    {
        public bool DisableDirectCall { get; set; }
    }

    public class NoAliasAttribute : Attribute
    {
    }
}

namespace Unity.Burst.Intrinsics
{
    public struct v128
    {
    }
}
