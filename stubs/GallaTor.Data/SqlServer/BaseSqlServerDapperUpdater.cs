// Replaces the unpublished GallaTor framework: one upgrade step of one database.
using GallaTor.Core;

namespace GallaTor.Data.SqlServer
{
	/// <summary>
	/// One upgrade step of one database: the commands it queues, in order, and the versions its
	/// neighbour databases must be at before it runs.
	/// </summary>
	public abstract class BaseSqlServerDapperUpdater
	{
		private readonly Queue<Action<SqlServerDapperWorker, int>> commands = new();

		protected BaseSqlServerDapperUpdater(Enum dbId, IServiceProvider serviceProvider)
		{
			DbId = dbId;
			DBStore = (DBStore)serviceProvider.GetService(typeof(DBStore));
		}

		public DBStore DBStore { get; }

		internal Enum DbId { get; }

		internal Dictionary<Enum, int> NeighborDbRequirements { get; } = new();

		/// <summary>
		/// Records that the neighbour database must be at this version or later before the step runs.
		/// </summary>
		public BaseSqlServerDapperUpdater AddNeighborDbRequirement(Enum dbId, int version)
		{
			NeighborDbRequirements[dbId] = version;
			return this;
		}

		/// <summary>
		/// Queues the step's commands, in the order they run.
		/// </summary>
		protected abstract void FillSqlCommands();

		protected void Enqueue(string sql)
		{
			commands.Enqueue((worker, commandTimeout) => worker.Execute(DbId, sql, commandTimeout));
		}

		/// <summary>
		/// Queues the command; its first line is written as progress when it runs.
		/// </summary>
		protected void EnqueueWithInfo(string sql)
		{
			commands.Enqueue((worker, commandTimeout) =>
			{
				Console.WriteLine(new StringReader(sql.Trim()).ReadLine());
				worker.Execute(DbId, sql, commandTimeout);
			});
		}

		protected void EnqueueCreateSchema(string schema, string owner)
		{
			Enqueue($"CREATE SCHEMA [{schema}] AUTHORIZATION [{owner}]");
		}

		protected void EnqueueCreateIndex(string schema, string table, string index, string columns)
		{
			Enqueue($"CREATE NONCLUSTERED INDEX [{index}] ON [{schema}].[{table}] ({columns})");
		}

		protected void EnqueueCreateClusteredIndex(string schema, string table, string index, string columns)
		{
			Enqueue($"CREATE CLUSTERED INDEX [{index}] ON [{schema}].[{table}] ({columns})");
		}

		/// <summary>
		/// Queues a synonym [schema].[remoteSchema_name] for the object [database].[remoteSchema].[name].
		/// </summary>
		protected void EnqueueCreateSynonym(string schema, string database, string remoteSchema, string name)
		{
			Enqueue($"CREATE SYNONYM [{schema}].[{remoteSchema}_{name}] FOR [{database}].[{remoteSchema}].[{name}]");
		}

		protected void EnqueueBulkCopy(SqlServerQueryBulkCopyParams copyParams)
		{
			commands.Enqueue((worker, _) => worker.BulkCopy(DbId, copyParams));
		}

		/// <summary>
		/// Queues the step's commands and runs them in order through the worker.
		/// </summary>
		internal void Run(SqlServerDapperWorker worker, int commandTimeout)
		{
			FillSqlCommands();
			while (commands.Count > 0)
			{
				commands.Dequeue()(worker, commandTimeout);
			}
		}
	}
}
