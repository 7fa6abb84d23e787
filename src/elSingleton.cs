/// <summary>
/// Lazily creates a single T with its parameterless constructor on the first Instance read, then
/// returns that same object on every later read.
/// </summary>
public class elSingleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
