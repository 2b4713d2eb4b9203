/*
 * Copies an NGUI slider value onto a TTPUIBar with a percentage label, so a value of 0.375 shows
 * as 37%.
 */
using UnityEngine;

public class UIBarSampleController : MonoBehaviour {

	public TTPUIBar bar;
	
	public void btnClick()
	{
	}
	
	public void sliderChange()
	{
		float percent = UIProgressBar.current.value;
		bar.setPercent(percent, (int)(percent*100) + "%");
	}
}
