/*
 * A named custom GUI panel with header text, icon texture and Render.
 */
using UnityEngine;

public interface KGFICustomGUI
{
	string GetName();
	string GetHeaderName();
	Texture2D GetIcon();
	void Render();
}
