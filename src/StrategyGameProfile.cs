/*
 * Holds the player's saved progress: gold, daily mission progress, accumulated days, hunt days,
 * ad-view count and the current team. Each numeric property setter stores the value and then calls
 * WriteToProtobuf, whose body is empty here. Gold also raises goldRefreshEvent with the change,
 * and AdsCount raises AdsFinishedEvent after the write. CurrentPlayerTeam is saved through
 * PlayerPrefsX under PLAYER_TEAM_KEY. Copy assigns the backing fields directly, so it raises no
 * event and makes no write.
 */
using System;
using UnityEngine;
using ZendaRa;

using ZendaRa.StrategyGameKit;

[Serializable]
public class StrategyGameProfile
{
	public bool testMode;

	public int testMainMissionDay;

	private const string PLAYER_TEAM_KEY = "player_team";

	private const int PLAYER_TEAM_MAX_SIZE = 4;
	/// <summary>
	/// 关卡数。
	/// </summary>
	public int stageIndex;
	/// <summary>
	/// 玩家Id。
	/// </summary>
	public int id;

	[SerializeField]
	private int gold;
    public Action<int> goldRefreshEvent;
	/// <summary>
	/// 日工进度。
	/// </summary>
	[SerializeField]
	private int missionDay;
	/// <summary>
	/// 累计日工进度。
	/// </summary>
	[SerializeField]
	private int accumulatedDay;

	[SerializeField]
	private int huntDay;

	private int adsCount;

    /// <summary>
    /// 当前玩家出战队伍。
    /// </summary>
	[SerializeField]
	private string[] currentPlayerTeam;

	[HideInInspector]
	public Action AdsFinishedEvent;

	
	#region 数据接口

    /// <summary>
    /// 金币数
    /// </summary>
	public int Gold
	{
		get
		{
			return gold;
		}
		set
		{
			// The event receives the change, not the new total. For example, going from 100 to 130
			// passes 30, and going from 100 to 40 passes -60.
			var deltaGold = value - gold;
			gold = value;
            if (goldRefreshEvent != null)
                goldRefreshEvent(deltaGold);
			WriteToProtobuf();
		}
	}

	public int MissionDay
	{
		get
		{
			return missionDay;
		}
		set
		{
			missionDay = value;
			WriteToProtobuf();
		}
	}
	public int AccumulatedDay
	{
		get
		{
			return accumulatedDay;
		}
		set
		{
			accumulatedDay = value;
			WriteToProtobuf();
		}
	}
	public int HuntDay
	{
		get
		{
			return huntDay;
		}
		set
		{
			huntDay = value;
			WriteToProtobuf();
		}
	}
	
	public int AdsCount
	{
		get
		{
			return adsCount;
		}
		set
		{
			adsCount = value;
			WriteToProtobuf();

			// The event fires on every assignment, even when the value is unchanged.
			if(AdsFinishedEvent != null)
			{
                AdsFinishedEvent();
			}
		}
	}
	
	public string[] CurrentPlayerTeam
	{
		get
		{
			return currentPlayerTeam;
		}
		set
		{
			currentPlayerTeam = value;
			PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, currentPlayerTeam);
		}
	}

	#endregion
	
	/// <summary>
	/// Only these six fields are set; stageIndex and currentPlayerTeam keep their current values.
	/// </summary>
	public void Copy(int id,
		int gold, 
		int missionDay , 
		int accumulatedDay, 
		int huntDay, 
		int adsCount)
	{
		this.id = id;
		this.gold = gold;
		this.missionDay = missionDay;
		this.accumulatedDay = accumulatedDay;
		this.adsCount = adsCount;
		this.huntDay = huntDay;
	}
	
	public void Init()
	{

	}
	
	public void ReadFromProtobuf()
	{
	}
	
	public void WriteToProtobuf()
	{

	}
}
