// Stand-in for the maker's kit progress bar: the part done, 0..1, as the game last set it. The bar's
// drawing is inert.
using UnityEngine;

public class TTPUIBar : MonoBehaviour
{
    public float percent;

    public void setPercent(float percent)
    {
        this.percent = percent;
    }
}
