// Replaces the unpublished GallaTor framework: what sends the upgrade steps' commands to SQL Server.
using Dapper;
using GallaTor.Core;
using Microsoft.Data.SqlClient;

namespace GallaTor.Data.SqlServer
{
	/// <summary>
	/// Runs batches and bulk copies on the databases of a <see cref="GallaTor.Core.DBStore"/>.
	/// </summary>
	public class SqlServerDapperWorker(DBStore dbStore)
	{
		protected DBStore DBStore { get; } = dbStore;

		/// <summary>
		/// Runs one batch on the database.
		/// </summary>
		public virtual void Execute(Enum dbId, string sql, int commandTimeout)
		{
			using var connection = new SqlConnection(DBStore[dbId]);
			connection.Execute(sql, commandTimeout: commandTimeout);
		}

		/// <summary>
		/// Copies the rows that the source query reads into the destination table of the database.
		/// </summary>
		public virtual void BulkCopy(Enum destinationDbId, SqlServerQueryBulkCopyParams copyParams)
		{
			using var source = new SqlConnection(DBStore[copyParams.SourceDBId]);
			int count = source.ExecuteScalar<int>(copyParams.SourceSqlCountCommand, commandTimeout: copyParams.TimeOut);
			using var reader = source.ExecuteReader(copyParams.SourceSqlReaderCommand, commandTimeout: copyParams.TimeOut);
			using var bulkCopy = new SqlBulkCopy(DBStore[destinationDbId], copyParams.Options)
			{
				DestinationTableName = copyParams.DestinationTableName,
				BatchSize = copyParams.BatchSize,
				NotifyAfter = copyParams.NotifyAfter,
				BulkCopyTimeout = copyParams.TimeOut
			};
			bulkCopy.SqlRowsCopied += (_, e) => Console.WriteLine($"{e.RowsCopied} of {count} rows");
			bulkCopy.WriteToServer(reader);
		}
	}
}
