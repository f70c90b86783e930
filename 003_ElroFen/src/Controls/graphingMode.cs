using System;

namespace ElroFen.Controls
{
	/// <summary>
	/// DatalogGraph.graphMode. mode_Normal, the default, labels only lines whose hovered sample
	/// the search reaches; mode_Mouse labels every line.
	/// </summary>
	public enum graphingMode
	{
		mode_Normal = 0,
		mode_Mouse
	}
}
