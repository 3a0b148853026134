	/// <summary>
	/// Career type of one battle mode card; it keeps the enum default when not set.
	/// </summary>
	public class BattleModelInfo
	{
		public CareerType type;

		public BattleModelInfo()
		{ }
	}
