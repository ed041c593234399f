/// <summary>
/// Adds nothing; it opens and closes like any menu panel.
/// </summary>
public class OptionsMenu : MenuPanel
{
}
