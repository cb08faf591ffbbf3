using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    /// <summary>A field that the scene filled, read as the engine's inspector would.</summary>
    public static T Field<T>(this object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
    }
}
