/*
 * Base for map sprite views: holds the model given to setModelSprite and the clickable flag, with
 * UpdateSpriteInView as an empty hook that subclasses override to refresh from the model.
 */
using WuZiLianZhu;
using UnityEngine;

public class ViewSpriteBase : MonoBehaviour
{
    protected BuildingClickDelegate clickCallback;

    protected ModelSpriteBase _model;
    protected bool _isClickable;



    protected void Start()
    {
    }

    public ModelSpriteBase GetModel()
    {
        return this._model;
    }

    public void setModelSprite(ModelSpriteBase model)
    {
        this._model = model;
    }

    public virtual void UpdateSpriteInView()
    {
    }
}
