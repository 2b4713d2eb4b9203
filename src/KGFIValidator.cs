/// <summary>
/// Checks an object and returns its findings as a KGFMessageList.
/// </summary>
public interface KGFIValidator
{
	KGFMessageList Validate();
}
