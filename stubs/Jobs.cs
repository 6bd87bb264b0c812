// Stand-in for Unity's Jobs: JobHandle. Jobs run when scheduled, so a handle has nothing left to wait for.
namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete()
        {
        }
    }
}
