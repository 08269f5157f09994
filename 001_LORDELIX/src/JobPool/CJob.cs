namespace LORDELIX.JobPool
{
    /// <summary>
    /// One queued job of a CJobPool, carrying the object to work on.
    /// </summary>
    public class CJob<T>
    {
        public CJob(T data) { Data = data; }

        public T Data { get; private set; }
    }
}
