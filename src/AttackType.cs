/*
 * Holds the enums that tag an attack as melee or ranged and by damage kind.
 */
namespace CynoNix
{
	public class AttackType
	{
		public enum RangedOrMelee
		{
			none,
			Melee,
			Ranged
		}

		public enum AttackTypes
		{
			none,
			
			Fire,
			Ice,
			Lightning,
			Wind,
			Water,
			
			Blunt,
			Cut,
			Honors,			
		}

		public AttackType()
		{
		}
	}
}
