/// <summary>
/// A MenuPanel that adds nothing to its base behaviour.
/// </summary>
public class GooglePlayMenu : MenuPanel
{
}
