/// <summary>
/// Holds a purchase's reward type, id and amount, set by the constructor; only subclasses can
/// change them.
/// </summary>
public class PurchaseResult : Nullable {

	public PurchaseResult(RewardType type, int id, int value){
		this.RewardType = type;
		this.ID = id;
		this.Value = value;
	}

	public RewardType RewardType{ get; protected set; }

	public int ID{ get; protected set; }

	public int Value{ get; protected set; }
}
