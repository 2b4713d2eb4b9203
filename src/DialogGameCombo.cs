using UnityEngine;

/// <summary>
/// The combo popup over the board: "Combo xN", gone after the time given.
/// </summary>
public class DialogGameCombo : MonoBehaviour
{
    public UILabel lblCombo;

    public void Show(int comboCount, float duration)
    {
        lblCombo.text = LocalTextManager.SharedTextManager().GetText(611, comboCount);
        Destroy(gameObject, duration);
    }
}
