/// <summary>
/// A Page replaces the page before it; a Window opens over the current page.
/// </summary>
public enum UIType
{
    Page,
    Window
}
