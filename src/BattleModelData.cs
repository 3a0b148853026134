/*
 * Holds the battle type and the four mode cards in display order: one with the default career
 * type, then Warrior, Archer and Wizard.
 */
using System.Collections.Generic;



	public class BattleModelData : IData
	{
		public BattleType battleType;
		public List<BattleModelInfo> list = new List<BattleModelInfo>();

		public BattleModelData(BattleType battleType)
		{
			var no = new BattleModelInfo();
			list.Add(no);

			no = new BattleModelInfo();
			no.type = CareerType.Warrior;
			list.Add(no);

			no = new BattleModelInfo();
			no.type = CareerType.Archer;
			list.Add(no);

			no = new BattleModelInfo();
			no.type = CareerType.Wizard;
			list.Add(no);
			this.battleType = battleType;
		}
	}
