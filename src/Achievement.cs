/*
 * Tracks one player's progress on an achievement row as a count, a level that indexes the row's
 * goal list, and a status. AddValue raises the count and sets Complete when a goal is crossed.
 * onReward then pays the current level's reward, advances or resets progress, saves through
 * AchievementManager and refreshes the badge. The dictionary constructor reads the same four keys
 * that getSaveData writes, and the ID lookup needs AchievementTable to be loaded already.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement : Nullable
{
	public enum Status { Complete, Progress, Reward, None }

	// Properties
	public int value { get; protected set; }
	public int level { get; protected set; }

	// Variables
	public AchievementData Data;
	public Status status = Status.None;

	// Constructor
	#region Constructor

	public Achievement( AchievementData data )
	{
		Data = data;
	}

	/// <summary>
	/// Each number is unboxed as long and then narrowed to int, because unboxing a boxed long
	/// straight to int throws InvalidCastException. Data is null when AchievementTable has no row
	/// with that ID.
	/// </summary>
	public Achievement( Dictionary<string, object> dict )
	{
		int id = (int)(long)dict["ID"];
		value = (int)(long)dict["Value"];
		level = (int)(long)dict["Level"];
		status = Util.Parse<Status>( (string)dict["Status"] );
		Data = AchievementTable.GetData( id );
	}

	#endregion

	// Property
	#region Property

	public bool isAllComplete
	{
		get
		{
			// Repeat rows never finish. A Once row finishes only when its last reward has been
			// taken, that is, status is Reward and level has reached MaxLevel. A row of any other
			// tab counts as finished.
			if( Data.Tab == AchievementTab.Repeat )
				return false;
			if( Data.Tab == AchievementTab.Once )
			{
				if( status != Status.Reward || Data.MaxLevel > level )
					return false;
			}
			return true;
		}
	}

	#endregion

	// Public Method
	#region Public Method

	public Dictionary<string, object> getSaveData()
	{
		var dic = new Dictionary<string, object>();
		dic.Add( "ID", Data.id );
		dic.Add( "Value", value );
		dic.Add( "Level", level );
		dic.Add( "Status", status.ToString() );

		return dic;
	}

	// Achievement 처리
	public void AddValue( int v )
	{
		int lastValue = value;
		value += v;	// 값 증가
		// Repeat progress is capped at the current goal, so any surplus past it is dropped.
		if( Data.Tab == AchievementTab.Repeat )
			value = Mathf.Min( value, Data.Goals[ level ] );

		// The goal fires only on the call that crosses it. With goal 100, adding 20 to 90 gives
		// 110 and sets Complete, and later calls from 110 upward do not fire again. Once level is
		// past the last goal, the length check stops any change.
		if( Data.Goals.Length > level && lastValue < Data.Goals[ level ] && value >= Data.Goals[ level ] )
		{
			// Mission 목표달성!
			status = Status.Complete;
			UI_Singleton<BadgeManager>.Instance.UpdateAchievement();
		}
	}

	public int GetGoal()
	{
		return Data.GetGoal( level );
	}

	// 보상 타입은 무엇인지?
	public RewardType GetRewardType()
	{
		return Data.GetRewardType( level );
	}

	// 보상 아이템 번호는 무엇인지?
	public int GetRewardItemId()
	{
		return Data.GetRewardItemId( level );
	}

	// 보상 수량은 얼마인지?
	public int GetRewardItemValue()
	{
		return Data.GetRewardValue( level );
	}

	/// <summary>
	/// Returns false without paying unless status is Complete. A reward type other than the four
	/// handled pays nothing, but the row still advances.
	/// </summary>
	public bool onReward()
	{
		// 현재 보상받을 수 있는 상태인가?
		if( status != Status.Complete )
			return false;

		// 받아라!
		if( GetRewardType() == RewardType.Gold )
		{
			Wealth.Instance.AddGold( GetRewardItemValue() );
		}
		else if( GetRewardType() == RewardType.Diamond )
		{
			Wealth.Instance.AddCash( GetRewardItemValue() );
		}
		else if( GetRewardType() == RewardType.Item )
		{
			DH_Singleton<ItemManager>.Instance.AddItem( GetRewardItemId(), GetRewardItemValue() );
		}
		else if( GetRewardType() == RewardType.TowerTicket )
		{
			Wealth.Instance.AddTowerTicket( GetRewardItemValue() );
		}
	
		// 레벨업!
		if( Data.Tab == AchievementTab.Once )
		{
			level++;

			// 현재값에 따라 다시 상태결정..
			status = Status.Reward;
			// A Once row can chain levels. With goals {100, 500} and value 600, paying level 0
			// moves to level 1, and 600 >= 500 sets Complete again. After the last level,
			// isAllComplete is true, so GetGoal's -1 is never counted as reached.
			if( isAllComplete == false && value >= GetGoal() )
				status = Status.Complete;
		}
		// 처음부터 다시!
		else if( Data.Tab == AchievementTab.Repeat )
		{
			status = Status.Progress;
			// Repeat values are capped at the goal and Complete needs the goal to be reached, so
			// this brings the count back to 0.
			value -= Data.GetGoal( level );
		}

		// 저장
		DH_Singleton<AchievementManager>.Instance.saveAchievements();
		// 배지 갱신
		UI_Singleton<BadgeManager>.Instance.UpdateAchievement();

		return true;
	}

	#endregion
}
