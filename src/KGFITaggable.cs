/// <summary>
/// Anything that exposes string tags for lookup or filtering.
/// </summary>
public interface KGFITaggable
{
	//Returns a collection of all tags assigned to this interface
	string[] GetTags();
}
