using System.Reflection;

/// <summary>
/// Reads what the code keeps in a private field and shows no other way.
/// </summary>
internal static class TestReflection
{
	internal static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}
}
