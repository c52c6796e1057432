// A plain stand-in for SQL Server, which does not run on these machines. It keeps the batches each
// database receives, in order, and refuses a batch that does not parse, as the server would; it holds
// no tables and no rows, and runs nothing.
using GallaTor.Core;
using GallaTor.Data.SqlServer;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace StandIns
{
	/// <summary>
	/// Stands in for SQL Server behind the upgrade's worker.
	/// </summary>
	public class SqlServerStandIn(DBStore dbStore) : SqlServerDapperWorker(dbStore)
	{
		/// <summary>
		/// The batches each database received, by database name, in order.
		/// </summary>
		public Dictionary<string, List<string>> Batches { get; } = new();

		public override void Execute(Enum dbId, string sql, int commandTimeout)
		{
			new TSql160Parser(true).Parse(new StringReader(sql), out IList<ParseError> errors);
			if (errors.Count > 0)
			{
				throw new InvalidOperationException($"Line {errors[0].Line}: {errors[0].Message}");
			}
			Keep(dbId, sql);
		}

		public override void BulkCopy(Enum destinationDbId, SqlServerQueryBulkCopyParams copyParams)
		{
			Execute(copyParams.SourceDBId, copyParams.SourceSqlCountCommand, copyParams.TimeOut);
			Execute(copyParams.SourceDBId, copyParams.SourceSqlReaderCommand, copyParams.TimeOut);
			Keep(destinationDbId, $"INSERT BULK {copyParams.DestinationTableName}");
		}

		private void Keep(Enum dbId, string batch)
		{
			string database = DBStore.DatabaseName(dbId);
			if (!Batches.TryGetValue(database, out List<string> batches))
			{
				Batches[database] = batches = new();
			}
			batches.Add(batch);
		}
	}
}
