using UnityEngine;

/// <summary>
/// Holds a tool id with the time it was last built.
/// </summary>
public class ResearchLabItemStuct
{
	public int toolID;
	public long lastBuildTime;
}
