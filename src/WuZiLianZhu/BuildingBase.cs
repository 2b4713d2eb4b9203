/*
 * Holds the state every map building shares: level, config, a resource dictionary, and countdowns
 * in seconds for a first and second output and for an upgrade. Update(deltaTime) either runs the
 * upgrade countdown and drives the SpriteBuildingBase3D observer, or counts the outputs down and
 * flags them ready, tracking stamina unit by unit on the first output. Saved DateTime tick values
 * become remaining seconds through SetLastClickTime, SetSecondLastClickTime and
 * SetStartUpgradeTime. Subclass constructors set _type, config, intervals and dicResource after
 * this constructor runs, and the upgrade paths need _observer to be a SpriteBuildingBase3D.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace WuZiLianZhu{
	public class BuildingBase : SpaceHolder {
		public int _currentLv;	
		
		public float _buildingSize;

		
		public float _resourceOutputInterval;
		public float _resourceOutputInterval_second;
		/// <summary>
		/// DateTime ticks of the last first-output reset; SetLastClickTime turns them into
		/// _remainTime.
		/// </summary>
		public long _lastTimeClick;
		public long _lastTimeClick_second;
		/// <summary>
		/// Seconds until the first output is ready; held at 0 once it is.
		/// </summary>
		public float _remainTime;
		public float _remainTime_second;
		
		public float _totalUpgradeTime;
		/// <summary>
		/// DateTime ticks when the current upgrade began; 0 means no upgrade.
		/// </summary>
		public long _startUpgradeTime;
		public float _remainUpgradeTime;

		public bool _hasResourceToGet;
		public bool _hasResourceToGet_second;
		public BuildingState _currentState;
		
		public BuildingType _type;
		
		//体力计算
		public bool _hasStaminaToGet;
		/// <summary>
		/// Seconds per stamina unit: the output interval divided by the stamina amount.
		/// </summary>
		public float _staminaUnitTotalTime;
		public float _staminaUnitRemainTime;
		public int _totalStamina;
		public int _currentStamina;//当前已产生的体力
		
		private BuildingConfigBase _config;
		
		protected Dictionary<int, int> dicResource;
		
		public BuildingBase(int size, int pos):this(size, pos, 1){}
	
		/// <summary>
		/// Interval fields are still 0 here, so _remainTime starts at 0 until a subclass
		/// constructor resets it from its config.
		/// </summary>
		public BuildingBase(int size, int pos, int level, long startTime=0):base(size, pos){
			
			_buildingSize = size;
			_currentLv = level;
			_currentState = BuildingState.NORMAL;
			_lastTimeClick = DateTime.Now.Ticks;
			_remainTime = _resourceOutputInterval;
			_remainTime_second = _resourceOutputInterval_second;
			_startUpgradeTime = startTime;
		}	
		
		public BuildingConfigBase GetConfig(){
			return _config;
		}
		
		public void SetConfig(BuildingConfigBase config){
			_config = config;
		}
		
		/// <summary>
		/// Example: interval 3600 s and a click 600 s ago leave 3000 s; a click over 3600 s ago
		/// leaves a negative value, and the next Update flags the output ready. A zero interval
		/// stores the time only.
		/// </summary>
		public void SetLastClickTime(long time){
			_lastTimeClick = time;
			if(_resourceOutputInterval == 0) return;
			DateTime dt = new DateTime(time);
			TimeSpan ts = DateTime.Now - dt;
			_remainTime = _resourceOutputInterval - (float)ts.TotalSeconds;	
		}
		
		public void SetSecondLastClickTime(long time){
			_lastTimeClick_second = time;
			if(_resourceOutputInterval_second == 0) return;
			DateTime dt = new DateTime(time);
			TimeSpan ts = DateTime.Now - dt;
			_remainTime_second = _resourceOutputInterval_second - (float)ts.TotalSeconds;	
		}
		
		public Dictionary<int, int> GetResource(){
			return dicResource;
		}
		
		/// <summary>
		/// Clears both the output and stamina ready flags, restarts the first countdown from now
		/// and redraws.
		/// </summary>
		public void ResetProduceResource(){
			_hasResourceToGet = false;
			_hasStaminaToGet = false;
			_remainTime = _resourceOutputInterval;
			_lastTimeClick = DateTime.Now.Ticks;
			_observer.UpdateSpriteInView();
		}
		
		
		public void ResetSecondProduceResource(){
			_hasResourceToGet_second = false;
			_remainTime_second = _resourceOutputInterval_second;
			_lastTimeClick_second = DateTime.Now.Ticks;
			_observer.UpdateSpriteInView();
		}
		
		public override void Update(float deltaTime){
			// An upgrade in progress pauses output counting; when its time runs out the sprite
			// builds its upgrade object.
			if(_currentState == BuildingState.UPGRADE_IN_PROGRESS){
				_remainUpgradeTime -= deltaTime;
				if(_remainUpgradeTime <= 0){
					_currentState = BuildingState.UPGRADE_IN_FINISH;
					SpriteBuildingBase3D sprite3d = ((SpriteBuildingBase3D)_observer);
					sprite3d.InitUpgradeObject(this);
				}else{
					SpriteBuildingBase3D sprite3d = ((SpriteBuildingBase3D)_observer);
					sprite3d.UpdateUpgradeTime(this);
				}
				
			}else{
				// Counting stops while an output waits to be collected, and a zero interval means
				// no output.
				if(!_hasResourceToGet && _resourceOutputInterval != 0){
					_remainTime -= deltaTime;
					if(_remainTime <= 0){
						_hasResourceToGet = true;
						_remainTime = 0;
						_observer.UpdateSpriteInView();
					}
					// Example: interval 3600 s and 6 stamina give 600 s per unit; with 1500 s
					// left, 2100 s have passed, so 3 units exist and 300 s remain in the current
					// one. The first unit sets the stamina flag and redraws once.
					foreach(KeyValuePair<int, int> kv in dicResource){
						if(kv.Key == (int)TALVOZOResourceType.Stamina && kv.Value >0){
							_totalStamina = kv.Value;
							_staminaUnitTotalTime = _resourceOutputInterval/_totalStamina;
							_staminaUnitRemainTime = _remainTime % _staminaUnitTotalTime;
							_currentStamina = Mathf.FloorToInt((_resourceOutputInterval-_remainTime)/_staminaUnitTotalTime);
							if(_currentStamina > 0 && !_hasStaminaToGet){
								_hasStaminaToGet = true;
								_observer.UpdateSpriteInView();
								break;
							}
						}
					}
				}
				// Second output: same countdown, no stamina tracking.
				if(!_hasResourceToGet_second && _resourceOutputInterval_second != 0){
					_remainTime_second -= deltaTime;
					if(_remainTime_second <= 0){
						_hasResourceToGet_second = true;
						_remainTime_second = 0;
						_observer.UpdateSpriteInView();
					}
				}
			}
		}
		
		
		public bool HasStaminaResource(){
			foreach(KeyValuePair<int, int> kv in dicResource){	
				if(kv.Key == (int)TALVOZOResourceType.Stamina && kv.Value >0){
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Stamping now puts the building in UPGRADE_IN_PROGRESS when its upgrade time is nonzero.
		/// </summary>
		public void StartNewUpgrade(){
			SetStartUpgradeTime(DateTime.Now.Ticks);
			SpriteBuildingBase3D sprite3d = ((SpriteBuildingBase3D)_observer);
			sprite3d.InitUpgradeObject(this);
		}
		
		/// <summary>
		/// Zero upgrade time returns before any state change. Example: 600 s total started 700 s
		/// ago gives -100, clamped to 0 with UPGRADE_IN_FINISH; started 100 s ago leaves 500 s in
		/// progress.
		/// </summary>
		public void SetStartUpgradeTime(long time){
			_startUpgradeTime = time;
			if(_totalUpgradeTime == 0f) return;
			if(_startUpgradeTime == 0){
				//无升级中
				_currentState = BuildingState.NORMAL;
				return;
			}
			DateTime dt = new DateTime(_startUpgradeTime);
			TimeSpan ts = DateTime.Now - dt;
			_remainUpgradeTime = _totalUpgradeTime - (float)ts.TotalSeconds;	
			
			if(_remainUpgradeTime < 0){
				_remainUpgradeTime = 0;
				_currentState = BuildingState.UPGRADE_IN_FINISH;
			}else{
				_currentState = BuildingState.UPGRADE_IN_PROGRESS;
			}
		}
		
		/// <summary>
		/// Below the top level it raises the level and reloads config, intervals and upgrade time,
		/// rewriting one resource amount: gold if the new config outputs gold, else stamina. Either
		/// way it ends the upgrade, restarts the first countdown and grants expAdd from the config
		/// now held.
		/// </summary>
		public virtual void UpgradeDone(){
			if(!IsMaxLevel()){
				_currentLv += 1;
				_config = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_type, _currentLv);
				_resourceOutputInterval = _config.outputInterval;
				_resourceOutputInterval_second = _config.secondOutputInterval;
				_totalUpgradeTime = _config.buildTotalTime;
				if(_config.goldOutput > 0){
					dicResource[(int)TALVOZOResourceType.Golds] = _config.goldOutput;
				}else if(_config.staminaOutPut > 0){
					dicResource[(int)TALVOZOResourceType.Stamina] = _config.staminaOutPut;
				}
				
				UpdateSprite();
			}
			_currentState = BuildingState.NORMAL;
			_startUpgradeTime = 0;
			SetLastClickTime(DateTime.Now.Ticks);
			SpriteBuildingBase3D sprite3d = ((SpriteBuildingBase3D)_observer);
			sprite3d.UpgradeBuilding();
			
			GameDataManager.Instance().AddExp(_config.expAdd);
		}
				

		
		/// <summary>
		/// Top level means the config manager returns no config for the next level.
		/// </summary>
		public virtual bool IsMaxLevel(){
			BuildingConfigBase config = null;
			config = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_type, _currentLv+1);
	
			if(config == null){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// Checks run in order: upgrade state, next-level config, gold, gems, fragment A, fragment
		/// B, stage, rainbow, wing, town hall level; the first failure returns false with title and
		/// text set. A missing next-level config returns false with no message.
		/// </summary>
		public virtual bool CanUpgrade(ref DataLogicResult result){
			result = new DataLogicResult();
			
			if(_currentState == BuildingState.UPGRADE_IN_PROGRESS || _currentState == BuildingState.UPGRADE_IN_FINISH){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(42);
				result.messageText = LocalTextManager.SharedTextManager().GetText(43);
				result.isSuccess = false;	
				return false;
			}

			BuildingConfigBase buildingNextLvConfig = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(_type, _currentLv+1);
			if(buildingNextLvConfig == null){
				return false;
			}
			int goldCost = buildingNextLvConfig.goldCost;
			int gemCost = buildingNextLvConfig.gemCost;
			
			int stageCondition = buildingNextLvConfig.stage;
			int rainbowCondition = buildingNextLvConfig.hardStage;
			int wingCondition = buildingNextLvConfig.suerStarStage;
			int townHallCondition = buildingNextLvConfig.townHallLevel;
			// Counts are uint and costs int; C# compares them as long, so a negative cost never
			// fails.
			uint currentGoldCount = GameDataManager.Instance().GetGold();
			uint currentGemCount = GameDataManager.Instance().GetGem();
			uint currentFragmentACount = GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)(buildingNextLvConfig.fragmentAType));
			uint currentFragmentBCount = GameDataManager.Instance().GetItemCount((TALVOZOGameItemType)(buildingNextLvConfig.fragmentBType));
			int currentStage = GameDataManager.Instance().GetLastStageId()-1;
			int currentRainbow = GameDataManager.Instance().GetRainbowCount();
			int currentWing = GameDataManager.Instance().GetWingCount();
			int currentTownHallLv = GameDataManager.Instance().GetTownHallLevel();
			
			if(currentGoldCount < goldCost){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(1);
				result.messageText = LocalTextManager.SharedTextManager().GetText(2, goldCost.ToString(), currentGoldCount.ToString());
				result.isSuccess = false;	
				return false;
			}
			
			if(currentGemCount < gemCost){
				//宝石不够
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(36);
				result.messageText = LocalTextManager.SharedTextManager().GetText(37, gemCost.ToString(), currentGemCount.ToString());
				result.isSuccess = false;	
				return false;
			}
			
			if(currentFragmentACount < buildingNextLvConfig.fragmentACost){
				//碎片A不够
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(106);
				result.messageText = LocalTextManager.SharedTextManager().GetText(37, gemCost.ToString(), currentGemCount.ToString());
				TALVOZOGameItem gameItem = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)(buildingNextLvConfig.fragmentAType));
				// The fragment message names the item in Chinese or English by the language
				// option.
				if(GameDataManager.Instance().OptionData.GetLanguageType() == LanguageType.Chinese){
					result.messageText = LocalTextManager.SharedTextManager().GetText(107, gameItem._chineseName.ToString());
				}else{
					result.messageText = LocalTextManager.SharedTextManager().GetText(107, gameItem._englishName.ToString());
				}
				result.isSuccess = false;	
				return false;
			}
			
			if(currentFragmentBCount < buildingNextLvConfig.fragmentBCost){
				//碎片B不够
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(106);
				result.messageText = LocalTextManager.SharedTextManager().GetText(37, gemCost.ToString(), currentGemCount.ToString());
				TALVOZOGameItem gameItem = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)(buildingNextLvConfig.fragmentBType));
				if(GameDataManager.Instance().OptionData.GetLanguageType() == LanguageType.Chinese){
					result.messageText = LocalTextManager.SharedTextManager().GetText(107, gameItem._chineseName.ToString());
				}else{
					result.messageText = LocalTextManager.SharedTextManager().GetText(107, gameItem._englishName.ToString());
				}
				result.isSuccess = false;	
				return false;
			}
			
			if(currentStage < stageCondition){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(38);
				result.messageText = LocalTextManager.SharedTextManager().GetText(39, stageCondition.ToString(), currentStage.ToString());
				result.isSuccess = false;	
				return false;
			}
			if(currentRainbow < rainbowCondition){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(38);
				result.messageText = LocalTextManager.SharedTextManager().GetText(142, rainbowCondition.ToString(), currentRainbow.ToString());
				result.isSuccess = false;	
				return false;
			}
			
			if(currentWing < wingCondition){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(38);
				result.messageText = LocalTextManager.SharedTextManager().GetText(143, wingCondition.ToString(), currentWing.ToString());
				result.isSuccess = false;	
				return false;
			}
			
			if(currentTownHallLv < townHallCondition){
				result.messageTitle = LocalTextManager.SharedTextManager().GetText(40);
				result.messageText = LocalTextManager.SharedTextManager().GetText(41, townHallCondition.ToString(), currentTownHallLv.ToString());
				result.isSuccess = false;	
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Same checks, with the message discarded.
		/// </summary>
		public virtual bool CanUpgrade()
		{
			DataLogicResult result = new DataLogicResult();
			return CanUpgrade(ref result);
		}
	}

}
