/*
 * Shows a row of ten star objects for a level. Each UpdateLevel call first hides every star, then
 * turns on stars 1 through lv, so lv 3 lights exactly the first three. Levels of zero or below
 * show none, and levels above ten show all ten. Awake hides all stars so none appear before the
 * first update.
 */
using UnityEngine;

public class BuildingLevelStar : MonoBehaviour
{
	public GameObject		goStarLv1;
	public GameObject		goStarLv2;
	public GameObject		goStarLv3;
	public GameObject		goStarLv4;
	public GameObject		goStarLv5;
	public GameObject		goStarLv6;
	public GameObject		goStarLv7;
	public GameObject		goStarLv8;
	public GameObject		goStarLv9;
	public GameObject		goStarLv10;

	void Awake()
	{
		setAllActive( false );
	}

	public void UpdateLevel( int lv )
	{
		setAllActive( false );

		if( lv >= 1 )
		{
			goStarLv1.SetActive( true );
		}
		if( lv >= 2 )
		{
			goStarLv2.SetActive( true );
		}
		if( lv >= 3 )
		{
			goStarLv3.SetActive( true );
		}
		if( lv >= 4 )
		{
			goStarLv4.SetActive( true );
		}
		if( lv >= 5 )
		{
			goStarLv5.SetActive( true );
		}
		if( lv >= 6 )
		{
			goStarLv6.SetActive( true );
		}
		if( lv >= 7 )
		{
			goStarLv7.SetActive( true );
		}
		if( lv >= 8 )
		{
			goStarLv8.SetActive( true );
		}
		if( lv >= 9 )
		{
			goStarLv9.SetActive( true );
		}
		if( lv >= 10 )
		{
			goStarLv10.SetActive( true );
		}
	}

	/// <summary>
	/// All ten star fields must be assigned, because each one is dereferenced without a check.
	/// </summary>
	private void setAllActive( bool active )
	{
		goStarLv1.SetActive( active );
		goStarLv2.SetActive( active );
		goStarLv3.SetActive( active );
		goStarLv4.SetActive( active );
		goStarLv5.SetActive( active );
		goStarLv6.SetActive( active );
		goStarLv7.SetActive( active );
		goStarLv8.SetActive( active );
		goStarLv9.SetActive( active );
		goStarLv10.SetActive( active );
	}
}
