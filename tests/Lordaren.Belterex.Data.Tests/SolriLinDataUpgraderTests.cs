using GallaTor.Core;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Extensions.DependencyInjection;
using StandIns;

namespace Lordaren.Belterex.Data.Tests
{
	public class SolriLinDataUpgraderTests
	{
		private readonly DBStore store = new();
		/// <summary>
		/// SolriLin is absent, so each test starts it at 0 unless the test sets it.
		/// </summary>
		private readonly VersionDbDictionary versions = new()
		{
			[LordarenDatabases.InfraElevage] = 1,
			[LordarenDatabases.BelterexIpg] = 4,
			[LordarenDatabases.Elevage] = 10
		};
		private readonly ServiceProvider services;

		public SolriLinDataUpgraderTests()
		{
			foreach (LordarenDatabases db in Enum.GetValues<LordarenDatabases>())
			{
				store[db] = $"Server=localhost;Database={db.ToString().ToUpperInvariant()}";
			}
			services = new ServiceCollection()
				.AddSingleton(store)
				.AddSingleton<SqlServerDapperWorker, SqlServerStandIn>()
				.BuildServiceProvider();
		}

		/// <summary>
		/// The batch of the synonym step, naming the Elevage database as the store resolves it,
		/// ELEVAGE.
		/// </summary>
		private string ElevageSynonym => $"CREATE SYNONYM [remote].[cl_sp_Reload_CL_BILAN_ACTIVITE] FOR [{store.DatabaseName(LordarenDatabases.Elevage)}].[cl].[sp_Reload_CL_BILAN_ACTIVITE]";

		private List<string> BatchesOf(LordarenDatabases db)
		{
			var server = (SqlServerStandIn)services.GetRequiredService<SqlServerDapperWorker>();
			// A database that received no batch gives an empty list.
			return server.Batches.GetValueOrDefault(store.DatabaseName(db), new List<string>());
		}

		private int Upgrade() => new SolriLinDataUpgrader(versions, services).Upgrade();

		[Fact]
		public void FromVersionZero_RunsEveryStepUpToEleven()
		{
			Assert.Equal(11, Upgrade());

			List<string> solriLin = BatchesOf(LordarenDatabases.SolriLin);
			Assert.Equal("CREATE SCHEMA [belterex] AUTHORIZATION [dbo]", solriLin[0]);
			Assert.StartsWith("ALTER PROCEDURE belterex.sp_SPGLAF_CL_ACTIVITE", solriLin[^1]);
			Assert.Contains(ElevageSynonym, solriLin);
			Assert.Equal(51, solriLin.Count(b => b.StartsWith("INSERT BULK ")));
			List<string> edeOld = BatchesOf(LordarenDatabases.EdeOld);
			Assert.Equal(102, edeOld.Count);
			Assert.All(edeOld, b => Assert.StartsWith("SELECT ", b));
			Assert.Equal(11, versions[LordarenDatabases.SolriLin]);
		}

		[Fact]
		public void FromVersionEight_RunsOnlyTheLastThreeSteps()
		{
			versions[LordarenDatabases.SolriLin] = 8;

			Assert.Equal(11, Upgrade());
			Assert.Equal(ElevageSynonym, BatchesOf(LordarenDatabases.SolriLin)[0]);
			Assert.Empty(BatchesOf(LordarenDatabases.EdeOld));
		}

		[Fact]
		public void AtTheLastVersion_RunsNoStep()
		{
			versions[LordarenDatabases.SolriLin] = 11;

			Assert.Equal(11, Upgrade());
			Assert.Empty(BatchesOf(LordarenDatabases.SolriLin));
		}

		[Fact]
		public void NeighbourTooOld_StopsBeforeTheStepThatNeedsIt()
		{
			versions[LordarenDatabases.Elevage] = 9;

			var error = Assert.Throws<InvalidOperationException>(() => Upgrade());
			Assert.Contains("Elevage", error.Message);
			Assert.Contains("10", error.Message);
			// SolriLin stays at 8 because the steps up to 8 ran and were recorded, and the
			// requirement check threw before the step from 8 queued any command.
			Assert.Equal(8, versions[LordarenDatabases.SolriLin]);
			List<string> solriLin = BatchesOf(LordarenDatabases.SolriLin);
			Assert.DoesNotContain(ElevageSynonym, solriLin);
			Assert.DoesNotContain(solriLin, b => b.Contains("sp_SPGLAF_CL_ACTIVITE"));
		}
	}
}
