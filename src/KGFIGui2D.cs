/// <summary>
/// A 2D GUI element that renders itself and reports its layer number.
/// </summary>
public interface KGFIGui2D
{
	void RenderGUI();
	int GetLayer();
}
