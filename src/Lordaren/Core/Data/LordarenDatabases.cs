namespace Lordaren.Core.Data
{
	/// <summary>
	/// Ids of the Lordaren databases, as the upgrade steps name them.
	/// </summary>
	public enum LordarenDatabases
	{
		SolriLin,
		EdeOld,
		InfraElevage,
		BelterexIpg,
		Elevage
	}
}
