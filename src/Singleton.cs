using System;

/// <summary>
/// Represents the generic singleton.
/// </summary>
/// <typeparam name="T"> </typeparam>
public abstract class Singleton<T> where T : class, new()
{
    private static T s_instance;
    private static Object s_lock;

    static Singleton()
    {
        s_lock = new object();
    }
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static T Instance
    {
        get {
            // The outer test skips locking once T exists; the inner test stops two threads that
            // both passed it from each constructing T.
            if (s_instance == null) {
                lock (s_lock) {
                    if (s_instance == null) {
                        s_instance = new T();
                    }
                }
            }
            return s_instance;
        }
    }
}
