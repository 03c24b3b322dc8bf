/// <summary>
/// Holds one reward: type, id, sub-id, amount and box reward kind. The two type fields are public
/// and writable, while ID, SubID and Value are set through the constructor or subclasses.
/// </summary>
public class RewardResult : Nullable{

	public RewardType rewardType = RewardType.None;
	public BoxRewardType boxRewardType = BoxRewardType.None;

	public RewardResult(RewardType type, int id, int subid, float v, BoxRewardType boxRewardType = BoxRewardType.None) {
		this.rewardType = type; 
		this.ID = id;
		this.SubID = subid;
		this.Value = v;
		this.boxRewardType = boxRewardType;
	}

	public int ID { get; protected set; }

	public int SubID { get; protected set; }

	public float Value { get; protected set; }
}
