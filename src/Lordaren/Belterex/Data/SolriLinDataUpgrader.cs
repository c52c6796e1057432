using Lordaren.Core.Data;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using System;
using System.Reflection;

namespace Lordaren.Belterex.Data
{
	/// <summary>
	/// Upgrader for the SolriLin database; upgrade steps are discovered in this assembly.
	/// </summary>
	public class SolriLinDataUpgrader : BaseSqlServerDapperUpgrader<SqlServerDapperWorker, BaseSqlServerDapperUpdater>
	{
		public SolriLinDataUpgrader(VersionDbDictionary dbDic, IServiceProvider serviceProvider)
			: base(LordarenDatabases.SolriLin, serviceProvider, 300, dbDic)
		{
		}

		#region Overrides

		public override Assembly DefineRunningAssembly()
		{
			return typeof(SolriLinDataUpgrader).Assembly;
		}
		#endregion
	}
}
