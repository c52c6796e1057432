/*
 * Adds eleven belterex tables to the SolriLin database, along with their insert and update
 * procedures, a synonym that reaches the BelterexIpg database, and nine views, then fills each new
 * table from the EdeOld database. FillSqlCommands calls one private method per table, in the order
 * the objects must exist. Each of those methods hands its statements to the inherited Enqueue
 * methods: table first, then indexes, then procedures, then a bulk copy of the existing rows. The
 * synonym is queued first and the views last, because the views read tables from several methods
 * and the synonym. Within each method a single local string is reused for each statement before it
 * is queued.
 */
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using System;

namespace Lordaren.Belterex.Data.Migrations
{
	/// <summary>
	/// Upgrade step for the SolriLin database. Its only work is the constructor's neighbour
	/// requirement and the FillSqlCommands override. Every private method below is called once from
	/// that override and does nothing but queue SQL and bulk-copy jobs. Adding an object therefore
	/// means writing a Create_ method and calling it at the right point in FillSqlCommands.
	/// </summary>
	class Migrate0002To0003 : BaseSqlServerDapperUpdater
	{
		/// <summary>
		/// Constructs the upgrade against the SolriLin database. The neighbour requirement makes
		/// the BelterexIpg database a prerequisite at level 4, because the remote synonym and
		/// V_RVG_PERSID read from it.
		/// </summary>
		public Migrate0002To0003(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
		{
			AddNeighborDbRequirement(LordarenDatabases.BelterexIpg, 4);
		}

		/// <summary>
		/// Fixes the run order of the whole upgrade. Each table method is self-contained: it queues
		/// its own table, indexes, procedures and copy. The views, however, read tables created by
		/// several of these methods. SQL Server rejects a CREATE VIEW whose referenced objects do
		/// not exist yet, so Create_Views has to stay behind every table method.
		/// </summary>
		protected override void FillSqlCommands()
		{
			// The synonym queued by Create_Remotes lives in the "remote" schema, so the schema has
			// to be queued before it.
			EnqueueCreateSchema("remote", "dbo");
			// Creates the synonym here, before the views. V_RVG_PERSID joins
			// remote.belterex_RFCOPO, and V_RVG_Detenteur, V_RVG_INFOS_ADH_OS and
			// V_RVG_CheptelAsTiers build on that view, so none of them can be created before the
			// synonym exists.
			Create_Remotes();
			// The tables are created in alphabetical order. RVG_BOFIGE comes before RVG_BOVIDE,
			// whose sp_SPGLAF procedure reads it. SQL Server accepts a procedure that names a
			// table not yet created, but that table must exist before the procedure is executed.
			// All these calls can be reordered among themselves as long as they stay ahead of
			// Create_Views.
			Create_RVG_BOFIGE();
			Create_RVG_BOVIDE();
			Create_RVG_BOVIGE();
			Create_RVG_CHEPCO();
			Create_RVG_CHESTU();
			Create_RVG_CTRCPB();
			Create_RVG_IPGMOU();
			Create_RVG_LACT();
			Create_RVG_NUCHEP();
			Create_RVG_PALMARES();
			Create_RVG_PERSID();
			Create_Views();
		}

		/// <summary>
		/// Creates the cross-database link that V_RVG_PERSID joins. It is the only object here that
		/// reads the BelterexIpg database, which the constructor declares as a prerequisite.
		/// </summary>
		private void Create_Remotes()
		{
			// The neighbour database name is looked up when the upgrade runs rather than written
			// into the SQL. The synonym therefore targets whatever name BelterexIpg has in the
			// environment being upgraded.
			string remoteDbName = DBStore.DatabaseName(LordarenDatabases.BelterexIpg);
			// Points a synonym in the "remote" schema at the RFCOPO table of the neighbour
			// database. The views reach it as remote.belterex_RFCOPO.
			EnqueueCreateSynonym("remote", remoteDbName, "belterex", "RFCOPO");
		}

		/// <summary>
		/// Queues belterex.RVG_BOFIGE, its single-row insert procedure and a copy of the same-named
		/// table from EdeOld. Because the steps run in the order queued, the table exists before
		/// the copy loads it.
		/// </summary>
		private void Create_RVG_BOFIGE()
		{
			// One variable carries each statement of this method in turn. Each text is passed to
			// EnqueueWithInfo before the variable is reassigned, so the queued table text and
			// procedure text stay distinct.
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_BOFIGE (" + Environment.NewLine +
			"  COPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DAFIGE date NOT NULL," + Environment.NewLine +
			"  COCOFG char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  RGFIGE int NULL," + Environment.NewLine +
			"  COPCFG varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUCHFG varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COFGMU char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COFIGE char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  RAVELA int NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_BOFIGE_pk PRIMARY KEY CLUSTERED (COPAIP, NUNATI, DAFIGE)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The clustered key (COPAIP, NUNATI, DAFIGE) allows one row per animal and DAFIGE
			// date. With IGNORE_DUP_KEY OFF, a second row with the same three values makes its
			// statement fail, whether it comes from the procedure or from the copy. Text columns
			// use French_CI_AS, so comparisons on them ignore case: 'ab' equals 'AB'.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procedure de mise a jour
			sqlCommand="CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_BOFIGE" + Environment.NewLine +
			"       @COPAIP char(2)," + Environment.NewLine +
			"       @NUNATI varchar(12)," + Environment.NewLine +
			"       @DAFIGE datetime," + Environment.NewLine +
			"       @COCOFG char(1)," + Environment.NewLine +
			"       @RGFIGE int," + Environment.NewLine +
			"       @COPCFG varchar(2)," + Environment.NewLine +
			"       @NUCHFG varchar(12)," + Environment.NewLine +
			"       @COFGMU char(1)," + Environment.NewLine +
			"       @COFIGE char(1)," + Environment.NewLine +
			"       @RAVELA int," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_BOFIGE" + Environment.NewLine +
			"           (COPAIP," + Environment.NewLine +
			"            NUNATI," + Environment.NewLine +
			"            DAFIGE," + Environment.NewLine +
			"            COCOFG," + Environment.NewLine +
			"            RGFIGE," + Environment.NewLine +
			"            COPCFG," + Environment.NewLine +
			"            NUCHFG," + Environment.NewLine +
			"            COFGMU," + Environment.NewLine +
			"            COFIGE," + Environment.NewLine +
			"            RAVELA," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ," + Environment.NewLine +
			"            COOC," + Environment.NewLine +
			"            COSI," + Environment.NewLine +
			"            COSU)" + Environment.NewLine +
			"      VALUES" + Environment.NewLine +
			"           (@COPAIP," + Environment.NewLine +
			"            RTRIM(@NUNATI)," + Environment.NewLine +
			"            @DAFIGE," + Environment.NewLine +
			"            @COCOFG," + Environment.NewLine +
			"            @RGFIGE," + Environment.NewLine +
			"            @COPCFG," + Environment.NewLine +
			"            @NUCHFG," + Environment.NewLine +
			"            @COFGMU," + Environment.NewLine +
			"            @COFIGE," + Environment.NewLine +
			"            @RAVELA," + Environment.NewLine +
			"            CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
			"            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
			"            @COOC," + Environment.NewLine +
			"            @COSI," + Environment.NewLine +
			"            @COSU);" + Environment.NewLine + Environment.NewLine +

			"END";

			// The procedure inserts one row with two adjustments. NUNATI is right-trimmed, so
			// 'AB12  ' is stored as 'AB12'. DCRE and DMAJ are cast to the whole-second
			// datetime2(0) of their columns. @DAFIGE arrives as datetime and is converted
			// implicitly into the date column, which drops its time part. There is no existence
			// check, so repeating a key fails on the primary key instead of updating the row.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_BOFIGE;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_BOFIGE;",
				DestinationTableName = "belterex.RVG_BOFIGE",
				BatchSize = 2500,
				NotifyAfter = 10000,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// Copies every row of EdeOld's RVG_BOFIGE straight into the new table. These rows
			// never pass through the procedure above and get none of its RTRIM or CAST steps. Rows
			// go in batches of 2500, with a notification every 10000 rows, which is once every
			// fourth batch. SqlBulkCopyOptions.Default leaves check constraints unchecked and
			// triggers unfired, but the primary key index still rejects duplicates. SELECT *
			// relies on the source columns lining up with the table just created.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_BOVIDE with six secondary indexes, an insert procedure and two
		/// procedures that compute DtPremVelage, then the copy from EdeOld. The indexes are queued
		/// before the copy, so they are built on an empty table and maintained as the rows arrive.
		/// </summary>
		private void Create_RVG_BOVIDE()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_BOVIDE (" + Environment.NewLine +
			"  COPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CORABO char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DANACV varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CODEST varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COORPC varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  SEXBOV char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NOBOVI varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DANAIS date NOT NULL," + Environment.NewLine +
			"  COPCNA varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUCHNA varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  PONAIS smallint NULL," + Environment.NewLine +
			"  DAPCNA date NULL," + Environment.NewLine +
			"  PRCHNA varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  TYRAME varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  TYRAPE varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  TYRASU varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CONAIS varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUTRAV varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  TYPROD varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COPAMI varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUMEIP varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPAPI varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUPEIP varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  INDITE varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DtPremVelage date NULL," + Environment.NewLine +
			"  DAFIVI date NULL," + Environment.NewLine +
			"  QUFIVI varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_BOVIDE_pk PRIMARY KEY CLUSTERED (COPAIP, NUNATI)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (COPAIP, NUNATI) allows one row per animal. DtPremVelage is nullable and the
			// insert procedure never sets it, so it stays NULL until one of the two update
			// procedures below runs. COPAMI/NUMEIP hold another animal's country and number in the
			// same form as COPAIP/NUNATI, which sp_SPTBAF relies on. COPAPI/NUPEIP follow the same
			// pairing.
			EnqueueWithInfo(sqlCommand);

			// Creation des index

			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx", "COPAMI, NUMEIP");
			// The index queued just above, on (COPAMI, NUMEIP), matches the grouping key of
			// sp_SPTBAF_RVG_BOVIDE. idx2 pairs COPAPI/NUPEIP the same way, and the remaining
			// indexes cover SEXBOV, DANAIS, DtPremVelage and the DAFIVI/QUFIVI pair. SQL Server
			// requires index names to be unique per table, so a new index needs the next free
			// suffix.
			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx2", "COPAPI, NUPEIP");
			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx3", "SEXBOV");
			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx4", "DANAIS");
			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx5", "DtPremVelage");
			EnqueueCreateIndex("belterex", "RVG_BOVIDE", "RVG_BOVIDE_idx6", "DAFIVI, QUFIVI");

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_BOVIDE" + Environment.NewLine +
				  "       @COPAIP char(2)," + Environment.NewLine +
				  "       @NUNATI varchar(12)," + Environment.NewLine +
				  "       @CORABO char(2)," + Environment.NewLine +
				  "       @DANACV varchar(1)," + Environment.NewLine +
				  "       @CODEST varchar(1)," + Environment.NewLine +
				  "       @COORPC varchar(4)," + Environment.NewLine +
				  "       @SEXBOV char(1)," + Environment.NewLine +
				  "       @NOBOVI varchar(10)," + Environment.NewLine +
				  "       @DANAIS datetime," + Environment.NewLine +
				  "       @COPCNA varchar(2)," + Environment.NewLine +
				  "       @NUCHNA varchar(12)," + Environment.NewLine +
				  "       @PONAIS smallint," + Environment.NewLine +
				  "       @DAPCNA datetime," + Environment.NewLine +
				  "       @PRCHNA varchar(1)," + Environment.NewLine +
				  "       @TYRAME varchar(2)," + Environment.NewLine +
				  "       @TYRAPE varchar(2)," + Environment.NewLine +
				  "       @TYRASU varchar(2)," + Environment.NewLine +
				  "       @CONAIS varchar(1)," + Environment.NewLine +
				  "       @NUTRAV varchar(4)," + Environment.NewLine +
				  "       @TYPROD varchar(1)," + Environment.NewLine +
				  "       @DCRE datetime," + Environment.NewLine +
				  "       @DMAJ datetime," + Environment.NewLine +
				  "       @COOC char(4)," + Environment.NewLine +
				  "       @COSI char(1)," + Environment.NewLine +
				  "       @COSU char(1)," + Environment.NewLine +
				  "       @COPAMI varchar(2)," + Environment.NewLine +
				  "       @NUMEIP varchar(12)," + Environment.NewLine +
				  "       @COPAPI varchar(2)," + Environment.NewLine +
				  "       @NUPEIP varchar(12)," + Environment.NewLine +
				  "       @INDITE varchar(1)," + Environment.NewLine +
				  "       @DAFIVI datetime," + Environment.NewLine +
				  "       @QUFIVI varchar(1)" + Environment.NewLine +
				  "AS" + Environment.NewLine +
				  "BEGIN" + Environment.NewLine + Environment.NewLine +
				  "  INSERT INTO belterex.RVG_BOVIDE" + Environment.NewLine +
				  "         (COPAIP," + Environment.NewLine +
				  "          NUNATI," + Environment.NewLine +
				  "          CORABO," + Environment.NewLine +
				  "          DANACV," + Environment.NewLine +
				  "          CODEST," + Environment.NewLine +
				  "          COORPC," + Environment.NewLine +
				  "          SEXBOV," + Environment.NewLine +
				  "          NOBOVI," + Environment.NewLine +
				  "          DANAIS," + Environment.NewLine +
				  "          COPCNA," + Environment.NewLine +
				  "          NUCHNA," + Environment.NewLine +
				  "          PONAIS," + Environment.NewLine +
				  "          DAPCNA," + Environment.NewLine +
				  "          PRCHNA," + Environment.NewLine +
				  "          TYRAME," + Environment.NewLine +
				  "          TYRAPE," + Environment.NewLine +
				  "          TYRASU," + Environment.NewLine +
				  "          CONAIS," + Environment.NewLine +
				  "          NUTRAV," + Environment.NewLine +
				  "          TYPROD," + Environment.NewLine +
				  "          DCRE," + Environment.NewLine +
				  "          DMAJ," + Environment.NewLine +
				  "          COOC," + Environment.NewLine +
				  "          COSI," + Environment.NewLine +
				  "          COSU," + Environment.NewLine +
				  "          COPAMI," + Environment.NewLine +
				  "          NUMEIP," + Environment.NewLine +
				  "          COPAPI," + Environment.NewLine +
				  "          NUPEIP," + Environment.NewLine +
				  "          INDITE," + Environment.NewLine +
				  "          DAFIVI," + Environment.NewLine +
				  "          QUFIVI)" + Environment.NewLine +
				  "  VALUES" + Environment.NewLine +
				  "         (@COPAIP," + Environment.NewLine +
				  "          RTRIM(@NUNATI)," + Environment.NewLine +
				  "          @CORABO," + Environment.NewLine +
				  "          @DANACV," + Environment.NewLine +
				  "          @CODEST," + Environment.NewLine +
				  "          @COORPC," + Environment.NewLine +
				  "          @SEXBOV," + Environment.NewLine +
				  "          @NOBOVI," + Environment.NewLine +
				  "          @DANAIS," + Environment.NewLine +
				  "          @COPCNA," + Environment.NewLine +
				  "          @NUCHNA," + Environment.NewLine +
				  "          @PONAIS," + Environment.NewLine +
				  "          @DAPCNA," + Environment.NewLine +
				  "          @PRCHNA," + Environment.NewLine +
				  "          @TYRAME," + Environment.NewLine +
				  "          @TYRAPE," + Environment.NewLine +
				  "          @TYRASU," + Environment.NewLine +
				  "          @CONAIS," + Environment.NewLine +
				  "          @NUTRAV," + Environment.NewLine +
				  "          @TYPROD," + Environment.NewLine +
				  "          CAST(@DCRE AS datetime2(0))," + Environment.NewLine +// Les valeurs en entrée correspondent à un datetime2(7)
				  "          CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
				  "          @COOC," + Environment.NewLine +
				  "          @COSI," + Environment.NewLine +
				  "          @COSU," + Environment.NewLine +
				  "          @COPAMI," + Environment.NewLine +
				  "          RTRIM(@NUMEIP)," + Environment.NewLine +
				  "          @COPAPI," + Environment.NewLine +
				  "          RTRIM(@NUPEIP)," + Environment.NewLine +
				  "          @INDITE," + Environment.NewLine +
				  "          @DAFIVI," + Environment.NewLine +
				  "          @QUFIVI);" + Environment.NewLine + Environment.NewLine +

				  "END";

			// Inserts one animal with every column except DtPremVelage. NUNATI, NUMEIP and NUPEIP
			// are all right-trimmed, so an animal's own number and the numbers it refers to are
			// stored in the same form: 'FR123  ' becomes 'FR123'. The date parameters are datetime
			// and lose their time part in the date columns. With no existence check, an animal
			// already present makes the insert fail on the key.
			EnqueueWithInfo(sqlCommand);

			// sp_SPGLAF_RVG_BOVIDE_FG_DtPremVelage sets each animal's DtPremVelage to the earliest
			// DAFIGE recorded for its COPAIP and NUNATI in RVG_BOFIGE. For example, two BOFIGE
			// rows for one animal, dated D1 and a later D2, give DtPremVelage D1.
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPGLAF_RVG_BOVIDE_FG_DtPremVelage" + Environment.NewLine +
						  "AS" + Environment.NewLine +
						  "BEGIN" + Environment.NewLine + Environment.NewLine +

						  "     /* Maj DtPremVelage */" + Environment.NewLine +
						  "     UPDATE belterex.RVG_BOVIDE" + Environment.NewLine +
						  "     SET DtPremVelage=Veau.MinDtVelage" + Environment.NewLine +
						  "     FROM belterex.RVG_BOVIDE bov" + Environment.NewLine +
						  "     INNER JOIN (SELECT vx.COPAIP, vx.NUNATI, MIN(vx.DAFIGE) AS MinDtVelage" + Environment.NewLine +
						  "                 FROM belterex.RVG_BOFIGE vx" + Environment.NewLine +
						  "                 GROUP BY vx.COPAIP, vx.NUNATI) AS Veau" + Environment.NewLine +
						  "     ON (Veau.NUNATI = bov.NUNATI) AND (Veau.COPAIP = bov.COPAIP);" + Environment.NewLine + Environment.NewLine +

						  "END";

			// The join to the grouped BOFIGE rows is inner. Animals with no BOFIGE row are not
			// touched and keep whatever DtPremVelage they had, including NULL. The procedure takes
			// no parameters and recomputes every matching animal each time it runs.
			EnqueueWithInfo(sqlCommand);

			// sp_SPTBAF_RVG_BOVIDE derives the same column from RVG_BOVIDE itself. It groups rows
			// by COPAMI and NUMEIP and gives the animal with that country and number the earliest
			// DANAIS in its group. For example, two rows naming the same COPAMI/NUMEIP, with
			// DANAIS D1 and a later D2, set that animal's DtPremVelage to D1.
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBAF_RVG_BOVIDE" + Environment.NewLine +
				  "AS" + Environment.NewLine +
				  "BEGIN" + Environment.NewLine + Environment.NewLine +

				  "     /* Maj DtPremVelage */" + Environment.NewLine +
				  "     UPDATE belterex.RVG_BOVIDE" + Environment.NewLine +
				  "     SET DtPremVelage=Veau.MinDtVelage" + Environment.NewLine +
				  "     FROM belterex.RVG_BOVIDE" + Environment.NewLine +
				  "     INNER JOIN (SELECT vx.COPAMI, vx.NUMEIP, MIN(vx.DANAIS) AS MinDtVelage" + Environment.NewLine +
				  "                 FROM belterex.RVG_BOVIDE vx" + Environment.NewLine +
				  "                 GROUP BY vx.COPAMI, vx.NUMEIP) AS Veau" + Environment.NewLine +
				  "     ON (Veau.NUMEIP = NUNATI) AND (Veau.COPAMI = COPAIP);" + Environment.NewLine + Environment.NewLine +

				  "END";

			// NUNATI and COPAIP in the ON clause are unqualified. The derived table exposes only
			// COPAMI, NUMEIP and MinDtVelage, so these names resolve to the RVG_BOVIDE row being
			// updated. Animals that no row refers to keep their value. Rows with NULL COPAMI or
			// NUMEIP form a group that matches nothing, since equality with NULL is never true.
			// This procedure and sp_SPGLAF write the same column, so the one run last decides the
			// stored value.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_BOVIDE;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_BOVIDE;",
				DestinationTableName = "belterex.RVG_BOVIDE",
				BatchSize = 2500,
				NotifyAfter = 10000,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// Batches of 2500 rows, with a notification every 10000. DtPremVelage is copied along
			// with the rest of SELECT *, so loaded rows keep their source value until an update
			// procedure recomputes it.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_BOVIGE, an insert procedure that skips keys already present, and the
		/// copy of EdeOld's rows.
		/// </summary>
		private void Create_RVG_BOVIGE()
		{
			string sqlCommand;

			// Creation de la table local
			sqlCommand = "CREATE TABLE belterex.RVG_BOVIGE (" + Environment.NewLine +
			"  COPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COPAME varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUMERE varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPAPE varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUPERE varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  RAGENE varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  INGECE varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CORAI1 varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  PORAI1 int NULL," + Environment.NewLine +
			"  CORAI2 varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  PORAI2 int NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_BOVIGE_pk PRIMARY KEY CLUSTERED (COPAIP, NUNATI)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (COPAIP, NUNATI) allows one row per animal. The row carries two further
			// country/number pairs, COPAME/NUMERE and COPAPE/NUPERE, and two code/number pairs,
			// CORAI1/PORAI1 and CORAI2/PORAI2, all of them nullable.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_BOVIGE" + Environment.NewLine +
			"       @COPAIP char(2)," + Environment.NewLine +
			"       @NUNATI varchar(12)," + Environment.NewLine +
			"       @COPAME varchar(2)," + Environment.NewLine +
			"       @NUMERE varchar(12)," + Environment.NewLine +
			"       @COPAPE varchar(2)," + Environment.NewLine +
			"       @NUPERE varchar(12)," + Environment.NewLine +
			"       @RAGENE varchar(2)," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)," + Environment.NewLine +
			"       @INGECE varchar(1)," + Environment.NewLine +
			"       @CORAI1 varchar(2)," + Environment.NewLine +
			"       @PORAI1 int," + Environment.NewLine +
			"       @CORAI2 varchar(2)," + Environment.NewLine +
			"       @PORAI2 int" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"  /* On évite les doublons renvoyés par la vue */" + Environment.NewLine+Environment.NewLine+

			"  DECLARE @NbEnr int;" + Environment.NewLine +
			"  SET @NbEnr=(SELECT COUNT(*) FROM belterex.RVG_BOVIGE" + Environment.NewLine +
			"              WHERE ((COPAIP=@COPAIP) AND (NUNATI=@NUNATI)))" + Environment.NewLine+Environment.NewLine+

			"  IF (@NbEnr=0)" + Environment.NewLine +
			"  BEGIN" + Environment.NewLine +
			"    INSERT INTO belterex.RVG_BOVIGE" + Environment.NewLine +
			"         (COPAIP," + Environment.NewLine +
			"          NUNATI," + Environment.NewLine +
			"          COPAME," + Environment.NewLine +
			"          NUMERE," + Environment.NewLine +
			"          COPAPE," + Environment.NewLine +
			"          NUPERE," + Environment.NewLine +
			"          RAGENE," + Environment.NewLine +
			"          DCRE," + Environment.NewLine +
			"          DMAJ," + Environment.NewLine +
			"          COOC," + Environment.NewLine +
			"          COSI," + Environment.NewLine +
			"          COSU," + Environment.NewLine +
			"          INGECE," + Environment.NewLine +
			"          CORAI1," + Environment.NewLine +
			"          PORAI1," + Environment.NewLine +
			"          CORAI2," + Environment.NewLine +
			"          PORAI2)" + Environment.NewLine +
			"    VALUES" + Environment.NewLine +
			"         (@COPAIP," + Environment.NewLine +
			"          RTRIM(@NUNATI)," + Environment.NewLine +
			"          @COPAME," + Environment.NewLine +
			"          RTRIM(@NUMERE)," + Environment.NewLine +
			"          @COPAPE," + Environment.NewLine +
			"          RTRIM(@NUPERE)," + Environment.NewLine +
			"          @RAGENE," + Environment.NewLine +
			"          CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
			"          CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
			"          @COOC," + Environment.NewLine +
			"          @COSI," + Environment.NewLine +
			"          @COSU," + Environment.NewLine +
			"          @INGECE," + Environment.NewLine +
			"          @CORAI1," + Environment.NewLine +
			"          @PORAI1," + Environment.NewLine +
			"          @CORAI2," + Environment.NewLine +
			"          @PORAI2);" + Environment.NewLine +
			"  END" + Environment.NewLine + Environment.NewLine +

			"END";

			// Unlike the other insert procedures, this one first counts the rows with the given
			// COPAIP and NUNATI and inserts only when the count is 0. A repeated key is therefore
			// silently skipped rather than raising a key violation, and the first values sent for
			// an animal are the ones kept. The lookup compares the untrimmed @NUNATI with the
			// trimmed stored value. It still matches, because SQL Server ignores trailing blanks
			// when comparing strings with =.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_BOVIGE;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_BOVIGE;",
				DestinationTableName = "belterex.RVG_BOVIGE",
				BatchSize = 2500,
				NotifyAfter = 10000,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// The duplicate check exists only in the procedure. A repeated key in the source rows
			// makes this copy fail on the primary key.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_CHEPCO, one index on DAFICO, its insert procedure and the EdeOld
		/// copy. V_RVG_ConduiteCheptel and V_RVG_DernierDetenteur read this table.
		/// </summary>
		private void Create_RVG_CHEPCO()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_CHEPCO (" + Environment.NewLine +
			"  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUCHEP char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DADECO date NOT NULL," + Environment.NewLine +
			"  NUDETE char(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DAFICO date NULL," + Environment.NewLine +
			"  COSICO char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_CHEPCO_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP, DADECO, NUDETE)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (COPACH, NUCHEP, DADECO, NUDETE) lets the same COPACH, NUCHEP and NUDETE
			// appear again with another DADECO. NUCHEP and NUDETE are fixed-width char, so shorter
			// values are blank-padded to 8 and 10 characters. COSICO is NOT NULL, which
			// V_RVG_DernierDetenteur filters on. DAFICO may stay NULL.
			EnqueueWithInfo(sqlCommand);

			// Creation d'un index

			EnqueueCreateIndex("belterex", "RVG_CHEPCO", "RVG_CHEPCO_idx", "DAFICO");

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_CHEPCO" + Environment.NewLine +
			"       @COPACH char(2)," + Environment.NewLine +
			"       @NUCHEP char(8)," + Environment.NewLine +
			"       @DADECO datetime," + Environment.NewLine +
			"       @NUDETE char(10)," + Environment.NewLine +
			"       @DAFICO datetime," + Environment.NewLine +
			"       @COSICO char(1)," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_CHEPCO" + Environment.NewLine +
			"           (COPACH," + Environment.NewLine +
			"            NUCHEP," + Environment.NewLine +
			"            DADECO," + Environment.NewLine +
			"            NUDETE," + Environment.NewLine +
			"            DAFICO," + Environment.NewLine +
			"            COSICO," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ," + Environment.NewLine +
			"            COOC," + Environment.NewLine +
			"            COSI," + Environment.NewLine +
			"            COSU)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@COPACH," + Environment.NewLine +
			"            RTRIM(@NUCHEP)," + Environment.NewLine +
			"            @DADECO," + Environment.NewLine +
			"            @NUDETE," + Environment.NewLine +
			"            @DAFICO," + Environment.NewLine +
			"            @COSICO," + Environment.NewLine +
			"            CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
			"            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
			"            @COOC," + Environment.NewLine +
			"            @COSI," + Environment.NewLine +
			"            @COSU);" + Environment.NewLine + Environment.NewLine +

			"END";

			// A plain insert. NUCHEP is right-trimmed before going into its char(8) column. DADECO
			// and DAFICO lose any time part in their date columns, and DCRE/DMAJ are cast to whole
			// seconds. Repeating the four-column key fails on the primary key.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_CHEPCO;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_CHEPCO;",
				DestinationTableName = "belterex.RVG_CHEPCO",
				BatchSize = 50,
				NotifyAfter = 250,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// Smaller batches of 50 rows, with a notification every 250 rows, which is once every
			// fifth batch.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_CHESTU, its insert procedure and the EdeOld copy. V_RVG_ADH_OS
		/// aggregates this table.
		/// </summary>
		private void Create_RVG_CHESTU()
		{
			string sqlCommand;

			// Create table
			sqlCommand = "CREATE TABLE belterex.RVG_CHESTU (" + Environment.NewLine +
			"  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUCHEP varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CORAUP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DADEST date NOT NULL," + Environment.NewLine +
			"  STADUP char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COORGA char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSTAD varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DAFIST date NULL," + Environment.NewLine +
			"  CAFIST varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_CHESTU_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP, CORAUP, DADEST)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key is (COPACH, NUCHEP, CORAUP, DADEST). NUCHEP is varchar(12) here, not char(8)
			// as in RVG_CHEPCO, RVG_CTRCPB and RVG_NUCHEP. DAFIST is nullable. Only rows where it
			// is NULL are counted by V_RVG_ADH_OS, so setting it removes the row from that view's
			// totals.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_CHESTU" + Environment.NewLine +
			"       @COPACH char(2)," + Environment.NewLine +
			"       @NUCHEP char(8)," + Environment.NewLine +
			"       @CORAUP char(2)," + Environment.NewLine +
			"       @DADEST datetime," + Environment.NewLine +
			"       @STADUP char(1)," + Environment.NewLine +
			"       @COORGA char(4)," + Environment.NewLine +
			"       @COSTAD varchar(1)," + Environment.NewLine +
			"       @DAFIST datetime," + Environment.NewLine +
			"       @CAFIST varchar(1)," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_CHESTU" + Environment.NewLine +
			"           (COPACH," + Environment.NewLine +
			"            NUCHEP," + Environment.NewLine +
			"            CORAUP," + Environment.NewLine +
			"            DADEST," + Environment.NewLine +
			"            STADUP," + Environment.NewLine +
			"            COORGA," + Environment.NewLine +
			"            COSTAD," + Environment.NewLine +
			"            DAFIST," + Environment.NewLine +
			"            CAFIST," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ," + Environment.NewLine +
			"            COOC," + Environment.NewLine +
			"            COSI," + Environment.NewLine +
			"            COSU)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@COPACH," + Environment.NewLine +
			"            @NUCHEP," + Environment.NewLine +
			"            @CORAUP," + Environment.NewLine +
			"            @DADEST," + Environment.NewLine +
			"            @STADUP," + Environment.NewLine +
			"            @COORGA," + Environment.NewLine +
			"            @COSTAD," + Environment.NewLine +
			"            @DAFIST," + Environment.NewLine +
			"            @CAFIST," + Environment.NewLine +
			"            CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
			"            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
			"            @COOC," + Environment.NewLine +
			"            @COSI," + Environment.NewLine +
			"            @COSU);" + Environment.NewLine + Environment.NewLine +

			"END";

			// Inserts every parameter unchanged apart from the DCRE/DMAJ casts; there is no RTRIM
			// in this procedure. @NUCHEP is declared char(8). The value written to the varchar(12)
			// column is therefore at most 8 characters, and a shorter one keeps the blank padding
			// of char(8).
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_CHESTU;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_CHESTU;",
				DestinationTableName = "belterex.RVG_CHESTU",
				BatchSize = 50,
				NotifyAfter = 250,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// Batches of 50 rows, with a notification every 250.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_CTRCPB, its insert procedure and the EdeOld copy. V_RVG_ADH_CPB
		/// filters this table.
		/// </summary>
		private void Create_RVG_CTRCPB()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_CTRCPB (" + Environment.NewLine +
						 "  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  NUCHEP char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  DACECB date NOT NULL," + Environment.NewLine +
						 "  CRACEC char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  TYCECB char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  COMOEC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  CPSCTE varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
						 "  TYPRAG varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
						 "  COCFCE varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
						 "  DFCECB date NULL," + Environment.NewLine +
						 "  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
						 "  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
						 "  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
						 "  CONSTRAINT RVG_CTRCPB_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP, DACECB, CRACEC, TYCECB)" + Environment.NewLine +
						 "    WITH (" + Environment.NewLine +
						 "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
						 "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
						 ")" + Environment.NewLine +
						 "ON [PRIMARY]";

			// The key is (COPACH, NUCHEP, DACECB, CRACEC, TYCECB). DFCECB is nullable.
			// V_RVG_ADH_CPB keeps only rows where DFCECB is NULL and the TYCECB/CRACEC pair is one
			// of the two listed in that view.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procédure de mise à jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_CTRCPB" + Environment.NewLine +
						 "       @COPACH char(2)," + Environment.NewLine +
						 "       @NUCHEP char(8)," + Environment.NewLine +
						 "       @DACECB datetime," + Environment.NewLine +
						 "       @CRACEC char(2)," + Environment.NewLine +
						 "       @TYCECB char(1)," + Environment.NewLine +
						 "       @COMOEC char(4)," + Environment.NewLine +
						 "       @CPSCTE varchar(4)," + Environment.NewLine +
						 "       @TYPRAG varchar(2)," + Environment.NewLine +
						 "       @COCFCE varchar(2)," + Environment.NewLine +
						 "       @DFCECB datetime," + Environment.NewLine +
						 "       @DCRE datetime," + Environment.NewLine +
						 "       @DMAJ datetime," + Environment.NewLine +
						 "       @COOC char(4)," + Environment.NewLine +
						 "       @COSI char(1)" + Environment.NewLine +
						 "AS" + Environment.NewLine +
						 "BEGIN" + Environment.NewLine + Environment.NewLine +

						 "     INSERT INTO belterex.RVG_CTRCPB" + Environment.NewLine +
						 "         (COPACH," + Environment.NewLine +
						 "          NUCHEP," + Environment.NewLine +
						 "          DACECB," + Environment.NewLine +
						 "          CRACEC," + Environment.NewLine +
						 "          TYCECB," + Environment.NewLine +
						 "          COMOEC," + Environment.NewLine +
						 "          CPSCTE," + Environment.NewLine +
						 "          TYPRAG," + Environment.NewLine +
						 "          COCFCE," + Environment.NewLine +
						 "          DFCECB," + Environment.NewLine +
						 "          DCRE," + Environment.NewLine +
						 "          DMAJ," + Environment.NewLine +
						 "          COOC," + Environment.NewLine +
						 "          COSI," + Environment.NewLine +
						 "          COSU)" + Environment.NewLine +
						 "     VALUES" + Environment.NewLine +
						 "         (@COPACH," + Environment.NewLine +
						 "          @NUCHEP," + Environment.NewLine +
						 "          @DACECB," + Environment.NewLine +
						 "          @CRACEC," + Environment.NewLine +
						 "          @TYCECB," + Environment.NewLine +
						 "          @COMOEC," + Environment.NewLine +
						 "          @CPSCTE," + Environment.NewLine +
						 "          @TYPRAG," + Environment.NewLine +
						 "          @COCFCE," + Environment.NewLine +
						 "          @DFCECB," + Environment.NewLine +
						 "          CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
						 "          CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
						 "          @COOC," + Environment.NewLine +
						 "          @COSI," + Environment.NewLine +
						 "          '0');" + Environment.NewLine + Environment.NewLine +

						 "END";

			// The procedure takes fourteen parameters and none of them is for COSU. The NOT NULL
			// COSU column is written with the literal '0' on every call. SQL Server rejects a call
			// that still passes @COSU. The other values go in unchanged apart from the DCRE/DMAJ
			// casts.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
			{
				SourceDBId = LordarenDatabases.EdeOld,
				SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_CTRCPB;",
				SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_CTRCPB;",
				DestinationTableName = "belterex.RVG_CTRCPB",
				BatchSize = 50,
				NotifyAfter = 250,
				TimeOut = 0,
				Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
			};
			// Rows copied from EdeOld keep their own COSU values; only rows inserted through the
			// procedure get '0'. Batches of 50 rows, with a notification every 250.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_IPGMOU with two indexes, its insert procedure and the EdeOld copy.
		/// This copy uses the largest batches in this upgrade.
		/// </summary>
		private void Create_RVG_IPGMOU()
		{
			string sqlCommand;

			// Création de la table
			sqlCommand = "CREATE TABLE belterex.RVG_IPGMOU (" + Environment.NewLine +
			"  COPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DAENCH date NOT NULL," + Environment.NewLine +
			"  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CHEIPG char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CAENTR char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DASORT date NULL," + Environment.NewLine +
			"  CASORT varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  INNUEN varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  INNUSO varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COSICO varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  DAEICV varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DASICV varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COOVEN varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPAVE varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUCHVE varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COOACH varchar(60) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPAAC varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUCHAC varchar(12) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_IPGMOU_pk PRIMARY KEY CLUSTERED (COPAIP, NUNATI, DAENCH, COPACH, CHEIPG)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (COPAIP, NUNATI, DAENCH, COPACH, CHEIPG) lets the same animal have several
			// rows, told apart by DAENCH and the COPACH/CHEIPG pair. DASORT, CASORT and the
			// COPAVE/NUCHVE and COPAAC/NUCHAC pairs are all nullable.
			EnqueueWithInfo(sqlCommand);

			// Creation des index

			EnqueueCreateIndex("belterex", "RVG_IPGMOU", "RVG_IPGMOU_idx", "DASORT, CASORT");
			// idx covers (DASORT, CASORT) and idx2 covers (DAENCH, CAENTR). Both are queued before
			// the copy, so they are filled as the rows load.
			EnqueueCreateIndex("belterex", "RVG_IPGMOU", "RVG_IPGMOU_idx2", "DAENCH, CAENTR");

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_IPGMOU" + Environment.NewLine +
			"       @COPAIP char(2)," + Environment.NewLine +
			"       @NUNATI varchar(12)," + Environment.NewLine +
			"       @DAENCH datetime," + Environment.NewLine +
			"       @COPACH char(2)," + Environment.NewLine +
			"       @CHEIPG char(8)," + Environment.NewLine +
			"       @CAENTR varchar(1)," + Environment.NewLine +
			"       @DASORT datetime," + Environment.NewLine +
			"       @CASORT varchar(1)," + Environment.NewLine +
			"       @INNUEN varchar(1)," + Environment.NewLine +
			"       @INNUSO varchar(1)," + Environment.NewLine +
			"       @COSICO varchar(1)," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)," + Environment.NewLine +
			"       @DAEICV varchar(1)," + Environment.NewLine +
			"       @DASICV varchar(1)," + Environment.NewLine +
			"       @COOVEN varchar(60)," + Environment.NewLine +
			"       @COPAVE varchar(2)," + Environment.NewLine +
			"       @NUCHVE varchar(12)," + Environment.NewLine +
			"       @COOACH varchar(60)," + Environment.NewLine +
			"       @COPAAC varchar(2)," + Environment.NewLine +
			"       @NUCHAC varchar(12)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_IPGMOU" + Environment.NewLine +
			"           (COPAIP," + Environment.NewLine +
			"            NUNATI," + Environment.NewLine +
			"            DAENCH," + Environment.NewLine +
			"            COPACH," + Environment.NewLine +
			"            CHEIPG," + Environment.NewLine +
			"            CAENTR," + Environment.NewLine +
			"            DASORT," + Environment.NewLine +
			"            CASORT," + Environment.NewLine +
			"            INNUEN," + Environment.NewLine +
			"            INNUSO," + Environment.NewLine +
			"            COSICO," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ," + Environment.NewLine +
			"            COOC," + Environment.NewLine +
			"            COSI," + Environment.NewLine +
			"            COSU," + Environment.NewLine +
			"            DAEICV," + Environment.NewLine +
			"            DASICV," + Environment.NewLine +
			"            COOVEN," + Environment.NewLine +
			"            COPAVE," + Environment.NewLine +
			"            NUCHVE," + Environment.NewLine +
			"            COOACH," + Environment.NewLine +
			"            COPAAC," + Environment.NewLine +
			"            NUCHAC)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@COPAIP," + Environment.NewLine +
			"            RTRIM(@NUNATI)," + Environment.NewLine +
			"            @DAENCH," + Environment.NewLine +
			"            @COPACH," + Environment.NewLine +
			"            @CHEIPG," + Environment.NewLine +
			"            @CAENTR," + Environment.NewLine +
			"            @DASORT," + Environment.NewLine +
			"            @CASORT," + Environment.NewLine +
			"            @INNUEN," + Environment.NewLine +
			"            @INNUSO," + Environment.NewLine +
			"            @COSICO," + Environment.NewLine +
			"            CAST(@DCRE AS datetime2(0))," + Environment.NewLine + // Les valeurs en entrée correspondent à un datetime2(7)
			"            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
			"            @COOC," + Environment.NewLine +
			"            @COSI," + Environment.NewLine +
			"            @COSU," + Environment.NewLine +
			"            @DAEICV," + Environment.NewLine +
			"            @DASICV," + Environment.NewLine +
			"            @COOVEN," + Environment.NewLine +
			"            @COPAVE," + Environment.NewLine +
			"            @NUCHVE," + Environment.NewLine +
			"            @COOACH," + Environment.NewLine +
			"            @COPAAC," + Environment.NewLine +
			"            @NUCHAC)" + Environment.NewLine + Environment.NewLine +

			"END";

			// A plain insert of all 24 columns. NUNATI is right-trimmed, DAENCH and DASORT lose
			// their time part in the date columns, and DCRE/DMAJ are cast to whole seconds.
			// @CAENTR is varchar(1) while its column is char(1) NOT NULL. A NULL passed for any
			// NOT NULL column, such as CAENTR or COSI, fails the insert.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
				{
					SourceDBId = LordarenDatabases.EdeOld,
					SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_IPGMOU;",
					SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_IPGMOU;",
					DestinationTableName = "belterex.RVG_IPGMOU",
					BatchSize = 5000,
					NotifyAfter = 25000,
					TimeOut = 0,
					Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
				};
			// Batches of 5000 rows, with a notification every 25000, which is once every fifth
			// batch.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_LACT, five indexes, an insert procedure that derives three columns,
		/// and the EdeOld copy.
		/// </summary>
		private void Create_RVG_LACT()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_LACT (" + Environment.NewLine +
				 "  Bovin varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
				 "  CaNoQu varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
				 "  DaTaDe date NULL," + Environment.NewLine +
				 "  DaTariss1 date NOT NULL," + Environment.NewLine +
				 "  DuLact smallint NOT NULL," + Environment.NewLine +
				 "  LA305L int NOT NULL," + Environment.NewLine +
				 "  LaToLa int NOT NULL," + Environment.NewLine +
				 "  MG305L int NOT NULL," + Environment.NewLine +
				 "  MGToLa int NOT NULL," + Environment.NewLine +
				 "  MP305L int NOT NULL," + Environment.NewLine +
				 "  MPToLa int NOT NULL," + Environment.NewLine +
				 "  MSU305 int NOT NULL," + Environment.NewLine +
				 "  MSUToLa int NOT NULL," + Environment.NewLine +
				 "  NomBovi varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
				 "  NomPere varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
				 "  NuLact tinyint NOT NULL," + Environment.NewLine +
				 "  Race varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
				 "  TB305L smallint NOT NULL," + Environment.NewLine +
				 "  TBTOLA smallint NOT NULL," + Environment.NewLine +
				 "  TP305L smallint NOT NULL," + Environment.NewLine +
				 "  TPToLa smallint NOT NULL," + Environment.NewLine +
				 "  TyQuLa varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
				 "  UL varchar(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
				 "  Velage date NOT NULL," + Environment.NewLine +
				 "  Cheptel varchar(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
				 "  Departement varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
				 "  DtNaissance date NOT NULL," + Environment.NewLine +
				 "  Pays char(2) COLLATE French_CI_AS NOT NULL" + Environment.NewLine +
				 ")" + Environment.NewLine +
				 "ON [PRIMARY]";

			// The table has no primary key. Nothing stops the same animal and lactation from being
			// stored twice, whether by the procedure or by the copy. Its column order differs from
			// the procedure's parameter order. The INSERT below names every column, so the two
			// orders need not match.
			EnqueueWithInfo(sqlCommand);

			// Creation des index

			EnqueueCreateIndex("belterex", "RVG_LACT", "RVG_LACT_idx", "Pays, Bovin");
			// The index queued just above covers (Pays, Bovin). This one and the following ones
			// index UL, Cheptel, Velage and Departement on their own. The procedure fills Cheptel
			// and Departement only from UL.
			EnqueueCreateIndex("belterex", "RVG_LACT", "RVG_LACT_idx2", "UL");
			EnqueueCreateIndex("belterex", "RVG_LACT", "RVG_LACT_idx3", "Cheptel");
			EnqueueCreateIndex("belterex", "RVG_LACT", "RVG_LACT_idx4", "Velage");
			EnqueueCreateIndex("belterex", "RVG_LACT", "RVG_LACT_idx5", "Departement");

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_LACT" + Environment.NewLine +
			"       @Bovin varchar(12)," + Environment.NewLine +
			"       @CaNoQu varchar(1)," + Environment.NewLine +
			"       @DaTaDe varchar(10)," + Environment.NewLine +
			"       @DaTariss1 varchar(10)," + Environment.NewLine +
			"       @DuLact smallint," + Environment.NewLine +
			"       @LA305L int," + Environment.NewLine +
			"       @LaToLa int," + Environment.NewLine +
			"       @MG305L int," + Environment.NewLine +
			"       @MGToLa int," + Environment.NewLine +
			"       @MP305L int," + Environment.NewLine +
			"       @MPToLa int," + Environment.NewLine +
			"       @MSU305 int," + Environment.NewLine +
			"       @MSUToLa int," + Environment.NewLine +
			"       @NomBovi varchar(10)," + Environment.NewLine +
			"       @NomPere varchar(10)," + Environment.NewLine +
			"       @NuLact tinyint," + Environment.NewLine +
			"       @Race varchar(2)," + Environment.NewLine +
			"       @TB305L smallint," + Environment.NewLine +
			"       @TBTOLA smallint," + Environment.NewLine +
			"       @TP305L smallint," + Environment.NewLine +
			"       @TPToLa smallint," + Environment.NewLine +
			"       @TyQuLa varchar(2)," + Environment.NewLine +
			"       @UL varchar(13)," + Environment.NewLine +
			"       @Velage varchar(10)," + Environment.NewLine +
			"       @DaNais varchar(10)," + Environment.NewLine +
			"       @Pays varchar(2)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_LACT" + Environment.NewLine +
			"           (Bovin," + Environment.NewLine +
			"            CaNoQu," + Environment.NewLine +
			"            DaTaDe," + Environment.NewLine +
			"            DaTariss1," + Environment.NewLine +
			"            DuLact," + Environment.NewLine +
			"            LA305L," + Environment.NewLine +
			"            LaToLa," + Environment.NewLine +
			"            MG305L," + Environment.NewLine +
			"            MGToLa," + Environment.NewLine +
			"            MP305L," + Environment.NewLine +
			"            MPToLa," + Environment.NewLine +
			"            MSU305," + Environment.NewLine +
			"            MSUToLa," + Environment.NewLine +
			"            NomBovi," + Environment.NewLine +
			"            NomPere," + Environment.NewLine +
			"            NuLact," + Environment.NewLine +
			"            Race," + Environment.NewLine +
			"            TB305L," + Environment.NewLine +
			"            TBTOLA," + Environment.NewLine +
			"            TP305L," + Environment.NewLine +
			"            TPToLa," + Environment.NewLine +
			"            TyQuLa," + Environment.NewLine +
			"            UL," + Environment.NewLine +
			"            Velage," + Environment.NewLine +
			"            DtNaissance," + Environment.NewLine +
			"            Cheptel," + Environment.NewLine +
			"            Departement," + Environment.NewLine +
			"            Pays)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@Bovin," + Environment.NewLine +
			"            @CaNoQu," + Environment.NewLine +
			"            CONVERT(date, @DaTaDe, 102)," + Environment.NewLine +
			"            CONVERT(date, @DaTariss1, 102)," + Environment.NewLine +
			"            @DuLact," + Environment.NewLine +
			"            @LA305L," + Environment.NewLine +
			"            @LaToLa," + Environment.NewLine +
			"            @MG305L," + Environment.NewLine +
			"            @MGToLa," + Environment.NewLine +
			"            @MP305L," + Environment.NewLine +
			"            @MPToLa," + Environment.NewLine +
			"            @MSU305," + Environment.NewLine +
			"            @MSUToLa," + Environment.NewLine +
			"            @NomBovi," + Environment.NewLine +
			"            @NomPere," + Environment.NewLine +
			"            @NuLact," + Environment.NewLine +
			"            @Race," + Environment.NewLine +
			"            @TB305L," + Environment.NewLine +
			"            @TBTOLA," + Environment.NewLine +
			"            @TP305L," + Environment.NewLine +
			"            @TPToLa," + Environment.NewLine +
			"            @TyQuLa," + Environment.NewLine +
			"            @UL," + Environment.NewLine +
			"            CONVERT(date, @Velage, 102)," + Environment.NewLine +
			"            CONVERT(date, @DaNais, 102)," + Environment.NewLine +
			"            LEFT(@UL, 8)," + Environment.NewLine +
			"            LEFT(@UL, 2)," + Environment.NewLine +
			"            @Pays);" + Environment.NewLine + Environment.NewLine +

			"END";

			// Dates arrive as varchar(10) strings and are parsed with CONVERT style 102, which
			// reads yyyy.mm.dd. A string SQL Server cannot read in that style fails the conversion
			// and with it the insert. A NULL @DaTaDe gives a NULL DaTaDe. Cheptel and Departement
			// are not parameters but are cut from the start of @UL: for UL '1234567890123',
			// Cheptel is '12345678' and Departement is '12'. @DaNais is stored in DtNaissance.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
				{
					SourceDBId = LordarenDatabases.EdeOld,
					SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_LACT;",
					SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_LACT;",
					DestinationTableName = "belterex.RVG_LACT",
					BatchSize = 500,
					NotifyAfter = 2500,
					TimeOut = 0,
					Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
				};
			// Batches of 500 rows, with a notification every 2500, which is once every fifth
			// batch. Copied rows keep their stored Cheptel and Departement; these are not
			// recomputed from UL.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_NUCHEP, its insert procedure and the EdeOld copy.
		/// V_RVG_CheptelAsTiers starts from this table.
		/// </summary>
		private void Create_RVG_NUCHEP()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_NUCHEP (" + Environment.NewLine +
			"  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUCHEP char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CHESTU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  ABOLCH char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CODORGAINV varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  IPGMOU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CHEPID char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  IPG_MAJ datetime2(0) NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_NUCHEP_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (COPACH, NUCHEP) has NUCHEP fixed at char(8), giving one row per COPACH and
			// NUCHEP. Unlike the other tables, this one has no COOC, COSI or COSU columns, and
			// both DMAJ and IPG_MAJ are nullable.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_NUCHEP" + Environment.NewLine +
			"       @COPACH char(2)," + Environment.NewLine +
			"       @NUCHEP varchar(12)," + Environment.NewLine +
			"       @CHESTU char(1)," + Environment.NewLine +
			"       @ABOLCH char(1)," + Environment.NewLine +
			"       @CODORGAINV varchar(4)," + Environment.NewLine +
			"\t   @IPGMOU char(1)," + Environment.NewLine +
			"       @CHEPID char(1)," + Environment.NewLine +
			"       @IPG_MAJ datetime," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_NUCHEP" + Environment.NewLine +
			"           (COPACH," + Environment.NewLine +
			"            NUCHEP," + Environment.NewLine +
			"            CHESTU," + Environment.NewLine +
			"            ABOLCH," + Environment.NewLine +
			"            CODORGAINV," + Environment.NewLine +
			"\t        IPGMOU," + Environment.NewLine +
			"            CHEPID," + Environment.NewLine +
			"            IPG_MAJ," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@COPACH," + Environment.NewLine +
			"            LEFT(@NUCHEP, 8)," + Environment.NewLine +
			"            @CHESTU," + Environment.NewLine +
			"            @ABOLCH," + Environment.NewLine +
			"            @CODORGAINV," + Environment.NewLine +
			"\t        @IPGMOU," + Environment.NewLine +
			"            @CHEPID," + Environment.NewLine +
			"            @IPG_MAJ," + Environment.NewLine +
			"            @DCRE," + Environment.NewLine +
			"            @DMAJ);" + Environment.NewLine + Environment.NewLine +

			"END";

			// @NUCHEP is accepted as varchar(12), but LEFT keeps only its first 8 characters for
			// the char(8) key: '123456789012' is stored as '12345678'. Two numbers that share
			// their first eight characters therefore collide, and the second insert fails on the
			// primary key. DCRE and DMAJ are passed without the CAST used elsewhere and are
			// converted implicitly to datetime2(0) on insert.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
				{
					SourceDBId = LordarenDatabases.EdeOld,
					SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_NUCHEP;",
					SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_NUCHEP;",
					DestinationTableName = "belterex.RVG_NUCHEP",
					BatchSize = 50,
					NotifyAfter = 250,
					TimeOut = 0,
					Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
				};
			// Batches of 50 rows, with a notification every 250.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_PALMARES, its insert procedure, which replaces blanks and NULLs
		/// before inserting, and the EdeOld copy.
		/// </summary>
		private void Create_RVG_PALMARES()
		{
			string sqlCommand;

			// Création de la table
			sqlCommand = "CREATE TABLE belterex.RVG_PALMARES (" + Environment.NewLine +
			"  UL varchar(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  Civ varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  nom varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  rue varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  cp varchar(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  commune varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  Naisseur char(8) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  vCOPAIP char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  vnumero varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  vnom varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  race char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  dnais date NOT NULL," + Environment.NewLine +
			"  NomPere varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DuLact smallint NOT NULL," + Environment.NewLine +
			"  nblact tinyint NOT NULL," + Environment.NewLine +
			"  laittotal int NOT NULL," + Environment.NewLine +
			"  mgtotal decimal(10, 2) NOT NULL," + Environment.NewLine +
			"  mptotal decimal(10, 2) NOT NULL," + Environment.NewLine +
			"  mu decimal(10, 1) NOT NULL," + Environment.NewLine +
			"  dsortie date NULL," + Environment.NewLine +
			"  dentree date NOT NULL," + Environment.NewLine +
			"  dsortie_crit date NULL," + Environment.NewLine +
			"  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_PALMARES_pk PRIMARY KEY CLUSTERED (vCOPAIP, vnumero)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key (vCOPAIP, vnumero) allows one row per animal. nom, rue, cp and commune are
			// NOT NULL, which the procedure's default values satisfy. dsortie and dsortie_crit are
			// nullable.
			EnqueueWithInfo(sqlCommand);

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_PALMARES" + Environment.NewLine +
			"       @UL varchar(13)," + Environment.NewLine +
			"       @Civ varchar(4)," + Environment.NewLine +
			"       @nom varchar(30)," + Environment.NewLine +
			"       @rue varchar(30)," + Environment.NewLine +
			"       @cp varchar(5)," + Environment.NewLine +
			"       @commune varchar(30)," + Environment.NewLine +
			"       @Naisseur char(8)," + Environment.NewLine +
			"       @vCOPAIP varchar(2)," + Environment.NewLine +
			"       @vnumero varchar(12)," + Environment.NewLine +
			"       @vnom varchar(10)," + Environment.NewLine +
			"       @race char(2)," + Environment.NewLine +
			"       @dnais varchar(10)," + Environment.NewLine +
			"       @NomPere varchar(10)," + Environment.NewLine +
			"       @DuLact smallint," + Environment.NewLine +
			"       @nblact tinyint," + Environment.NewLine +
			"       @laittotal int," + Environment.NewLine +
			"       @mgtotal decimal(10, 2)," + Environment.NewLine +
			"       @mptotal decimal(10, 2)," + Environment.NewLine +
			"       @mu decimal(10, 1)," + Environment.NewLine +
			"       @dsortie varchar(10)," + Environment.NewLine +
			"       @dentree varchar(10)," + Environment.NewLine +
			"       @dsortie_crit datetime" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     IF (RTRIM(LTRIM(@dsortie))='') SET @dsortie=NULL;" + Environment.NewLine+Environment.NewLine+

			"     IF (@nom IS NULL) SET @nom='N/A';" + Environment.NewLine +
			"     IF (@rue IS NULL) SET @rue='N/A';" + Environment.NewLine +
			"     IF (@cp IS NULL) SET @cp='00000';" + Environment.NewLine +
			"     IF (@commune IS NULL) SET @commune='N/A';" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_PALMARES" + Environment.NewLine +
			"           (UL," + Environment.NewLine +
			"            Civ," + Environment.NewLine +
			"            nom," + Environment.NewLine +
			"            rue," + Environment.NewLine +
			"            cp," + Environment.NewLine +
			"            commune," + Environment.NewLine +
			"            Naisseur," + Environment.NewLine +
			"            vCOPAIP," + Environment.NewLine +
			"            vnumero," + Environment.NewLine +
			"            vnom," + Environment.NewLine +
			"            race," + Environment.NewLine +
			"            dnais," + Environment.NewLine +
			"            NomPere," + Environment.NewLine +
			"            DuLact," + Environment.NewLine +
			"            nblact," + Environment.NewLine +
			"            laittotal," + Environment.NewLine +
			"            mgtotal," + Environment.NewLine +
			"            mptotal," + Environment.NewLine +
			"            mu," + Environment.NewLine +
			"            dsortie," + Environment.NewLine +
			"            dentree," + Environment.NewLine +
			"            dsortie_crit," + Environment.NewLine +
			"            Cheptel)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@UL," + Environment.NewLine +
			"            @Civ," + Environment.NewLine +
			"            @nom," + Environment.NewLine +
			"            @rue," + Environment.NewLine +
			"            @cp," + Environment.NewLine +
			"            @commune," + Environment.NewLine +
			"            LEFT(@Naisseur, 8)," + Environment.NewLine +
			"            @vCOPAIP," + Environment.NewLine +
			"            @vnumero," + Environment.NewLine +
			"            @vnom," + Environment.NewLine +
			"            @race," + Environment.NewLine +
			"            CONVERT(date, @dnais, 102)," + Environment.NewLine +
			"            @NomPere," + Environment.NewLine +
			"            @DuLact," + Environment.NewLine +
			"            @nblact," + Environment.NewLine +
			"            @laittotal," + Environment.NewLine +
			"            @mgtotal," + Environment.NewLine +
			"            @mptotal," + Environment.NewLine +
			"            @mu," + Environment.NewLine +
			"            CONVERT(date, @dsortie, 102)," + Environment.NewLine +
			"            CONVERT(date, @dentree, 102)," + Environment.NewLine +
			"            @dsortie_crit," + Environment.NewLine +
			"            LEFT(@UL, 8));" + Environment.NewLine + Environment.NewLine +

			"END";

			// Before inserting, the procedure turns a blank or all-space @dsortie into NULL, so
			// that column stays NULL. It replaces a NULL nom, rue or commune with 'N/A' and a NULL
			// cp with '00000' so the NOT NULL columns accept the row. The text dates go through
			// CONVERT style 102. @dsortie_crit is already datetime and loses its time part in the
			// date column. Cheptel is the first 8 characters of @UL, as in RVG_LACT.
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
				{
					SourceDBId = LordarenDatabases.EdeOld,
					SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_PALMARES;",
					SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_PALMARES;",
					DestinationTableName = "belterex.RVG_PALMARES",
					BatchSize = 500,
					NotifyAfter = 1000,
					TimeOut = 0,
					Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
				};
			// Batches of 500 rows, with a notification every 1000, which is once every second
			// batch. Copied rows skip the N/A and 00000 substitutions.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues belterex.RVG_PERSID, an index on its three commune codes, its insert procedure
		/// and the EdeOld copy. V_RVG_PERSID joins this table to the remote commune list.
		/// </summary>
		private void Create_RVG_PERSID()
		{
			string sqlCommand;

			// Creation de la table
			sqlCommand = "CREATE TABLE belterex.RVG_PERSID (" + Environment.NewLine +
			"  NUPERS char(10) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  SICIVI varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPOST char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUDEPA char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUCOMM char(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NORASO varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  PRENOM varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  ADRES1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  ADRES2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  NUTELE varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
			"  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
			"  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
			"  NUSIPE varchar(14) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  COPRED varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
			"  CONSTRAINT RVG_PERSID_pk PRIMARY KEY CLUSTERED (NUPERS)" + Environment.NewLine +
			"    WITH (" + Environment.NewLine +
			"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
			"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
			")" + Environment.NewLine +
			"ON [PRIMARY]";

			// The key is NUPERS, a char(10) number that the views match against NUDETE, also
			// char(10) in RVG_CHEPCO. COPOST, NUDEPA and NUCOMM are NOT NULL. All three take part
			// in the join to remote.belterex_RFCOPO, where a NULL in any of them would match no
			// row.
			EnqueueWithInfo(sqlCommand);

			// Creation d'un index

			EnqueueCreateIndex("belterex", "RVG_PERSID", "RVG_PERSID_idx", "COPOST, NUDEPA, NUCOMM");

			// Creation de la procedure de mise a jour
			sqlCommand = "CREATE PROCEDURE belterex.sp_SPTBCH_V_RVG_PERSID" + Environment.NewLine +
			"       @NUPERS char(10)," + Environment.NewLine +
			"       @SICIVI varchar(4)," + Environment.NewLine +
			"       @COPOST char(5)," + Environment.NewLine +
			"       @NUDEPA char(2)," + Environment.NewLine +
			"       @NUCOMM char(3)," + Environment.NewLine +
			"       @NORASO varchar(30)," + Environment.NewLine +
			"       @PRENOM varchar(30)," + Environment.NewLine +
			"       @ADRES1 varchar(30)," + Environment.NewLine +
			"       @ADRES2 varchar(30)," + Environment.NewLine +
			"       @NUTELE varchar(30)," + Environment.NewLine +
			"       @DCRE datetime," + Environment.NewLine +
			"       @DMAJ datetime," + Environment.NewLine +
			"       @COOC char(4)," + Environment.NewLine +
			"       @COSI char(1)," + Environment.NewLine +
			"       @COSU char(1)," + Environment.NewLine +
			"       @NUSIPE varchar(14)," + Environment.NewLine +
			"       @COPRED varchar(2)" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"BEGIN" + Environment.NewLine + Environment.NewLine +

			"     INSERT INTO belterex.RVG_PERSID" + Environment.NewLine +
			"           (NUPERS," + Environment.NewLine +
			"            SICIVI," + Environment.NewLine +
			"            COPOST," + Environment.NewLine +
			"            NUDEPA," + Environment.NewLine +
			"            NUCOMM," + Environment.NewLine +
			"            NORASO," + Environment.NewLine +
			"            PRENOM," + Environment.NewLine +
			"            ADRES1," + Environment.NewLine +
			"            ADRES2," + Environment.NewLine +
			"            NUTELE," + Environment.NewLine +
			"            DCRE," + Environment.NewLine +
			"            DMAJ," + Environment.NewLine +
			"            COOC," + Environment.NewLine +
			"            COSI," + Environment.NewLine +
			"            COSU," + Environment.NewLine +
			"            NUSIPE," + Environment.NewLine +
			"            COPRED)" + Environment.NewLine +
			"     VALUES" + Environment.NewLine +
			"           (@NUPERS," + Environment.NewLine +
			"            RTRIM(@SICIVI)," + Environment.NewLine +
			"            @COPOST," + Environment.NewLine +
			"            @NUDEPA," + Environment.NewLine +
			"            @NUCOMM," + Environment.NewLine +
			"            @NORASO," + Environment.NewLine +
			"            @PRENOM," + Environment.NewLine +
			"            @ADRES1," + Environment.NewLine +
			"            @ADRES2," + Environment.NewLine +
			"            @NUTELE," + Environment.NewLine +
			"            @DCRE," + Environment.NewLine +
			"            @DMAJ," + Environment.NewLine +
			"            @COOC," + Environment.NewLine +
			"            @COSI," + Environment.NewLine +
			"            @COSU," + Environment.NewLine +
			"            @NUSIPE," + Environment.NewLine +
			"            @COPRED)" + Environment.NewLine + Environment.NewLine +

			"END";

			// Only SICIVI is right-trimmed; the other values, NUPERS included, go in as passed.
			// DCRE and DMAJ have no CAST and are converted implicitly to datetime2(0).
			EnqueueWithInfo(sqlCommand);

			// Remplissage
			SqlServerQueryBulkCopyParams queryBulkParams = new SqlServerQueryBulkCopyParams()
				{
					SourceDBId = LordarenDatabases.EdeOld,
					SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVG_PERSID;",
					SourceSqlReaderCommand = "SELECT * FROM belterex.RVG_PERSID;",
					DestinationTableName = "belterex.RVG_PERSID",
					BatchSize = 50,
					NotifyAfter = 250,
					TimeOut = 0,
					Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
				};
			// Batches of 50 rows, with a notification every 250.
			EnqueueBulkCopy(queryBulkParams);
		}

		/// <summary>
		/// Queues the views, in an order fixed by what each one selects from. V_RVG_PERSID comes
		/// before V_RVG_Detenteur. V_RVG_ADH_OS, V_RVG_DernierDetenteur, V_RVG_Detenteur and
		/// V_RVG_ADH_CPB come before V_RVG_INFOS_ADH_OS. V_RVG_DernierDetenteur and V_RVG_PERSID
		/// come before V_RVG_CheptelAsTiers. Moving a view above one it reads makes its CREATE VIEW
		/// fail.
		/// </summary>
		private void Create_Views()
		{
			// Holds each CREATE VIEW text in turn; each is queued before the next assignment
			// replaces it.
			string sqlCommand;

			// V_RVG_ADH_CPB keeps the RVG_CTRCPB rows that have no DFCECB and one of two type/race
			// pairs: TYCECB 'C' with CRACEC 'TR', or TYCECB 'R' with CRACEC '57'. Any other pair,
			// or a row with a DFCECB, is left out. One COPACH/NUCHEP can still appear more than
			// once if several of its rows match.
			sqlCommand = "CREATE VIEW belterex.V_RVG_ADH_CPB" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT c.COPACH,"+Environment.NewLine +
			"  \t     c.NUCHEP,"+Environment.NewLine +
			"         c.DACECB,"+Environment.NewLine +
			"         c.TYCECB,"+Environment.NewLine +
			"         c.CRACEC"+Environment.NewLine +
			"  FROM belterex.RVG_CTRCPB c"+Environment.NewLine +
			"  WHERE ((((c.TYCECB='C') AND (c.CRACEC='TR'))"+Environment.NewLine +
			"         OR"+Environment.NewLine +
			"         ((c.TYCECB='R') AND (c.CRACEC='57')))"+Environment.NewLine +
			"        AND"+Environment.NewLine +
			"         (c.DFCECB IS NULL)"+Environment.NewLine +
			"        );";

			// Must exist before V_RVG_INFOS_ADH_OS, which left-joins it.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_ADH_OS summarises RVG_CHESTU per COPACH and NUCHEP, counting only rows whose
			// DAFIST is NULL. NbAdhesion is their count, and Min/MaxDtAdhesion are their earliest
			// and latest DADEST. For example, three rows for one herd, one of them with a DAFIST,
			// give NbAdhesion 2, with the other two dates as min and max. A herd whose rows all
			// have a DAFIST does not appear.
			sqlCommand = "CREATE VIEW belterex.V_RVG_ADH_OS" + Environment.NewLine +
			"WITH SCHEMABINDING" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT COPACH, NUCHEP," + Environment.NewLine +
			"         COUNT(*) AS NbAdhesion," + Environment.NewLine +
			"         MIN(DADEST) AS MinDtAdhesion," + Environment.NewLine +
			"         MAX(DADEST) AS MaxDtAdhesion" + Environment.NewLine +
			"  FROM belterex.RVG_CHESTU" + Environment.NewLine +
			"  WHERE (DAFIST IS NULL)" + Environment.NewLine +
			"  GROUP BY COPACH, NUCHEP;";

			// WITH SCHEMABINDING ties the view to RVG_CHESTU. That table cannot be dropped, nor
			// its referenced columns altered, while the view exists. A later migration that
			// changes them has to drop this view first.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_PERSID adds the commune label LIBELO from the neighbour database to each
			// RVG_PERSID row, matching on NUCOMM, NUDEPA and COPOST together. The join is inner. A
			// person whose three codes have no row in remote.belterex_RFCOPO is absent from this
			// view and from every view that joins it. Several matching rows repeat the person.
			sqlCommand = "CREATE VIEW belterex.V_RVG_PERSID" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT d.NUPERS," + Environment.NewLine +
			"         d.SICIVI," + Environment.NewLine +
			"         d.NORASO," + Environment.NewLine +
			"         d.PRENOM," + Environment.NewLine +
			"         d.ADRES1," + Environment.NewLine +
			"         d.ADRES2," + Environment.NewLine +
			"         c.COPOST," + Environment.NewLine +
			"         c.LIBELO AS Commune," + Environment.NewLine +
			"         d.NUTELE," + Environment.NewLine +
			"         d.NUSIPE," + Environment.NewLine +
			"         d.COPRED" + Environment.NewLine +
			"  FROM belterex.RVG_PERSID d" + Environment.NewLine +
			"  INNER JOIN remote.belterex_RFCOPO c" + Environment.NewLine +
			"  ON (d.NUCOMM = c.NUCOMM)" + Environment.NewLine +
			"      AND (d.NUDEPA = c.NUDEPA)" + Environment.NewLine +
			"      AND (d.COPOST = c.COPOST);";

			// LIBELO is exposed as Commune. V_RVG_Detenteur and V_RVG_CheptelAsTiers read it by
			// that name, so renaming the alias breaks both.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_ConduiteCheptel renames the herd, holder and date columns of RVG_CHEPCO and
			// sets PaysDetenteur to the constant 'FR'. It has no filter, so rows with and without
			// DAFICO both appear, one output row per table row.
			sqlCommand = "CREATE VIEW belterex.V_RVG_ConduiteCheptel" + Environment.NewLine +
			"WITH SCHEMABINDING" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT c.COPACH AS PaysCheptel," + Environment.NewLine +
			"         c.NUCHEP AS NumCheptel," + Environment.NewLine +
			"         'FR' AS PaysDetenteur," + Environment.NewLine +
			"         c.NUDETE AS NumDetenteur," + Environment.NewLine +
			"         c.DADECO AS DtDebut," + Environment.NewLine +
			"         c.DAFICO AS DtFin" + Environment.NewLine +
			"  FROM belterex.RVG_CHEPCO c;";

			// Schema-bound like V_RVG_ADH_OS, so the RVG_CHEPCO columns it names are locked
			// against change while it exists.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_DernierDetenteur keeps the RVG_CHEPCO rows whose COSICO equals 0. COSICO is
			// char(1) and is compared with the number 0, so SQL Server converts the column to int
			// for the test: '0' passes and any other digit does not. More than one row per herd
			// can pass, and the views joining this one then return one row per passing holder.
			sqlCommand = "CREATE VIEW belterex.V_RVG_DernierDetenteur" + Environment.NewLine +
			"WITH SCHEMABINDING" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT c.COPACH," + Environment.NewLine +
			"         c.NUCHEP," + Environment.NewLine +
			"         c.NUDETE," + Environment.NewLine +
			"         c.DADECO," + Environment.NewLine +
			"         c.DAFICO" + Environment.NewLine +
			"  FROM belterex.RVG_CHEPCO c" + Environment.NewLine +
			"  WHERE c.COSICO=0";

			// Both V_RVG_INFOS_ADH_OS and V_RVG_CheptelAsTiers inner-join this view, so a herd
			// with no COSICO 0 row is missing from both.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_Detenteur reshapes V_RVG_PERSID into a fixed holder layout. It sets the
			// country to the constant 'FR', uses NUPERS as the holder number, and returns NULL for
			// Tel2, Fax, Courriel and Numagrin, which have no source column. PRENOM is not carried
			// over.
			sqlCommand = "CREATE VIEW belterex.V_RVG_Detenteur" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT 'FR' AS PaysDetenteur," + Environment.NewLine +
			"         det.NUPERS AS NumDetenteur," + Environment.NewLine +
			"         det.SICIVI AS Civil," + Environment.NewLine +
			"         det.NORASO AS Nom," + Environment.NewLine +
			"         det.ADRES1 AS Adresse," + Environment.NewLine +
			"         det.ADRES2 AS Adresse2," + Environment.NewLine +
			"         det.COPOST AS CPostal," + Environment.NewLine +
			"         det.Commune AS Commune," + Environment.NewLine +
			"         det.NUTELE AS Tel1," + Environment.NewLine +
			"         NULL AS Tel2," + Environment.NewLine +
			"         NULL AS Fax," + Environment.NewLine +
			"         NULL AS Courriel," + Environment.NewLine +
			"         det.NUSIPE AS Siren," + Environment.NewLine +
			"         NULL AS Numagrin" + Environment.NewLine +
			"  FROM belterex.V_RVG_PERSID det;";

			// V_RVG_INFOS_ADH_OS joins this view on NumDetenteur, which is NUPERS from RVG_PERSID.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_FG renames the RVG_BOFIGE columns with descriptive aliases, one output row per
			// table row. RGFIGE and the DCRE, DMAJ, COOC, COSI and COSU columns are left out.
			sqlCommand = "CREATE VIEW belterex.V_RVG_FG" + Environment.NewLine +
			"WITH SCHEMABINDING" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT f.COPAIP AS CpMere," + Environment.NewLine +
			"  \t     f.NUNATI AS NumMere,"+Environment.NewLine +
			"         f.DAFIGE AS DtFinGestation," + Environment.NewLine +
			"         f.COCOFG AS ConditionsFinGestation," + Environment.NewLine +
			"         f.COPCFG AS CpCheptel," + Environment.NewLine +
			"         f.NUCHFG AS NumCheptel," + Environment.NewLine +
			"         f.COFGMU AS CodeMultiple," + Environment.NewLine +
			"         f.COFIGE AS CodeFinGestation," + Environment.NewLine +
			"         f.RAVELA AS RangVelage" + Environment.NewLine +
			"  FROM belterex.RVG_BOFIGE f;";

			// Schema-bound to RVG_BOFIGE; no other view in this upgrade reads it.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_INFOS_ADH_OS builds one contact row per herd that has at least one RVG_CHESTU
			// row without DAFIST. V_RVG_ADH_OS supplies the herd and its counts,
			// V_RVG_DernierDetenteur its holder, V_RVG_Detenteur that holder's address, and
			// V_RVG_ADH_CPB any matching contract. The first two joins are inner, so a herd
			// missing a holder or an address is dropped. The contract join is a left join, so
			// herds without a match keep their row with NULL DtDebCPB, TypeContratCPB and
			// RaceContratCPB.
			sqlCommand = "CREATE VIEW belterex.V_RVG_INFOS_ADH_OS" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT TOP(100000)" + Environment.NewLine +
			"         adh.COPACH AS CpCheptel," + Environment.NewLine +
			"  \t\t adh.NUCHEP AS Cheptel," + Environment.NewLine +
			"         adr.Civil," + Environment.NewLine +
			"         adr.Nom," + Environment.NewLine +
			"         adr.Adresse," + Environment.NewLine +
			"         adr.Adresse2," + Environment.NewLine +
			"         adr.CPostal," + Environment.NewLine +
			"         adr.Commune," + Environment.NewLine +
			"         adr.Tel1," + Environment.NewLine +
			"         adr.Tel2," + Environment.NewLine +
			"         adr.Fax," + Environment.NewLine +
			"         adr.Courriel," + Environment.NewLine +
			"         adr.Siren," + Environment.NewLine +
			"         adr.Numagrin," + Environment.NewLine +
			"         adh.MaxDtAdhesion AS DtDernAdhOS," + Environment.NewLine +
			"         adh.NbAdhesion AS NbAdhesionOS," + Environment.NewLine +
			"         cpb.DACECB AS DtDebCPB," + Environment.NewLine +
			"         cpb.TYCECB AS TypeContratCPB," + Environment.NewLine +
			"         cpb.CRACEC AS RaceContratCPB" + Environment.NewLine +
			"  FROM belterex.V_RVG_ADH_OS adh" + Environment.NewLine +
			"  INNER JOIN belterex.V_RVG_DernierDetenteur det ON ((adh.COPACH=det.COPACH) AND (adh.NUCHEP=det.NUCHEP))" + Environment.NewLine +
			"  INNER JOIN belterex.V_RVG_Detenteur adr ON (det.NUDETE=adr.NumDetenteur)" + Environment.NewLine +
			"  LEFT JOIN belterex.V_RVG_ADH_CPB cpb ON ((adh.COPACH=cpb.COPACH) AND (adh.NUCHEP=cpb.NUCHEP))" + Environment.NewLine +
			"  ORDER BY adh.NUCHEP;";

			// SQL Server allows ORDER BY in a view only together with TOP, and TOP(100000) is what
			// lets the ORDER BY stand. It also caps the view at 100000 rows, with the ORDER BY
			// deciding which rows fall under the cap. Queries on the view get no ordering
			// guarantee from it and must sort the rows themselves. Each extra holder or contract
			// match adds rows for the same herd.
			EnqueueWithInfo(sqlCommand);

			// V_RVG_CheptelAsTiers presents each RVG_NUCHEP row as a Tiers record with TypeTiers
			// fixed at 16. It joins the herd's COSICO 0 holder from V_RVG_DernierDetenteur, and
			// that holder's person data from V_RVG_PERSID. Both joins are inner, so a herd without
			// such a holder, or whose holder has no commune match, is missing. Columns with no
			// source are NULL, and Pays is the constant 'FRANCE'.
			sqlCommand = "CREATE VIEW belterex.V_RVG_CheptelAsTiers" + Environment.NewLine +
			"AS" + Environment.NewLine +
			"  SELECT 16 AS TypeTiers," + Environment.NewLine +
			"         Chep.NUCHEP AS NumeroTiers," + Environment.NewLine +
			"         NULL AS ExternalTableId," + Environment.NewLine +
			"         RTRIM(ISNULL(Det.SICIVI,'') + ' ' + ISNULL(Det.NORASO,'')) AS Denomination," + Environment.NewLine +
			"         RTRIM(ISNULL(Det.SICIVI,'') + ' ' + ISNULL(Det.NORASO,'')) AS DenominationCourte," + Environment.NewLine +
			"         RTRIM(ISNULL(Det.SICIVI,'') + ' ' + ISNULL(Det.NORASO,'')) AS Destinataire1," + Environment.NewLine +
			"         NULL AS Destinataire2," + Environment.NewLine +
			"         NULL AS ComplAdresse," + Environment.NewLine +
			"         Det.ADRES1 AS AdresseVoie," + Environment.NewLine +
			"         Det.ADRES2 AS DistribSpeciale," + Environment.NewLine +
			"         Det.COPOST AS CPostal," + Environment.NewLine +
			"         Det.Commune AS Commune," + Environment.NewLine +
			"         'FRANCE' AS Pays," + Environment.NewLine +
			"         Det.NUTELE AS Tel1," + Environment.NewLine +
			"         NULL AS Tel2," + Environment.NewLine +
			"         NULL AS Fax," + Environment.NewLine +
			"         NULL AS Mail," + Environment.NewLine +
			"         ChCo.NUDETE AS NumDetenteur," + Environment.NewLine +
			"         NULL AS CodeOctave," + Environment.NewLine +
			"         Det.NUSIPE AS Siren," + Environment.NewLine +
			"         NULL AS Numagrin," + Environment.NewLine +
			"         ChCo.DADECO AS DtDebActivite," + Environment.NewLine +
			"         ChCo.DAFICO AS DtFinActivite," + Environment.NewLine +
			"         NULL AS CategorieCheptelBovin," + Environment.NewLine +
			"         NULL AS Siret," + Environment.NewLine +
			"         NULL AS Numagrit" + Environment.NewLine +
			"  FROM belterex.RVG_NUCHEP AS Chep" + Environment.NewLine +
			"  INNER JOIN belterex.V_RVG_DernierDetenteur AS ChCo" + Environment.NewLine +
			"  ON ((Chep.COPACH = ChCo.COPACH) AND (Chep.NUCHEP = ChCo.NUCHEP))" + Environment.NewLine +
			"  INNER JOIN belterex.V_RVG_PERSID AS Det" + Environment.NewLine +
			"  ON (ChCo.NUDETE = Det.NUPERS);";

			// Denomination, DenominationCourte and Destinataire1 share one expression. SICIVI and
			// NORASO, with NULLs replaced by empty strings, are joined by a space and then
			// right-trimmed. SICIVI 'M' with NORASO NULL gives 'M'. SICIVI NULL with NORASO 'NOM'
			// gives ' NOM', since only the right side is trimmed.
			EnqueueWithInfo(sqlCommand);
		}
	}
}
