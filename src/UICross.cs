/// <summary>
/// The screen after the last level; close and Return go back to level select.
/// </summary>
public class UICross : UIGameQuitTimeOut
{
}
