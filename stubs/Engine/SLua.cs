// Stand-in for the SLua plug-in: only the attribute that marks a class for Lua.
namespace SLua
{
    public class CustomLuaClassAttribute : System.Attribute { }
}
