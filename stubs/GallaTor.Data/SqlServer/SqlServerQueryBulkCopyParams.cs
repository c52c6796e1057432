// Replaces the unpublished GallaTor framework: what a bulk copy step reads and where it writes.
using Microsoft.Data.SqlClient;

namespace GallaTor.Data.SqlServer
{
	/// <summary>
	/// A copy of the rows a query reads in the source database into a table of the database being upgraded.
	/// </summary>
	public class SqlServerQueryBulkCopyParams
	{
		public Enum SourceDBId { get; set; }
		public string SourceSqlCountCommand { get; set; }
		public string SourceSqlReaderCommand { get; set; }
		public string DestinationTableName { get; set; }
		public int BatchSize { get; set; }
		public int NotifyAfter { get; set; }
		/// <summary>Timeout of the commands and of the copy, in seconds; 0 sets no limit.</summary>
		public int TimeOut { get; set; }
		public SqlBulkCopyOptions Options { get; set; }
	}
}
