/// <summary>
/// Contract for pool objects, with a single ReleaseObject method that takes no arguments.
/// </summary>
public interface IPoolObject
    {
        void ReleaseObject();
    }
