/*
 * Holds one view observer for a model, hands that view this model when linked, and has
 * UpdateSprite ask it to redraw.
 */
using UnityEngine;

public class ModelSpriteBase
{
	protected ViewSpriteBase _observer;

	public ModelSpriteBase ()
	{

	}

	public void addObserver(ViewSpriteBase observer){
		_observer = observer;
		observer.setModelSprite (this);
	}
	
	public virtual void UpdateSprite ()
	{
		if(_observer)
		{
			_observer.UpdateSpriteInView ();
		}
	}

	public virtual void Update(float delta){

	}
}
