// Stand-in for the RMC client's JSON namespace (RMC.JSON): src/SettingPanel.cs and
// src/StoryInfoPanel.cs import it but use none of its members. A C# namespace exists only
// through a type, hence the empty marker below.

namespace RMC.JSON
{
	internal static class NamespaceMarker
	{
	}
}
