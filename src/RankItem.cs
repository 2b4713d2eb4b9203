/*
 * Shows a rank, name, score and optional avatar on one row, writing each UI field only when it is
 * assigned, so a row prefab may leave out any of them.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
    public UILabel lblRank;
    public UILabel lblName;
    public UILabel lblScore;
    public UITexture texAvatar;

    public void Init(int rank, string name, int score, UITexture avatar = null)
    {
        if (lblRank != null)
        {
            lblRank.text = "" + rank;
        }

        if (lblName != null)
        {
            lblName.text = name;
        }

        if (lblScore != null)
        {
            lblScore.text = "" + score;
        }

        // A null avatar leaves the current texture in place.
        if (texAvatar != null && avatar != null)
        {
            texAvatar.mainTexture = avatar.mainTexture;
        }
    }
}
