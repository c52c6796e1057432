// Upgrades the SolriLin database against the SQL Server stand-in.
// Arguments: Name=Version ..., the versions the databases are at, e.g. SolriLin=8 Elevage=9.
using GallaTor.Core;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Belterex.Data;
using Lordaren.Core.Data;
using Microsoft.Extensions.DependencyInjection;
using StandIns;

var store = new DBStore();
foreach (LordarenDatabases db in Enum.GetValues<LordarenDatabases>())
{
	store[db] = $"Server=localhost;Database={db.ToString().ToUpperInvariant()}";
}

// SolriLin is absent, so it starts at version 0; the neighbour versions set here can be replaced
// by the arguments.
var versions = new VersionDbDictionary
{
	[LordarenDatabases.InfraElevage] = 1,
	[LordarenDatabases.BelterexIpg] = 4,
	[LordarenDatabases.Elevage] = 10
};
foreach (string arg in args)
{
	string[] nameAndVersion = arg.Split('=');
	// "SolriLin=8" splits into SolriLin and 8; an unknown name, a missing '=' or a non-numeric
	// version throws here.
	versions[Enum.Parse<LordarenDatabases>(nameAndVersion[0])] = int.Parse(nameAndVersion[1]);
}

ServiceProvider services = new ServiceCollection()
	.AddSingleton(store)
	.AddSingleton<SqlServerDapperWorker, SqlServerStandIn>()
	.BuildServiceProvider();

try
{
	Console.WriteLine($"SolriLin reached version {new SolriLinDataUpgrader(versions, services).Upgrade()}");
}
catch (InvalidOperationException e)
{
	Console.WriteLine(e.Message);
}

var server = (SqlServerStandIn)services.GetRequiredService<SqlServerDapperWorker>();
foreach (var (database, batches) in server.Batches)
{
	Console.WriteLine($"{database}: {batches.Count} batches");
}
