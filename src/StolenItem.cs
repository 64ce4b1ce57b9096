/*
 * Records one item an enemy took on a named map, marked Serializable so it can be saved. Each
 * constructor fills the fields for one kind of theft, either equipment, loot, money or textbook,
 * and leaves the rest at null, zero or false.
 */
using System;
namespace CynoNix
{
	[Serializable]
	public class StolenItem
	{
		public string mapName;

		public string equipmentName;

		public string lootName;

		public string equipmentType;

		public int lootAmount;

		public float moneyStolen;

		public bool textbookStolen;

		public bool heldByEnemy;

		public bool playerOneItem;

		/// <summary>
		/// Parameterless, so serializers can create an instance before setting its fields.
		/// </summary>
		public StolenItem()
		{
		}

		public StolenItem(string mapName, string equipmentName, string equipmentType, bool playerOneItem)
		{
			this.mapName = mapName;
			this.equipmentName = equipmentName;
			this.equipmentType = equipmentType;
			this.playerOneItem = playerOneItem;
		}

		public StolenItem(string mapName, string lootName, int lootAmount)
		{
			this.mapName = mapName;
			this.lootName = lootName;
			this.lootAmount = lootAmount;
		}

		public StolenItem(string mapName, float moneyStolen)
		{
			this.mapName = mapName;
			this.moneyStolen = moneyStolen;
		}

		public StolenItem(string mapName, bool textbookStolen)
		{
			this.mapName = mapName;
			this.textbookStolen = textbookStolen;
		}
	}
}
