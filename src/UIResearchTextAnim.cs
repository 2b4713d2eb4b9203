using UnityEngine;

public class UIResearchTextAnim : MonoBehaviour {
	public UILabel _lblResearchText;

	float _totalTime;
	float _intervalTime = 0.5f;
	int _totalPointCount = 2; // 最大点数量
	int _currentPointCount;

	bool isActive = false;

	public void ActiveAnim(bool active)
	{
		isActive = active;
	}

	public void Update()
	{
		if(isActive)
		{
			_totalTime += Time.deltaTime;

			if(_totalTime >= _intervalTime)
			{
				_totalTime = 0.0f;
				// The count cycles 0 to 2, so the text shows the base text, then 1, then 2 dots,
				// before it resets.
				if(_currentPointCount == 0)
				{
					_lblResearchText.text = LocalTextManager.SharedTextManager().GetText(97);
				}else
				{
					_lblResearchText.text += ".";
				}

				if(_currentPointCount < _totalPointCount)
				{
					_currentPointCount++;
				}else
				{
					_currentPointCount = 0;
				}
			}
		}
	}
}
