/// <summary>
/// A named control that draws itself via Render and reports visibility.
/// </summary>
public interface KGFIControl
{
	void Render();
	string GetName();
	bool IsVisible();
}
