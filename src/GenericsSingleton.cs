/// <summary>
/// Keeps one eagerly created instance per type. PurgeInstance swaps in a fresh instance rather than
/// clearing it, so Singleton never returns null.
/// </summary>
public class GenericsSingleton<T> where T : new()
{
    internal static T _instance = new T();

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static T Singleton()
    {
        if (_instance == null)
            _instance = new T();
        return _instance;
    }

    /// <summary>
    /// 消毁单件
    /// </summary>
    public static void PurgeInstance()
    {
        _instance = new T();
    }
}
