/*
 * A selectable building icon in the shop grid. Init stores the config and the click callback,
 * shows the name and icon, then picks one of four states: already built (done marker), locked by
 * stage (unlock node, required stage and a gray icon), locked by town hall level (unlock node
 * without the stage text, gray icon), or available. Start hooks the collider's click to
 * onThisClick, which hands this icon to the callback. The owner then uses SetSelected and
 * GetBuildingConfig to track the selection.
 */
using UnityEngine;
using WuZiLianZhu;
using NORDETIAGameKit;

/// <summary>
/// Receives the icon that was clicked.
/// </summary>
public delegate void CbBuildingShopItemIconClick( BuildingShopItemIcon ico );

public class BuildingShopItemIcon : MonoBehaviour
{
	public GameObject				goSelect;
	public GameObject				goUnSelect;
	public UISprite					spriteIcon;
	public UILabel					lblName;
	public GameObject				goCollider;
	public GameObject				goUnlock;
	public UILabel					lblUnlockText;
	public GameObject				goDone;
	public GameObject				goStar;

	private bool					_isSelected;
	private CbBuildingShopItemIconClick						_cbClick;
	private WuZiLianZhu.BuildingConfig						_cfg;
	private object					lblCondition;


	void Start()
	{
		if(goCollider != null)
		{
			UIEventListener.Get(goCollider).onClick 	+= onThisClick;
		}
	}
	
	//can buy
	public void Init( WuZiLianZhu.BuildingConfig cfg, CbBuildingShopItemIconClick cb )
	{
		BuildingType bt					= (BuildingType)cfg.id;
		BuildingConfigBase	baseConfig	= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1 );
		_cfg							= cfg;
		// The NGUI drag component lets drags that start on the icon move the enclosing scroll
		// view.
		goCollider.AddComponent<UIDragScrollView>();

		//lbl
		lblName.text					= cfg.chineseName;
		
		//cb
		_cbClick						= cb;

		//icon
		spriteIcon.spriteName			= cfg.englishName;
		// Reset to white before the lock checks, which gray the icon only when it is locked.
		spriteIcon.color				= Color.white;

		//已有
		if(BuildingOperationHelper.IsExist( cfg.id ) == true)
		{
			goDone.SetActive( true );
			goUnlock.SetActive( false );
			return ;
		}

		//待解锁
		int townhallLv					= GameDataManager.Instance().GetTownHallLevel();
		int stage						= GameDataManager.Instance().GetLastStageId();

		// The stage lock is checked before the town hall lock, so when both are unmet the stage
		// number is what shows.
		if(baseConfig.stage > stage)
		{
			goDone.SetActive( false );
			goUnlock.SetActive( true );
			lblUnlockText.gameObject.SetActive( true );
			goStar.SetActive( true );
			
			lblUnlockText.text			= ""+baseConfig.stage;

			//icon color
			spriteIcon.color			= Color.gray;
		}
		else if(baseConfig.townHallLevel > townhallLv)
		{
			goDone.SetActive( false );
			goUnlock.SetActive( true );
			lblUnlockText.gameObject.SetActive( false );
			goStar.SetActive( false );

			spriteIcon.color			= Color.gray;
		}
		else
		{
			goDone.SetActive( false );
			goUnlock.SetActive( false );
		}
	}

	public void onThisClick( GameObject go )
	{
		if(_cbClick != null)
		{
			_cbClick( this );
		}
	}

	/// <summary>
	/// Exactly one of the selected and unselected objects is active.
	/// </summary>
	public void SetSelected( bool isSelected )
	{
		_isSelected = isSelected;

		if(_isSelected == true)
		{
			goSelect.SetActive( true );
			goUnSelect.SetActive( false );
		}
		else
		{
			goSelect.SetActive( false );
			goUnSelect.SetActive( true );
		}
	}

	public BuildingConfig GetBuildingConfig()
	{
		return _cfg;
	}
}
