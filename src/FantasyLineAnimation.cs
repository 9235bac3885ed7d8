/// <summary>
/// A line animation of its own type, so one object can carry several (GameSAnimCtrl2's box).
/// </summary>
public class FantasyLineAnimation : LineAnimation
{
}
