using UnityEngine;

public class TALVOZOGameToolsController : MonoBehaviour
{
    public void Init(TALVOZOGameSceneController controller)
    {
    }

    public void CreateItemList()
    {
    }
}
