// Replaces the unpublished GallaTor framework: what brings one database to its last version.
using System.Reflection;
using System.Text.RegularExpressions;

namespace GallaTor.Data.SqlServer
{
	/// <summary>
	/// Brings one database from the version it is at to its last version, through the steps
	/// MigrateNNNNToMMMM of the running assembly.
	/// </summary>
	public abstract class BaseSqlServerDapperUpgrader<TWorker, TUpdater>(Enum dbId, IServiceProvider serviceProvider, int commandTimeout, VersionDbDictionary versions)
		where TWorker : SqlServerDapperWorker
		where TUpdater : BaseSqlServerDapperUpdater
	{
		private static readonly Regex StepName = new(@"^Migrate(\d{4})To(\d{4})$");

		/// <summary>
		/// The assembly that holds the upgrade steps.
		/// </summary>
		public abstract Assembly DefineRunningAssembly();

		/// <summary>
		/// Runs the step that starts at the database's version, then the next, until no step starts
		/// at the version reached, and returns that version.
		/// </summary>
		public int Upgrade()
		{
			var steps = new Dictionary<int, (int To, TUpdater Updater)>();
			foreach (Type type in DefineRunningAssembly().GetTypes().Where(t => !t.IsAbstract && typeof(TUpdater).IsAssignableFrom(t)))
			{
				Match name = StepName.Match(type.Name);
				if (!name.Success)
				{
					continue;
				}
				var updater = (TUpdater)Activator.CreateInstance(type, serviceProvider);
				if (updater.DbId.Equals(dbId))
				{
					steps[int.Parse(name.Groups[1].Value)] = (int.Parse(name.Groups[2].Value), updater);
				}
			}

			var worker = (TWorker)serviceProvider.GetService(typeof(TWorker));
			int version = versions.GetValueOrDefault(dbId);
			while (steps.TryGetValue(version, out var step))
			{
				foreach (var (neighbor, required) in step.Updater.NeighborDbRequirements)
				{
					int neighborVersion = versions.GetValueOrDefault(neighbor);
					if (neighborVersion < required)
					{
						throw new InvalidOperationException($"{dbId} {version} -> {step.To} needs {neighbor} at version {required} or later; it is at version {neighborVersion}.");
					}
				}
				Console.WriteLine($"{dbId} {version} -> {step.To}");
				step.Updater.Run(worker, commandTimeout);
				versions[dbId] = version = step.To;
			}
			return version;
		}
	}
}
