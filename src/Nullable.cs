/// <summary>
/// Lets an instance be tested as a bool: true when non-null.
/// </summary>
public class Nullable
{
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}
