/*
 * Queues the SQL Server work that takes the SolriLin database from schema version 7 to 8. It adds
 * synonyms into the Elevage and BelterexIpg databases, then twelve belterex.CL_ tables, each with
 * an insert procedure and a bulk copy of the same-named table from EdeOld, then three reporting
 * views. FillSqlCommands calls the private builders in a fixed order, and each builder works only
 * by appending through the base class's Enqueue helpers, so call order is queue order. The
 * sp_SPTBCH_V_ procedures take loosely typed input such as yyyy.mm.dd text dates or text flags and
 * convert it. Several of them also derive Cheptel and Departement from the leading characters of
 * UL or NUMEUL.
 */
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Belterex.Data;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;
using System;


namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// A Migrator from version 7 of the database to version 8.
    /// 
    /// </summary>
    /// <remarks>
    /// In order to be able to deploy the database, migration must be performed from Migrate0000To0001 to the
    /// penultimate migration. The mecanism is as follows:
    /// 1. for each database table (i.e. MP table), there exist 2 tables on the legacy database:
    ///   CL_XXX and V_XXX which are an exact reflection of each other: V_XXX is a readonly view of CL_XXX.
    /// 2. The present migration is responsible for copying CL_XXX to the migrated database.
    /// 3. The next migration is responsible for getting rid of CL_XXX and creating the reflecting views V_XXX.
    ///   The related migrator must also take care of the administration triggers to correctly persist data 
    ///   coming from with the program to V_XXX.
    /// 4. All subsequent migrations only have to bother about V_XXX just the same as they always did with XXX table.
    /// </remarks>
    internal class Migrate0007To0008 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceProvider"></param>
        public Migrate0007To0008(IServiceProvider serviceProvider) : 
      base(LordarenDatabases.SolriLin, serviceProvider)
        {
            // The neighbouring databases must meet these numbers before this migration runs. The
            // synonyms created in Create_Remotes point into BelterexIpg and Elevage, and the views
            // read through them.
            AddNeighborDbRequirement(LordarenDatabases.BelterexIpg, 4);
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 5);
        }


    /// <summary>
    /// Builds the migration's statement list. Synonyms go first and views go last because the views
    /// select from both the synonyms and the CL_ tables. SQL Server resolves a view's referenced
    /// objects when the view is created, so moving Create_Views earlier would make its CREATE VIEW
    /// statements fail. Each table builder is self-contained, covering its table, indexes,
    /// procedure and copy, and none refers to another CL_ table, so the twelve calls can be
    /// reordered among themselves.
    /// </summary>
    protected override void FillSqlCommands()
        {
            // The views join these synonyms as remote.ref_INSEE_COMMUNE, remote.belterex_ADR,
            // remote.belterex_DET and remote.belterex_CHS. Renaming the schema, database or table
            // arguments here means changing those view definitions as well.
            Create_Remotes();

            // CL_AGTS has to exist before Create_Views runs. V_ELEVEURS_CL_ACTIFS left-joins it
            // for the controller name, and V_CL_CPTE_RENDU inner-joins it for the adviser name.
            Create_CL_AGTS();
            Create_CL_CONTRAT();
            // CL_DET is keyed on Cheptel rather than UL, unlike most of the tables that follow.
            Create_CL_DET();
            Create_CL_FE_FICELV();
            Create_CL_FE_FPRFO();
            Create_CL_HIS_ADHCL();
            Create_CL_INTER();
            Create_CL_MAMCLI();
            Create_CL_OPTABO();
            Create_CL_PALMARES();
            // Besides the table and its insert procedure, this builder creates
            // sp_SPTBAF_CL_RFTXACTI, which fills DATEFIN across rate periods. That procedure is
            // only created here, not executed.
            Create_CL_RFTXACTI();
            // CL_UL is the driving table of the first two views, which filter and join on its UL,
            // Cheptel, SectCL and TDaCes columns.
            Create_CL_UL();

            // Besides the tables queued above, the views read belterex.V_CL_DERNIER_REFLET,
            // V_CL_REFLETS, CL_CPTE_RENDU, CL_CPTE_RENDU_TYPE and CL_PATHO. This class creates
            // none of these, so they must already exist in the target database when the queue
            // reaches this point.
            Create_Views();
        }

        /// <summary>
        /// Creates the four synonyms under the local remote schema. The target database names are
        /// looked up in DBStore when FillSqlCommands runs, not written as literals, so the synonyms
        /// point at whatever physical names the deployment configures for Elevage and BelterexIpg.
        /// </summary>
        private void Create_Remotes()
        {
            // Elevage supplies only the commune reference table.
            string sElevageDatabaseName = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // Judged from the synonym names the views use, the arguments are: local schema, target
            // database, target schema, target table. The result is remote.ref_INSEE_COMMUNE, which
            // the active-herders view joins on CodeInsee and reads POLE from.
            EnqueueCreateSynonym("remote", sElevageDatabaseName, "ref", "INSEE_COMMUNE");

            // Resolved once and shared by the three BelterexIpg synonyms below.
            string sBELTEREXIpgDatabaseName = DBStore.DatabaseName(LordarenDatabases.BelterexIpg);
            // remote.belterex_ADR supplies the herd address columns (Civil, Nom, Adresse,
            // Adresse2, CPostal, Commune) to both V_ELEVEURS_CL_ACTIFS and V_CL_CPTE_RENDU.
            EnqueueCreateSynonym("remote", sBELTEREXIpgDatabaseName, "belterex", "ADR");
            // remote.belterex_DET supplies only the Courriel column of V_ELEVEURS_CL_ACTIFS.
            // Because it is an inner join, it also drops any UL whose Cheptel has no row there.
            EnqueueCreateSynonym("remote", sBELTEREXIpgDatabaseName, "belterex", "DET");
            // remote.belterex_CHS links each Cheptel to its CodeINSEE, which is how the view
            // reaches the commune synonym. It is also an inner join, so a herd without a CHS row
            // is left out.
            EnqueueCreateSynonym("remote", sBELTEREXIpgDatabaseName, "belterex", "CHS");
        }

        /// <summary>
        /// Builds the agents table, with one row per three-character SectCL code, plus two indexes,
        /// an insert procedure, and a copy from EdeOld.
        /// </summary>
        private void Create_CL_AGTS()
        {

            // SectCL is the clustered primary key, so each sector code appears once. CL_UL.SectCL,
            // and the last three characters of CL_CPTE_RENDU.SectCL, are matched against it by the
            // views. Actif is a NOT NULL bit, which is why the insert procedure has to translate
            // its text input.
            EnqueueWithInfo("CREATE TABLE belterex.CL_AGTS (" + Environment.NewLine +
              "  Actif bit NOT NULL," + Environment.NewLine +
              "  Adr1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Adr2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Autres varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Civ varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Commune varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Copost varchar(5) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Email varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Lacto int NULL," + Environment.NewLine +
              "  Libsec varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Nom varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  SectCL varchar(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Tel1 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Tel2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Region varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibRegion varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  TypAgt varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  RespSect varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  CONSTRAINT CL_AGTS_pk PRIMARY KEY CLUSTERED (SectCL)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Secondary index on the Actif flag. It is queued before the bulk copy, so it is
            // filled as rows arrive rather than built afterwards.
            EnqueueCreateIndex("belterex", "CL_AGTS", "CL_AGTS_idx", "Actif");
            // Second secondary index, on Libsec; like the first, it exists before the data load.
            EnqueueCreateIndex("belterex", "CL_AGTS", "CL_AGTS_idx2", "Libsec");

            // Insert procedure for one agent row. @Actif arrives as text: 'ACTIF' stores 1 and
            // 'NON ACTIF' stores 0. Any other text, or NULL, leaves @bActif NULL, and because
            // Actif is NOT NULL the INSERT is then rejected. Every other parameter has the same
            // type as its column and is stored as passed; Nom and SectCL are NOT NULL, so a NULL
            // for either also rejects the row.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_AGTS" + Environment.NewLine +
              "      @Actif varchar(9)," + Environment.NewLine +
              "      @Adr1 varchar(30)," + Environment.NewLine +
              "      @Adr2 varchar(30)," + Environment.NewLine +
              "      @Autres varchar(20)," + Environment.NewLine +
              "      @Civ varchar(4)," + Environment.NewLine +
              "      @Commune varchar(30)," + Environment.NewLine +
              "      @Copost varchar(5)," + Environment.NewLine +
              "      @Email varchar(50)," + Environment.NewLine +
              "      @Fax varchar(20)," + Environment.NewLine +
              "      @Lacto int," + Environment.NewLine +
              "      @Libsec varchar(30)," + Environment.NewLine +
              "      @Nom varchar(30)," + Environment.NewLine +
              "      @SectCL varchar(3)," + Environment.NewLine +
              "      @Tel1 varchar(20)," + Environment.NewLine +
              "      @Tel2 varchar(20)," + Environment.NewLine +
              "      @Region varchar(3)," + Environment.NewLine +
              "      @LibRegion varchar(35)," + Environment.NewLine +
              "      @TypAgt varchar(1)," + Environment.NewLine +
              "      @RespSect varchar(1)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     DECLARE @bActif bit;" + Environment.NewLine +
              Environment.NewLine +
              "     IF (@Actif='ACTIF') SET @bActif=1;" + Environment.NewLine +
              "     IF (@Actif='NON ACTIF') SET @bActif=0;" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_AGTS" + Environment.NewLine +
              "           (Actif," + Environment.NewLine +
              "            Adr1," + Environment.NewLine +
              "            Adr2," + Environment.NewLine +
              "            Autres," + Environment.NewLine +
              "            Civ," + Environment.NewLine +
              "            Commune," + Environment.NewLine +
              "            Copost," + Environment.NewLine +
              "            Email," + Environment.NewLine +
              "            Fax," + Environment.NewLine +
              "            Lacto," + Environment.NewLine +
              "            Libsec," + Environment.NewLine +
              "            Nom," + Environment.NewLine +
              "            SectCL," + Environment.NewLine +
              "            Tel1," + Environment.NewLine +
              "            Tel2," + Environment.NewLine +
              "            Region," + Environment.NewLine +
              "            LibRegion," + Environment.NewLine +
              "            TypAgt," + Environment.NewLine +
              "            RespSect)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@bActif," + Environment.NewLine +
              "            @Adr1," + Environment.NewLine +
              "            @Adr2," + Environment.NewLine +
              "            @Autres," + Environment.NewLine +
              "            @Civ," + Environment.NewLine +
              "            @Commune," + Environment.NewLine +
              "            @Copost," + Environment.NewLine +
              "            @Email," + Environment.NewLine +
              "            @Fax," + Environment.NewLine +
              "            @Lacto," + Environment.NewLine +
              "            @Libsec," + Environment.NewLine +
              "            @Nom," + Environment.NewLine +
              "            @SectCL," + Environment.NewLine +
              "            @Tel1," + Environment.NewLine +
              "            @Tel2," + Environment.NewLine +
              "            @Region," + Environment.NewLine +
              "            @LibRegion," + Environment.NewLine +
              "            @TypAgt," + Environment.NewLine +
              "            @RespSect);" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Reads every row of the same-named table in the EdeOld database and writes it into
            // the new table, with a matching COUNT query on the same source. The reader is SELECT
            // *, so the source columns have to line up with the layout declared above. NotifyAfter
            // 100 is two batches of 50. Options is SqlBulkCopyOptions.Default, so no table lock is
            // requested, triggers do not fire and CHECK constraints are not checked; the primary
            // key and NOT NULL columns are still enforced.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_AGTS;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_AGTS;",
                DestinationTableName = "belterex.CL_AGTS",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // Queued after the CREATE TABLE, so the table exists when the copy runs. With
            // IGNORE_DUP_KEY OFF, a source row that repeats a SectCL makes the copy fail rather
            // than being skipped.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds the contract table, keyed by UL and membership start date, with its insert
        /// procedure and copy.
        /// </summary>
        private void Create_CL_CONTRAT()
        {
            // Army knife table with all the information relative to contract between a herder and Belterex:
            // * Persons working on the herd
            // * Name of the contract
            // * If the contract is about milking robot
            // * Group the genetic data is related to 
            // * Which organisation is in charge of measures
            EnqueueWithInfo("CREATE TABLE belterex.CL_CONTRAT (" + Environment.NewLine +
              "  CodPays varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  UL varchar(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Cheptel varchar(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  AdhCLDeb date NOT NULL," + Environment.NewLine +
              "  AdhCLFin date NULL," + Environment.NewLine +
              "  NatureContrat varchar(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodRespMesur varchar(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodRobTrai varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibRobTrai varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  FRPACL varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodPreRobTrai bit NOT NULL," + Environment.NewLine +
              "  SectCL varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  CONSTRAINT CL_CONTRAT_pk PRIMARY KEY CLUSTERED (UL, AdhCLDeb)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. @CodPreRobTrai arrives as text, and the value 'O' is rewritten to
            // the character '0', which converts to bit 0 on insert. Cheptel is not a parameter; it
            // is the first eight characters of @UL, so UL '1234567890123' gives Cheptel
            // '12345678'. The datetime parameters lose their time part when stored in the date
            // columns AdhCLDeb and AdhCLFin.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_CONTRAT" + Environment.NewLine +
              "       @CodPays varchar(2)," + Environment.NewLine +
              "       @UL varchar(13)," + Environment.NewLine +
              "       @AdhCLDeb datetime," + Environment.NewLine +
              "       @AdhCLFin datetime," + Environment.NewLine +
              "       @NatureContrat varchar(1)," + Environment.NewLine +
              "       @CodRespMesur varchar(1)," + Environment.NewLine +
              "       @CodRobTrai varchar(1)," + Environment.NewLine +
              "       @LibRobTrai varchar(30)," + Environment.NewLine +
              "       @FRPACL varchar(2)," + Environment.NewLine +
              "       @CodPreRobTrai varchar(1)," + Environment.NewLine +
              "       @SectCL varchar(3)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "	 IF (@CodPreRobTrai='O') SET @CodPreRobTrai='0';" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_CONTRAT" + Environment.NewLine +
              "           (CodPays," + Environment.NewLine +
              "            UL," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            AdhCLDeb," + Environment.NewLine +
              "            AdhCLFin," + Environment.NewLine +
              "            NatureContrat," + Environment.NewLine +
              "            CodRespMesur," + Environment.NewLine +
              "            CodRobTrai," + Environment.NewLine +
              "            LibRobTrai," + Environment.NewLine +
              "            FRPACL," + Environment.NewLine +
              "            CodPreRobTrai," + Environment.NewLine +
              "            SectCL)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@CodPays," + Environment.NewLine +
              "            @UL," + Environment.NewLine +
              "            LEFT(@UL,8)," + Environment.NewLine +
              "            @AdhCLDeb," + Environment.NewLine +
              "            @AdhCLFin," + Environment.NewLine +
              "            @NatureContrat," + Environment.NewLine +
              "            @CodRespMesur," + Environment.NewLine +
              "            @CodRobTrai," + Environment.NewLine +
              "            @LibRobTrai," + Environment.NewLine +
              "            @FRPACL," + Environment.NewLine +
              "            @CodPreRobTrai," + Environment.NewLine +
              "            @SectCL);" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Same copy pattern as the agents table, in batches of 500 with a progress notice
            // every 1000 rows.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_CONTRAT;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_CONTRAT;",
                DestinationTableName = "belterex.CL_CONTRAT",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // The copy writes the table directly and does not go through the procedure queued just
            // before it. Cheptel therefore comes from the source rows, not from LEFT(@UL,8).
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds the herd table, keyed by Cheptel, with a UL index, an insert procedure and a
        /// copy.
        /// </summary>
        private void Create_CL_DET()
        {
            // Table issue de l'union des tables DET (ADHERENTS_CL) et CHS (CHEPTELS)
            EnqueueWithInfo("CREATE TABLE belterex.CL_DET (" + Environment.NewLine +
              "  Adr1 varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Adr2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Civ varchar(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodAct bit NOT NULL," + Environment.NewLine +
              "  Commune varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CoPost varchar(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Email varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  NomPre varchar(30) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  SectIPG varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Tel1 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Tel2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  UL char(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_DET_pk PRIMARY KEY CLUSTERED (Cheptel)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Cheptel is the clustered key, so lookups by the char(13) UL are served by this
            // separate index.
            EnqueueCreateIndex("belterex", "CL_DET", "CL_DET_idx", "UL");

            // Insert procedure. Departement is derived from the herd number rather than passed in:
            // it is the first two characters of @Cheptel, so Cheptel '12345678' stores Departement
            // '12'. @CodAct is already a bit and is stored as passed. Adr1, Civ, Commune, CoPost,
            // NomPre and UL are NOT NULL, so NULL for any of them rejects the row.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_DET" + Environment.NewLine +
              "       @Adr1 varchar(30)," + Environment.NewLine +
              "       @Adr2 varchar(30)," + Environment.NewLine +
              "       @Cheptel char(8)," + Environment.NewLine +
              "       @Civ varchar(4)," + Environment.NewLine +
              "       @CodAct bit," + Environment.NewLine +
              "       @Commune varchar(30)," + Environment.NewLine +
              "       @CoPost varchar(5)," + Environment.NewLine +
              "       @Email varchar(50)," + Environment.NewLine +
              "       @Fax varchar(20)," + Environment.NewLine +
              "       @NomPre varchar(30)," + Environment.NewLine +
              "       @SectIPG varchar(3)," + Environment.NewLine +
              "       @Tel1 varchar(20)," + Environment.NewLine +
              "       @Tel2 varchar(20)," + Environment.NewLine +
              "       @UL char(13)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_DET" + Environment.NewLine +
              "           (Adr1," + Environment.NewLine +
              "            Adr2," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            Civ," + Environment.NewLine +
              "            CodAct," + Environment.NewLine +
              "            Commune," + Environment.NewLine +
              "            CoPost," + Environment.NewLine +
              "            Email," + Environment.NewLine +
              "            Fax," + Environment.NewLine +
              "            NomPre," + Environment.NewLine +
              "            SectIPG," + Environment.NewLine +
              "            Tel1," + Environment.NewLine +
              "            Tel2," + Environment.NewLine +
              "            UL," + Environment.NewLine +
              "            Departement)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@Adr1," + Environment.NewLine +
              "            @Adr2," + Environment.NewLine +
              "            @Cheptel," + Environment.NewLine +
              "            @Civ," + Environment.NewLine +
              "            @CodAct," + Environment.NewLine +
              "            @Commune," + Environment.NewLine +
              "            @CoPost," + Environment.NewLine +
              "            @Email," + Environment.NewLine +
              "            @Fax," + Environment.NewLine +
              "            @NomPre," + Environment.NewLine +
              "            @SectIPG," + Environment.NewLine +
              "            @Tel1," + Environment.NewLine +
              "            @Tel2," + Environment.NewLine +
              "            @UL," + Environment.NewLine +
              "            LEFT(@Cheptel, 2));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies the source table in batches of 50, with progress every 100 rows.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_DET;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_DET;",
                DestinationTableName = "belterex.CL_DET",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // Runs after the UL index exists, so that index is maintained during the load.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_FE_FICELV, keyed by COPAUL and NUMEUL, with its insert procedure and copy.
        /// </summary>
        private void Create_CL_FE_FICELV()
        {

            // The primary key is the pair COPAUL, NUMEUL, so each pair holds one row whatever its
            // DATEFI, and a second row for the same pair is rejected. The decimal(5, 1) columns
            // hold at most 9999.9, tinyint 0 to 255 and smallint up to 32767; larger values fail
            // to insert. The six MR bit columns, DMAJ, Cheptel and Departement are NOT NULL.
            EnqueueWithInfo("CREATE TABLE belterex.CL_FE_FICELV (" + Environment.NewLine +
              "  COPAUL char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  NUMEUL char(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DATEFI date NOT NULL," + Environment.NewLine +
              "  NUMICR char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  SPSAU decimal(5, 1) NULL," + Environment.NewLine +
              "  SPSCOP decimal(5, 1) NULL," + Environment.NewLine +
              "  SPSFP decimal(5, 1) NULL," + Environment.NewLine +
              "  SPSFPP decimal(5, 1) NULL," + Environment.NewLine +
              "  SPSFPT decimal(5, 1) NULL," + Environment.NewLine +
              "  SPSFPM decimal(5, 1) NULL," + Environment.NewLine +
              "  TLEFFM smallint NULL," + Environment.NewLine +
              "  TLAGEM tinyint NULL," + Environment.NewLine +
              "  TLNBGE smallint NULL," + Environment.NewLine +
              "  TVNAIS tinyint NULL," + Environment.NewLine +
              "  TVNBVA smallint NULL," + Environment.NewLine +
              "  TVENGR tinyint NULL," + Environment.NewLine +
              "  TVNBTA smallint NULL," + Environment.NewLine +
              "  TVPRBL smallint NULL," + Environment.NewLine +
              "  TVBVEN tinyint NULL," + Environment.NewLine +
              "  SAENHE tinyint NULL," + Environment.NewLine +
              "  SAENMA tinyint NULL," + Environment.NewLine +
              "  SACPFO tinyint NULL," + Environment.NewLine +
              "  FPENFN smallint NULL," + Environment.NewLine +
              "  FPENFP smallint NULL," + Environment.NewLine +
              "  FPENFK smallint NULL," + Environment.NewLine +
              "  FPCCFU tinyint NULL," + Environment.NewLine +
              "  FPHAFU decimal(5, 1) NULL," + Environment.NewLine +
              "  FPCCLI tinyint NULL," + Environment.NewLine +
              "  FPHALI decimal(5, 1) NULL," + Environment.NewLine +
              "  FPCCPU tinyint NULL," + Environment.NewLine +
              "  FPHAPU decimal(5, 1) NULL," + Environment.NewLine +
              "  MRMAIS bit NOT NULL," + Environment.NewLine +
              "  MRHERB bit NOT NULL," + Environment.NewLine +
              "  MRENSI bit NOT NULL," + Environment.NewLine +
              "  MRFOIN bit NOT NULL," + Environment.NewLine +
              "  MRENRU bit NOT NULL," + Environment.NewLine +
              "  MREGAI bit NOT NULL," + Environment.NewLine +
              "  CSSILO smallint NULL," + Environment.NewLine +
              "  CSBOTT smallint NULL," + Environment.NewLine +
              "  AVFOIN smallint NULL," + Environment.NewLine +
              "  AVPAIL smallint NULL," + Environment.NewLine +
              "  AVHERB smallint NULL," + Environment.NewLine +
              "  AVMAIS smallint NULL," + Environment.NewLine +
              "  AVENRU smallint NULL," + Environment.NewLine +
              "  LGVALA smallint NULL," + Environment.NewLine +
              "  LGBOEU smallint NULL," + Environment.NewLine +
              "  LGTAUR smallint NULL," + Environment.NewLine +
              "  LGGELA smallint NULL," + Environment.NewLine +
              "  LGVEAU smallint NULL," + Environment.NewLine +
              "  LGVAAL smallint NULL," + Environment.NewLine +
              "  CIHARE smallint NULL," + Environment.NewLine +
              "  CIHAPA smallint NULL," + Environment.NewLine +
              "  CIPMBA smallint NULL," + Environment.NewLine +
              "  DMAJ datetime2(7) NOT NULL," + Environment.NewLine +
              "  VETOINFO varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  INSINFO varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  FORALTINFO varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_FE_FICELV_pk PRIMARY KEY CLUSTERED (COPAUL, NUMEUL)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. Two dates arrive as text: @DATEFI is read with style 102
            // (yyyy.mm.dd), and @DMAJ with style 121 (yyyy-mm-dd hh:mi:ss.mmm) into datetime2(7).
            // Text CONVERT cannot read under that style raises an error and nothing is inserted.
            // Cheptel and Departement are not parameters; they are the first eight and first two
            // characters of @NUMEUL. The MR bit parameters have no NULL default, so a NULL there
            // rejects the row.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_FE_FICELV" + Environment.NewLine +
                            "      @COPAUL char(2)," + Environment.NewLine +
                            "      @NUMEUL char(13)," + Environment.NewLine +
                            "      @DATEFI varchar(10)," + Environment.NewLine +
                            "      @NUMICR char(5)," + Environment.NewLine +
                            "      @SPSAU decimal(5, 1)," + Environment.NewLine +
                            "      @SPSCOP decimal(5, 1)," + Environment.NewLine +
                            "      @SPSFP decimal(5, 1)," + Environment.NewLine +
                            "      @SPSFPP decimal(5, 1)," + Environment.NewLine +
                            "      @SPSFPT decimal(5, 1)," + Environment.NewLine +
                            "      @SPSFPM decimal(5, 1)," + Environment.NewLine +
                            "      @TLEFFM smallint," + Environment.NewLine +
                            "      @TLAGEM tinyint," + Environment.NewLine +
                            "      @TLNBGE smallint," + Environment.NewLine +
                            "      @TVNAIS tinyint," + Environment.NewLine +
                            "      @TVNBVA smallint," + Environment.NewLine +
                            "      @TVENGR tinyint," + Environment.NewLine +
                            "      @TVNBTA smallint," + Environment.NewLine +
                            "      @TVPRBL smallint," + Environment.NewLine +
                            "      @TVBVEN tinyint," + Environment.NewLine +
                            "      @SAENHE tinyint," + Environment.NewLine +
                            "      @SAENMA tinyint," + Environment.NewLine +
                            "      @SACPFO tinyint," + Environment.NewLine +
                            "      @FPENFN smallint," + Environment.NewLine +
                            "      @FPENFP smallint," + Environment.NewLine +
                            "      @FPENFK smallint," + Environment.NewLine +
                            "      @FPCCFU tinyint," + Environment.NewLine +
                            "      @FPHAFU decimal(5, 1)," + Environment.NewLine +
                            "      @FPCCLI tinyint," + Environment.NewLine +
                            "      @FPHALI decimal(5, 1)," + Environment.NewLine +
                            "      @FPCCPU tinyint," + Environment.NewLine +
                            "      @FPHAPU decimal(5, 1)," + Environment.NewLine +
                            "      @MRMAIS bit," + Environment.NewLine +
                            "      @MRHERB bit," + Environment.NewLine +
                            "      @MRENSI bit," + Environment.NewLine +
                            "      @MRFOIN bit," + Environment.NewLine +
                            "      @MRENRU bit," + Environment.NewLine +
                            "      @MREGAI bit," + Environment.NewLine +
                            "      @CSSILO smallint," + Environment.NewLine +
                            "      @CSBOTT smallint," + Environment.NewLine +
                            "      @AVFOIN smallint," + Environment.NewLine +
                            "      @AVPAIL smallint," + Environment.NewLine +
                            "      @AVHERB smallint," + Environment.NewLine +
                            "      @AVMAIS smallint," + Environment.NewLine +
                            "      @AVENRU smallint," + Environment.NewLine +
                            "      @LGVALA smallint," + Environment.NewLine +
                            "      @LGBOEU smallint," + Environment.NewLine +
                            "      @LGTAUR smallint," + Environment.NewLine +
                            "      @LGGELA smallint," + Environment.NewLine +
                            "      @LGVEAU smallint," + Environment.NewLine +
                            "      @LGVAAL smallint," + Environment.NewLine +
                            "      @CIHARE smallint," + Environment.NewLine +
                            "      @CIHAPA smallint," + Environment.NewLine +
                            "      @CIPMBA smallint," + Environment.NewLine +
                            "      @DMAJ varchar(30)," + Environment.NewLine +
                            "      @VETOINFO varchar(50)," + Environment.NewLine +
                            "      @INSINFO varchar(50)," + Environment.NewLine +
                            "      @FORALTINFO varchar(50)" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "     INSERT INTO belterex.CL_FE_FICELV" + Environment.NewLine +
                            "     	(COPAUL," + Environment.NewLine +
                            "         NUMEUL," + Environment.NewLine +
                            "         DATEFI," + Environment.NewLine +
                            "         NUMICR," + Environment.NewLine +
                            "         SPSAU," + Environment.NewLine +
                            "         SPSCOP," + Environment.NewLine +
                            "         SPSFP," + Environment.NewLine +
                            "         SPSFPP," + Environment.NewLine +
                            "         SPSFPT," + Environment.NewLine +
                            "         SPSFPM," + Environment.NewLine +
                            "         TLEFFM," + Environment.NewLine +
                            "         TLAGEM," + Environment.NewLine +
                            "         TLNBGE," + Environment.NewLine +
                            "         TVNAIS," + Environment.NewLine +
                            "         TVNBVA," + Environment.NewLine +
                            "         TVENGR," + Environment.NewLine +
                            "         TVNBTA," + Environment.NewLine +
                            "         TVPRBL," + Environment.NewLine +
                            "         TVBVEN," + Environment.NewLine +
                            "         SAENHE," + Environment.NewLine +
                            "         SAENMA," + Environment.NewLine +
                            "         SACPFO," + Environment.NewLine +
                            "         FPENFN," + Environment.NewLine +
                            "         FPENFP," + Environment.NewLine +
                            "         FPENFK," + Environment.NewLine +
                            "         FPCCFU," + Environment.NewLine +
                            "         FPHAFU," + Environment.NewLine +
                            "         FPCCLI," + Environment.NewLine +
                            "         FPHALI," + Environment.NewLine +
                            "         FPCCPU," + Environment.NewLine +
                            "         FPHAPU," + Environment.NewLine +
                            "         MRMAIS," + Environment.NewLine +
                            "         MRHERB," + Environment.NewLine +
                            "         MRENSI," + Environment.NewLine +
                            "         MRFOIN," + Environment.NewLine +
                            "         MRENRU," + Environment.NewLine +
                            "         MREGAI," + Environment.NewLine +
                            "         CSSILO," + Environment.NewLine +
                            "         CSBOTT," + Environment.NewLine +
                            "         AVFOIN," + Environment.NewLine +
                            "         AVPAIL," + Environment.NewLine +
                            "         AVHERB," + Environment.NewLine +
                            "         AVMAIS," + Environment.NewLine +
                            "         AVENRU," + Environment.NewLine +
                            "         LGVALA," + Environment.NewLine +
                            "         LGBOEU," + Environment.NewLine +
                            "         LGTAUR," + Environment.NewLine +
                            "         LGGELA," + Environment.NewLine +
                            "         LGVEAU," + Environment.NewLine +
                            "         LGVAAL," + Environment.NewLine +
                            "         CIHARE," + Environment.NewLine +
                            "         CIHAPA," + Environment.NewLine +
                            "         CIPMBA," + Environment.NewLine +
                            "         DMAJ," + Environment.NewLine +
                            "         VETOINFO," + Environment.NewLine +
                            "         INSINFO," + Environment.NewLine +
                            "         FORALTINFO," + Environment.NewLine +
                            "         Cheptel," + Environment.NewLine +
                            "         Departement)" + Environment.NewLine +
                            "     VALUES" + Environment.NewLine +
                            "     	(@COPAUL," + Environment.NewLine +
                            "         @NUMEUL," + Environment.NewLine +
                            "         CONVERT(date, @DATEFI, 102)," + Environment.NewLine +
                            "         @NUMICR," + Environment.NewLine +
                            "         @SPSAU," + Environment.NewLine +
                            "         @SPSCOP," + Environment.NewLine +
                            "         @SPSFP," + Environment.NewLine +
                            "         @SPSFPP," + Environment.NewLine +
                            "         @SPSFPT," + Environment.NewLine +
                            "         @SPSFPM," + Environment.NewLine +
                            "         @TLEFFM," + Environment.NewLine +
                            "         @TLAGEM," + Environment.NewLine +
                            "         @TLNBGE," + Environment.NewLine +
                            "         @TVNAIS," + Environment.NewLine +
                            "         @TVNBVA," + Environment.NewLine +
                            "         @TVENGR," + Environment.NewLine +
                            "         @TVNBTA," + Environment.NewLine +
                            "         @TVPRBL," + Environment.NewLine +
                            "         @TVBVEN," + Environment.NewLine +
                            "         @SAENHE," + Environment.NewLine +
                            "         @SAENMA," + Environment.NewLine +
                            "         @SACPFO," + Environment.NewLine +
                            "         @FPENFN," + Environment.NewLine +
                            "         @FPENFP," + Environment.NewLine +
                            "         @FPENFK," + Environment.NewLine +
                            "         @FPCCFU," + Environment.NewLine +
                            "         @FPHAFU," + Environment.NewLine +
                            "         @FPCCLI," + Environment.NewLine +
                            "         @FPHALI," + Environment.NewLine +
                            "         @FPCCPU," + Environment.NewLine +
                            "         @FPHAPU," + Environment.NewLine +
                            "         @MRMAIS," + Environment.NewLine +
                            "         @MRHERB," + Environment.NewLine +
                            "         @MRENSI," + Environment.NewLine +
                            "         @MRFOIN," + Environment.NewLine +
                            "         @MRENRU," + Environment.NewLine +
                            "         @MREGAI," + Environment.NewLine +
                            "         @CSSILO," + Environment.NewLine +
                            "         @CSBOTT," + Environment.NewLine +
                            "         @AVFOIN," + Environment.NewLine +
                            "         @AVPAIL," + Environment.NewLine +
                            "         @AVHERB," + Environment.NewLine +
                            "         @AVMAIS," + Environment.NewLine +
                            "         @AVENRU," + Environment.NewLine +
                            "         @LGVALA," + Environment.NewLine +
                            "         @LGBOEU," + Environment.NewLine +
                            "         @LGTAUR," + Environment.NewLine +
                            "         @LGGELA," + Environment.NewLine +
                            "         @LGVEAU," + Environment.NewLine +
                            "         @LGVAAL," + Environment.NewLine +
                            "         @CIHARE," + Environment.NewLine +
                            "         @CIHAPA," + Environment.NewLine +
                            "         @CIPMBA," + Environment.NewLine +
                            "         CONVERT(datetime2(7), @DMAJ, 121)," + Environment.NewLine +
                            "         @VETOINFO," + Environment.NewLine +
                            "         @INSINFO," + Environment.NewLine +
                            "         @FORALTINFO," + Environment.NewLine +
                            "         LEFT(@NUMEUL, 8)," + Environment.NewLine +
                            "         LEFT(@NUMEUL, 2));" + Environment.NewLine +
                            Environment.NewLine +
                            "END");

            // Copies the source table in batches of 50, with progress every 100 rows.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_FE_FICELV;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_FE_FICELV;",
                DestinationTableName = "belterex.CL_FE_FICELV",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // Because the copy bypasses the procedure, Cheptel and Departement must come from the
            // source rows themselves, and both columns are NOT NULL.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_FE_FPRFO, whose key includes the update timestamp, with its insert procedure
        /// and copy.
        /// </summary>
        private void Create_CL_FE_FPRFO()
        {
            // DMAJ is part of the primary key with COPAUL, NUMEUL and TYPFOU. The same NUMEUL and
            // TYPFOU can therefore hold several rows that differ only by update timestamp, to the
            // 100-nanosecond precision of datetime2(7). All four TMS amounts are NOT NULL
            // decimal(5, 1), so a NULL amount or one above 9999.9 is rejected.
            EnqueueWithInfo("CREATE TABLE belterex.CL_FE_FPRFO (" + Environment.NewLine +
              "  COPAUL char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  NUMEUL char(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  TYPFOU tinyint NOT NULL," + Environment.NewLine +
              "  TMSREC decimal(5, 1) NOT NULL," + Environment.NewLine +
              "  TMSRDT decimal(5, 1) NOT NULL," + Environment.NewLine +
              "  TMSACH decimal(5, 1) NOT NULL," + Environment.NewLine +
              "  TMSVEN decimal(5, 1) NOT NULL," + Environment.NewLine +
              "  DMAJ datetime2(7) NOT NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_FE_FPRFO_pk PRIMARY KEY CLUSTERED (COPAUL, NUMEUL, TYPFOU, DMAJ)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. @DMAJ arrives as style-121 text and is converted to datetime2(7).
            // Because it belongs to the key, two calls with the same text for the same COPAUL,
            // NUMEUL and TYPFOU collide. Cheptel and Departement are the first eight and first two
            // characters of @NUMEUL.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_FE_FPRFO" + Environment.NewLine +
              "      @COPAUL char(2)," + Environment.NewLine +
              "      @NUMEUL char(13)," + Environment.NewLine +
              "      @TYPFOU tinyint," + Environment.NewLine +
              "      @TMSREC decimal(5, 1)," + Environment.NewLine +
              "      @TMSRDT decimal(5, 1)," + Environment.NewLine +
              "      @TMSACH decimal(5, 1)," + Environment.NewLine +
              "      @TMSVEN decimal(5, 1)," + Environment.NewLine +
              "      @DMAJ varchar(30)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_FE_FPRFO" + Environment.NewLine +
              "     	(COPAUL," + Environment.NewLine +
              "         NUMEUL," + Environment.NewLine +
              "         TYPFOU," + Environment.NewLine +
              "         TMSREC," + Environment.NewLine +
              "         TMSRDT," + Environment.NewLine +
              "         TMSACH," + Environment.NewLine +
              "         TMSVEN," + Environment.NewLine +
              "         DMAJ," + Environment.NewLine +
              "     	 Cheptel," + Environment.NewLine +
              "    	 Departement)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "     	(@COPAUL," + Environment.NewLine +
              "         @NUMEUL," + Environment.NewLine +
              "         @TYPFOU," + Environment.NewLine +
              "         @TMSREC," + Environment.NewLine +
              "         @TMSRDT," + Environment.NewLine +
              "         @TMSACH," + Environment.NewLine +
              "         @TMSVEN," + Environment.NewLine +
              "         CONVERT(datetime2(7), @DMAJ, 121)," + Environment.NewLine +
              "    	 LEFT(@NUMEUL, 8)," + Environment.NewLine +
              "    	 LEFT(@NUMEUL, 2));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies the source table in batches of 50, with progress every 100 rows.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_FE_FPRFO;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_FE_FPRFO;",
                DestinationTableName = "belterex.CL_FE_FPRFO",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // Source rows sharing COPAUL, NUMEUL, TYPFOU and DMAJ would break the primary key and
            // stop the copy.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds the membership history table, keyed by UL, type and start date, with its insert
        /// procedure and copy.
        /// </summary>
        private void Create_CL_HIS_ADHCL()
        {
            // Holds one row per UL, CodTypAdh and DaDeb. DaFin may be NULL while DaDeb may not,
            // and LibTypAdh is the only nullable text column.
            EnqueueWithInfo("CREATE TABLE belterex.CL_HIS_ADHCL (" + Environment.NewLine +
              "  UL varchar(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Cheptel varchar(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodTypAdh varchar(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  LibTypAdh varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  DaDeb date NOT NULL," + Environment.NewLine +
              "  DaFin date NULL," + Environment.NewLine +
              "  CONSTRAINT CL_HIS_ADHCL_pk PRIMARY KEY CLUSTERED (UL, CodTypAdh, DaDeb)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. Both dates arrive as yyyy.mm.dd text and are read with style 102,
            // and a NULL @DaFin converts to NULL, so an open period needs no special case. Cheptel
            // is the first eight characters of @UL; this table has no Departement column.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_HIS_ADHCL" + Environment.NewLine +
              "       @UL varchar(13)," + Environment.NewLine +
              "       @CodTypAdh varchar(4)," + Environment.NewLine +
              "       @LibTypAdh varchar(35)," + Environment.NewLine +
              "       @DaDeb varchar(10)," + Environment.NewLine +
              "       @DaFin varchar(10)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_HIS_ADHCL" + Environment.NewLine +
              "           (UL," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            CodTypAdh," + Environment.NewLine +
              "            LibTypAdh," + Environment.NewLine +
              "            DaDeb," + Environment.NewLine +
              "            DaFin)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@UL," + Environment.NewLine +
              "            LEFT(@UL,8)," + Environment.NewLine +
              "            @CodTypAdh," + Environment.NewLine +
              "            @LibTypAdh," + Environment.NewLine +
              "            CONVERT(date, @DaDeb, 102)," + Environment.NewLine +
              "            CONVERT(date, @DaFin, 102));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies the source table in batches of 500, with progress every 1000 rows, i.e. every
            // second batch.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_HIS_ADHCL;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_HIS_ADHCL;",
                DestinationTableName = "belterex.CL_HIS_ADHCL",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // As elsewhere, a duplicate of UL, CodTypAdh and DaDeb in the source stops the copy.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_INTER, keyed by UL, with two indexes, an insert procedure and a copy.
        /// </summary>
        private void Create_CL_INTER()
        {
            // UL alone is the primary key, so there is one row per UL. Every contact column is
            // nullable, while UL, Cheptel and Departement are not.
            EnqueueWithInfo("CREATE TABLE belterex.CL_INTER (" + Environment.NewLine +
              "  Adresse1 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Adresse2 varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Adresse_Internet varchar(50) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Civilite varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Code_postal varchar(5) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Commune varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Fax varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Nom varchar(30) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Telephone_1 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Telephone_2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  UL char(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Departement char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_INTER_pk PRIMARY KEY CLUSTERED (UL)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Secondary index for lookups by Cheptel.
            EnqueueCreateIndex("belterex", "CL_INTER", "CL_INTER_idx", "Cheptel");
            // Secondary index for lookups by Departement.
            EnqueueCreateIndex("belterex", "CL_INTER", "CL_INTER_idx2", "Departement");

            // Insert procedure. Cheptel and Departement are cut from @UL, so '1234567890123'
            // yields '12345678' and '12'. A NULL @UL makes both derived values NULL as well, and
            // the NOT NULL columns reject the row. The contact parameters are stored as passed.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_INTER" + Environment.NewLine +
              "      @Adresse1 varchar(30)," + Environment.NewLine +
              "      @Adresse2 varchar(30)," + Environment.NewLine +
              "      @Adresse_Internet varchar(50)," + Environment.NewLine +
              "      @Civilite varchar(4)," + Environment.NewLine +
              "      @Code_postal varchar(5)," + Environment.NewLine +
              "      @Commune varchar(30)," + Environment.NewLine +
              "      @Fax varchar(20)," + Environment.NewLine +
              "      @Nom varchar(30)," + Environment.NewLine +
              "      @Telephone_1 varchar(20)," + Environment.NewLine +
              "      @Telephone_2 varchar(20)," + Environment.NewLine +
              "      @UL char(13)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_INTER" + Environment.NewLine +
              "           (Adresse1," + Environment.NewLine +
              "            Adresse2," + Environment.NewLine +
              "            Adresse_Internet," + Environment.NewLine +
              "            Civilite," + Environment.NewLine +
              "            Code_postal," + Environment.NewLine +
              "            Commune," + Environment.NewLine +
              "            Fax," + Environment.NewLine +
              "            Nom," + Environment.NewLine +
              "            Telephone_1," + Environment.NewLine +
              "            Telephone_2," + Environment.NewLine +
              "            UL," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            Departement)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@Adresse1," + Environment.NewLine +
              "            @Adresse2," + Environment.NewLine +
              "            @Adresse_Internet," + Environment.NewLine +
              "            @Civilite," + Environment.NewLine +
              "            @Code_postal," + Environment.NewLine +
              "            @Commune," + Environment.NewLine +
              "            @Fax," + Environment.NewLine +
              "            @Nom," + Environment.NewLine +
              "            @Telephone_1," + Environment.NewLine +
              "            @Telephone_2," + Environment.NewLine +
              "            @UL," + Environment.NewLine +
              "            LEFT(@UL, 8)," + Environment.NewLine +
              "            LEFT(@UL, 2));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies the source table in batches of 50, with progress every 100 rows.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_INTER;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_INTER;",
                DestinationTableName = "belterex.CL_INTER",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // The two indexes already exist, so they are filled during the copy.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_MAMCLI, which has no primary key, with its insert procedure and copy.
        /// </summary>
        private void Create_CL_MAMCLI()
        {
            // No primary key is declared, so the table is a heap with no clustered index and
            // accepts duplicate rows; repeating an insert adds a second identical row rather than
            // failing. DaNais and DaMaCli are NOT NULL, while DaColMa may be NULL.
            EnqueueWithInfo("CREATE TABLE belterex.CL_MAMCLI (" + Environment.NewLine +
              "  PaysUL char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  UL char(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Sect char(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodRace char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DaNais date NOT NULL," + Environment.NewLine +
              "  Nom varchar(10) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Bovin varchar(12) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  PayBovin char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Orig char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DaColMa date NULL," + Environment.NewLine +
              "  NuOrdMa tinyint NULL," + Environment.NewLine +
              "  CodOriCol char(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  DaMaCli date NOT NULL," + Environment.NewLine +
              "  PeMaCli varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  SevMaCli varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LOANTG bit NOT NULL," + Environment.NewLine +
              "  LOANTD bit NOT NULL," + Environment.NewLine +
              "  LOPOSG bit NOT NULL," + Environment.NewLine +
              "  LOPOSD bit NOT NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Departement char(2) COLLATE French_CI_AS NOT NULL" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. The four LO bit flags default to 0 when NULL because their columns
            // are NOT NULL. Other required inputs such as @Bovin or @DaMaCli get no default and
            // reject the row when NULL. The datetime parameters keep only their date part in the
            // date columns, and Cheptel and Departement come from the first eight and two
            // characters of @UL.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_MAMCLI" + Environment.NewLine +
              "       @PaysUL char(2)," + Environment.NewLine +
              "       @UL char(13)," + Environment.NewLine +
              "       @Sect char(3)," + Environment.NewLine +
              "       @CodRace char(2)," + Environment.NewLine +
              "       @DaNais datetime," + Environment.NewLine +
              "       @Nom varchar(10)," + Environment.NewLine +
              "       @Bovin varchar(12)," + Environment.NewLine +
              "       @PayBovin char(2)," + Environment.NewLine +
              "       @Orig char(1)," + Environment.NewLine +
              "       @DaColMa datetime," + Environment.NewLine +
              "       @NuOrdMa tinyint," + Environment.NewLine +
              "       @CodOriCol char(1)," + Environment.NewLine +
              "       @DaMaCli datetime," + Environment.NewLine +
              "       @PeMaCli varchar(1)," + Environment.NewLine +
              "       @SevMaCli varchar(1)," + Environment.NewLine +
              "       @LOANTG bit," + Environment.NewLine +
              "       @LOANTD bit," + Environment.NewLine +
              "       @LOPOSG bit," + Environment.NewLine +
              "       @LOPOSD bit" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "	IF (@LOANTG IS NULL) SET @LOANTG=0;" + Environment.NewLine +
              "	IF (@LOANTD IS NULL) SET @LOANTD=0;" + Environment.NewLine +
              "    IF (@LOPOSG IS NULL) SET @LOPOSG=0;" + Environment.NewLine +
              "    IF (@LOPOSD IS NULL) SET @LOPOSD=0;" + Environment.NewLine +
              Environment.NewLine +
              "    INSERT INTO belterex.CL_MAMCLI" + Environment.NewLine +
              "           (PaysUL," + Environment.NewLine +
              "            UL," + Environment.NewLine +
              "            Sect," + Environment.NewLine +
              "            CodRace," + Environment.NewLine +
              "            DaNais," + Environment.NewLine +
              "            Nom," + Environment.NewLine +
              "            Bovin," + Environment.NewLine +
              "            PayBovin," + Environment.NewLine +
              "            Orig," + Environment.NewLine +
              "            DaColMa," + Environment.NewLine +
              "            NuOrdMa," + Environment.NewLine +
              "            CodOriCol," + Environment.NewLine +
              "            DaMaCli," + Environment.NewLine +
              "            PeMaCli," + Environment.NewLine +
              "            SevMaCli," + Environment.NewLine +
              "            LOANTG," + Environment.NewLine +
              "            LOANTD," + Environment.NewLine +
              "            LOPOSG," + Environment.NewLine +
              "            LOPOSD," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            Departement)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@PaysUL," + Environment.NewLine +
              "            @UL," + Environment.NewLine +
              "            @Sect," + Environment.NewLine +
              "            @CodRace," + Environment.NewLine +
              "            @DaNais," + Environment.NewLine +
              "            @Nom," + Environment.NewLine +
              "            @Bovin," + Environment.NewLine +
              "            @PayBovin," + Environment.NewLine +
              "            @Orig," + Environment.NewLine +
              "            @DaColMa," + Environment.NewLine +
              "            @NuOrdMa," + Environment.NewLine +
              "            @CodOriCol," + Environment.NewLine +
              "            @DaMaCli," + Environment.NewLine +
              "            @PeMaCli," + Environment.NewLine +
              "            @SevMaCli," + Environment.NewLine +
              "            @LOANTG," + Environment.NewLine +
              "            @LOANTD," + Environment.NewLine +
              "            @LOPOSG," + Environment.NewLine +
              "            @LOPOSD," + Environment.NewLine +
              "            LEFT(@UL, 8)," + Environment.NewLine +
              "            LEFT(@UL, 2));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies in batches of 500, with progress every 2500 rows, i.e. every fifth batch.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_MAMCLI;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_MAMCLI;",
                DestinationTableName = "belterex.CL_MAMCLI",
                BatchSize = 500,
                NotifyAfter = 2500,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // With no key on the destination, duplicate source rows are copied as they are.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_OPTABO, keyed by herd, option and start date, with its insert procedure and
        /// copy.
        /// </summary>
        private void Create_CL_OPTABO()
        {
            // Keyed by COPACH, NUCHEP, OPTSER and DADEAD, giving one row per herd, option and
            // start date. DCRE and DMAJ are datetime2(0), which stores whole seconds only. This
            // table derives no Cheptel or Departement column.
            EnqueueWithInfo("CREATE TABLE belterex.CL_OPTABO (" + Environment.NewLine +
              "  COPACH char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  NUCHEP char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  OPTSER char(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DADEAD date NOT NULL," + Environment.NewLine +
              "  DAFIAD date NULL," + Environment.NewLine +
              "  DCRE datetime2(0) NOT NULL," + Environment.NewLine +
              "  DMAJ datetime2(0) NOT NULL," + Environment.NewLine +
              "  COOC char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  COSI char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  COSU char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  FERPIL varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  SECHCL char(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_OPTABO_pk PRIMARY KEY CLUSTERED (COPACH, NUCHEP, OPTSER, DADEAD)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. DCRE and DMAJ arrive as datetime and are cast to datetime2(0),
            // which rounds the fraction to the nearest second, so 12:00:00.600 is stored as
            // 12:00:01. DADEAD and DAFIAD lose their time part in the date columns. The remaining
            // parameters go straight into their columns.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_OPTABO" + Environment.NewLine +
              "      @COPACH char(2)," + Environment.NewLine +
              "      @NUCHEP char(8)," + Environment.NewLine +
              "      @OPTSER char(2)," + Environment.NewLine +
              "      @DADEAD datetime," + Environment.NewLine +
              "      @DAFIAD datetime," + Environment.NewLine +
              "      @DCRE datetime," + Environment.NewLine +
              "      @DMAJ datetime," + Environment.NewLine +
              "      @COOC char(4)," + Environment.NewLine +
              "      @COSI char(4)," + Environment.NewLine +
              "      @COSU CHAR(1)," + Environment.NewLine +
              "      @FERPIL char(1)," + Environment.NewLine +
              "      @SECHCL char(3)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_OPTABO" + Environment.NewLine +
              "           (COPACH," + Environment.NewLine +
              "            NUCHEP," + Environment.NewLine +
              "            OPTSER," + Environment.NewLine +
              "            DADEAD," + Environment.NewLine +
              "            DAFIAD," + Environment.NewLine +
              "            DCRE," + Environment.NewLine +
              "            DMAJ," + Environment.NewLine +
              "            COOC," + Environment.NewLine +
              "            COSI," + Environment.NewLine +
              "            COSU," + Environment.NewLine +
              "            FERPIL," + Environment.NewLine +
              "            SECHCL)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@COPACH," + Environment.NewLine +
              "            @NUCHEP," + Environment.NewLine +
              "            @OPTSER," + Environment.NewLine +
              "            @DADEAD," + Environment.NewLine +
              "            @DAFIAD," + Environment.NewLine +
              "            CAST(@DCRE AS datetime2(0))," + Environment.NewLine +
              "            CAST(@DMAJ AS datetime2(0))," + Environment.NewLine +
              "            @COOC," + Environment.NewLine +
              "            @COSI," + Environment.NewLine +
              "            @COSU," + Environment.NewLine +
              "            @FERPIL," + Environment.NewLine +
              "            @SECHCL);" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies in batches of 250, with progress every 1000 rows, i.e. every fourth batch.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_OPTABO;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_OPTABO;",
                DestinationTableName = "belterex.CL_OPTABO",
                BatchSize = 250,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // A source row repeating COPACH, NUCHEP, OPTSER and DADEAD stops the copy.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_PALMARES, keyed by vCOPAIP and vnumero, with its insert procedure and copy.
        /// </summary>
        private void Create_CL_PALMARES()
        {
            // Keyed by vCOPAIP and vnumero, so each pair appears once regardless of UL. dsortie
            // and dsortie_crit may be NULL, while dentree and dnais may not. The totals use int
            // for laittotal, decimal(10, 2) for mgtotal and mptotal, and decimal(10, 1) for mu.
            EnqueueWithInfo("CREATE TABLE belterex.CL_PALMARES (" + Environment.NewLine +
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
              "  CONSTRAINT CL_PALMARES_pk PRIMARY KEY CLUSTERED (vCOPAIP, vnumero)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. A @dsortie that is blank or only spaces is first set to NULL, so
            // blank and NULL input both end as a NULL dsortie. @dnais, @dsortie and @dentree are
            // yyyy.mm.dd text read with style 102, while @dsortie_crit already arrives as
            // datetime. Cheptel is the first eight characters of @UL.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_PALMARES" + Environment.NewLine +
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
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     IF (RTRIM(LTRIM(@dsortie))='') SET @dsortie=NULL;" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_PALMARES" + Environment.NewLine +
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
              "            LEFT(@UL, 8));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Uses the largest batches in this class, 2500 rows, with progress every 10000 rows,
            // i.e. every fourth batch.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_PALMARES;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_PALMARES;",
                DestinationTableName = "belterex.CL_PALMARES",
                BatchSize = 2500,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // The copy writes the table directly, so the blank-to-NULL handling of @dsortie in the
            // procedure does not apply to copied rows.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_RFTXACTI, its insert procedure, a second procedure that fills end dates, and
        /// the copy.
        /// </summary>
        private void Create_CL_RFTXACTI()
        {
            // Keyed by NUMOCL, NAGENT and DATEDEB, so each NUMOCL and NAGENT pair can hold a
            // series of periods, each with its own TXACTI rate. TXACTI is decimal(5, 2), up to
            // 999.99. DATEFIN is the only nullable column and is the one sp_SPTBAF_CL_RFTXACTI
            // fills.
            EnqueueWithInfo("CREATE TABLE belterex.CL_RFTXACTI (" + Environment.NewLine +
              "  TXACTI decimal(5, 2) NOT NULL," + Environment.NewLine +
              "  NUMOCL char(4) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DATEDEB date NOT NULL," + Environment.NewLine +
              "  DATEFIN date NULL," + Environment.NewLine +
              "  NAGENT char(5) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DMAJ date NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_RFTXACTI_pk PRIMARY KEY CLUSTERED (NUMOCL, NAGENT, DATEDEB)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Insert procedure. @TXACTI arrives as text and converts implicitly to decimal(5, 2)
            // on insert, so '12.5' stores 12.50. Text that is not a number, or a value of 1000 or
            // more, is rejected. The three dates are yyyy.mm.dd text read with style 102, and a
            // NULL @DATEFIN stays NULL.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_RFTXACTI" + Environment.NewLine +
              "       @TXACTI varchar(10)," + Environment.NewLine +
              "       @NUMOCL char(4)," + Environment.NewLine +
              "       @DATEDEB varchar(10)," + Environment.NewLine +
              "       @DATEFIN varchar(10)," + Environment.NewLine +
              "       @NAGENT char(5)," + Environment.NewLine +
              "       @DMAJ varchar(10)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_RFTXACTI" + Environment.NewLine +
              "         (TXACTI," + Environment.NewLine +
              "          NUMOCL," + Environment.NewLine +
              "          DATEDEB," + Environment.NewLine +
              "          DATEFIN," + Environment.NewLine +
              "          NAGENT," + Environment.NewLine +
              "          DMAJ)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "         (@TXACTI," + Environment.NewLine +
              "          @NUMOCL," + Environment.NewLine +
              "          CONVERT(date, @DATEDEB, 102)," + Environment.NewLine +
              "          CONVERT(date, @DATEFIN, 102)," + Environment.NewLine +
              "          @NAGENT," + Environment.NewLine +
              "          CONVERT(date, @DMAJ, 102));" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Closes each period on the day before the next one starts. The cursor walks rows by
            // NUMOCL and NAGENT with DATEDEB newest first, keeping the previous row in the
            // _EnrPrec variables. When the current row shares NUMOCL and NAGENT with the previous
            // one, it is the older period, so its DATEFIN becomes the previous DATEDEB minus one
            // day. For example, a newer period starting on the first of a month ends the older one
            // on the last day of the month before. The newest row of each pair is never updated,
            // and an empty table skips the loop.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBAF_CL_RFTXACTI" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "  -- Remplissage de la date de Fin" + Environment.NewLine +
              Environment.NewLine +
              "  DECLARE @NUMOCL_EnrPrec AS CHAR(4);" + Environment.NewLine +
              "  DECLARE @NUMOCL AS CHAR(4);" + Environment.NewLine +
              "  DECLARE @NAGENT_EnrPrec AS CHAR(5);" + Environment.NewLine +
              "  DECLARE @NAGENT AS CHAR(5);" + Environment.NewLine +
              "  DECLARE @DATEDEB_EnrPrec AS datetime;" + Environment.NewLine +
              "  DECLARE @DATEDEB AS datetime;" + Environment.NewLine +
              "  DECLARE @DATEFIN AS datetime;" + Environment.NewLine +
              "  DECLARE CurseurTx CURSOR FOR" + Environment.NewLine +
              "    SELECT NUMOCL, NAGENT, DATEDEB" + Environment.NewLine +
              "    FROM belterex.CL_RFTXACTI" + Environment.NewLine +
              "    ORDER BY NUMOCL ASC, NAGENT ASC, DATEDEB DESC;" + Environment.NewLine +
              Environment.NewLine +
              "  OPEN CurseurTx;" + Environment.NewLine +
              "  FETCH NEXT FROM CurseurTx INTO @NUMOCL_EnrPrec, @NAGENT_EnrPrec, @DATEDEB_EnrPrec" + Environment.NewLine +
              "  WHILE @@FETCH_STATUS = 0" + Environment.NewLine +
              "  BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "    FETCH NEXT FROM CurseurTx INTO @NUMOCL, @NAGENT, @DATEDEB" + Environment.NewLine +
              "    IF (@@FETCH_STATUS <> 0) BREAK;" + Environment.NewLine +
              Environment.NewLine +
              "	IF (@NUMOCL<>@NUMOCL_EnrPrec) GOTO Suite" + Environment.NewLine +
              "    IF (@NAGENT<>@NAGENT_EnrPrec) GOTO Suite" + Environment.NewLine +
              Environment.NewLine +
              "    SET @DATEFIN=DATEADD(d, -1, @DATEDEB_EnrPrec);" + Environment.NewLine +
              Environment.NewLine +
              "    UPDATE belterex.CL_RFTXACTI" + Environment.NewLine +
              "    SET DATEFIN=@DATEFIN" + Environment.NewLine +
              "    WHERE ((NUMOCL=@NUMOCL)" + Environment.NewLine +
              "       AND (NAGENT=@NAGENT)" + Environment.NewLine +
              "       AND (DATEDEB=@DATEDEB));" + Environment.NewLine +
              Environment.NewLine +
              "    Suite:" + Environment.NewLine +
              Environment.NewLine +
              "    SET @NUMOCL_EnrPrec=@NUMOCL;" + Environment.NewLine +
              "    SET @NAGENT_EnrPrec=@NAGENT;" + Environment.NewLine +
              "    SET @DATEDEB_EnrPrec=@DATEDEB;" + Environment.NewLine +
              Environment.NewLine +
              Environment.NewLine +
              "  END" + Environment.NewLine +
              "  CLOSE CurseurTx;" + Environment.NewLine +
              "  DEALLOCATE CurseurTx;" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies in batches of 50, with progress every 100 rows. Copied rows keep whatever
            // DATEFIN the source holds, since sp_SPTBAF_CL_RFTXACTI is not called anywhere in this
            // class.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_RFTXACTI;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_RFTXACTI;",
                DestinationTableName = "belterex.CL_RFTXACTI",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Builds CL_UL, the table the first two views start from, with four indexes, an insert
        /// procedure and a copy.
        /// </summary>
        private void Create_CL_UL()
        {
            // Keyed by UL and TDaCrea, so a UL can have several rows with different creation
            // dates; the views treat a row with NULL TDaCes as active. Most flag columns are NOT
            // NULL bits, and Cheptel and Departement are stored next to UL for the views' joins.
            EnqueueWithInfo("CREATE TABLE belterex.CL_UL (" + Environment.NewLine +
              "  AdhCIA bit NOT NULL," + Environment.NewLine +
              "  AdhCL bit NOT NULL," + Environment.NewLine +
              "  AdhFil bit NOT NULL," + Environment.NewLine +
              "  AdhGDS bit NOT NULL," + Environment.NewLine +
              "  BorInf int NULL," + Environment.NewLine +
              "  BorSup int NULL," + Environment.NewLine +
              "  CodCLEF bit NOT NULL," + Environment.NewLine +
              "  CodLaiterie varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  CodNbTraiObSer char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodPreRobTrai bit NOT NULL," + Environment.NewLine +
              "  CodRespMesur char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  CodTypAdh varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  GrouAli varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  GrouPro varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  HeuTraiMat varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  HeuTraiSoi varchar(4) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibGrou varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibLaite varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibTypAdh varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibTypInstal varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibZone varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  NatureContrat char(1) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  NbPass tinyint NOT NULL," + Environment.NewLine +
              "  NbPostTrai tinyint NULL," + Environment.NewLine +
              "  SectCL varchar(3) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  TDaCes date NULL," + Environment.NewLine +
              "  TDaCrea date NOT NULL," + Environment.NewLine +
              "  TDaValCLEF date NULL," + Environment.NewLine +
              "  TypInstal varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  UL varchar(13) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  ZoneCL varchar(2) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Departement varchar(2) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  Cheptel char(8) COLLATE French_CI_AS NOT NULL," + Environment.NewLine +
              "  DoubleEch bit NOT NULL," + Environment.NewLine +
              "  Region varchar(3) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LibRegion varchar(35) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  EditionFIVL varchar(1) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoFax1 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoFax2 varchar(20) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoMail1 varchar(100) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoMail2 varchar(100) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoSMS1 varchar(45) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  LeucoSMS2 varchar(45) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  TDaValRobot date NULL," + Environment.NewLine +
              "  NePasFacturer bit NOT NULL," + Environment.NewLine +
              "  NumClient varchar(15) COLLATE French_CI_AS NULL," + Environment.NewLine +
              "  Dagents bit NOT NULL," + Environment.NewLine +
              "  Balman bit NOT NULL," + Environment.NewLine +
              "  CONSTRAINT CL_UL_pk PRIMARY KEY CLUSTERED (UL, TDaCrea)" + Environment.NewLine +
              "    WITH (" + Environment.NewLine +
              "      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF," + Environment.NewLine +
              "      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)" + Environment.NewLine +
              ")" + Environment.NewLine +
              "ON [PRIMARY]");

            // Secondary index on CodTypAdh.
            EnqueueCreateIndex("belterex", "CL_UL", "CL_UL_idx", "CodTypAdh");
            // Index on Cheptel, the column that every remote join in V_ELEVEURS_CL_ACTIFS and
            // V_CL_CPTE_RENDU matches on.
            EnqueueCreateIndex("belterex", "CL_UL", "CL_UL_idx2", "Cheptel");
            // Secondary index on Departement.
            EnqueueCreateIndex("belterex", "CL_UL", "CL_UL_idx3", "Departement");
            // Index on SectCL, the column V_ELEVEURS_CL_ACTIFS uses to reach CL_AGTS.
            EnqueueCreateIndex("belterex", "CL_UL", "CL_UL_idx4", "SectCL");

            // Insert procedure. Flags arrive as varchar(1) or int and convert implicitly to bit,
            // so '1' stores 1 and '0' stores 0. AdhCIA, CodCLEF, NePasFacturer, Dagents and Balman
            // default to 0 when NULL. AdhCL, AdhFil, AdhGDS, CodPreRobTrai and DoubleEch get no
            // default, so NULL there rejects the row. @NbPass is an int stored as tinyint, so
            // values above 255 fail. Dates use style 102, and Departement and Cheptel are the
            // first two and eight characters of @UL.
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_UL" + Environment.NewLine +
              "      @AdhCIA varchar(1)," + Environment.NewLine +
              "      @AdhCL varchar(1)," + Environment.NewLine +
              "      @AdhFil varchar(1)," + Environment.NewLine +
              "      @AdhGDS varchar(1)," + Environment.NewLine +
              "      @BorInf int," + Environment.NewLine +
              "      @BorSup int," + Environment.NewLine +
              "      @CodCLEF varchar(1)," + Environment.NewLine +
              "      @CodLaiterie varchar(2)," + Environment.NewLine +
              "      @CodNbTraiObSer char(1)," + Environment.NewLine +
              "      @CodPreRobTrai char(1)," + Environment.NewLine +
              "      @CodRespMesur char(1)," + Environment.NewLine +
              "      @CodTypAdh varchar(4)," + Environment.NewLine +
              "      @DoubleEch bit," + Environment.NewLine +
              "      @GrouAli varchar(2)," + Environment.NewLine +
              "      @GrouPro varchar(2)," + Environment.NewLine +
              "      @HeuTraiMat varchar(4)," + Environment.NewLine +
              "      @HeuTraiSoi varchar(4)," + Environment.NewLine +
              "      @LibGrou varchar(35)," + Environment.NewLine +
              "      @LibLaite varchar(35)," + Environment.NewLine +
              "      @LibTypAdh varchar(35)," + Environment.NewLine +
              "      @LibTypInstal varchar(35)," + Environment.NewLine +
              "      @LibZone varchar(35)," + Environment.NewLine +
              "      @NatureContrat varchar(1)," + Environment.NewLine +
              "      @NbPass int," + Environment.NewLine +
              "      @NbPostTrai int," + Environment.NewLine +
              "      @SectCL varchar(3)," + Environment.NewLine +
              "      @TDaCes varchar(10)," + Environment.NewLine +
              "      @TDaCrea varchar(10)," + Environment.NewLine +
              "      @TDaValCLEF varchar(10)," + Environment.NewLine +
              "      @TypInstal varchar(2)," + Environment.NewLine +
              "      @UL varchar(13)," + Environment.NewLine +
              "      @ZoneCL varchar(2)," + Environment.NewLine +
              "      @Region varchar(3)," + Environment.NewLine +
              "      @LibRegion varchar(35)," + Environment.NewLine +
              "      @EditionFIVL varchar(1)," + Environment.NewLine +
              "      @LeucoFax1 varchar(20)," + Environment.NewLine +
              "      @LeucoFax2 varchar(20)," + Environment.NewLine +
              "      @LeucoMail1 varchar(100)," + Environment.NewLine +
              "      @LeucoMail2 varchar(100)," + Environment.NewLine +
              "      @LeucoSMS1 varchar(45)," + Environment.NewLine +
              "      @LeucoSMS2 varchar(45)," + Environment.NewLine +
              "      @TDaValRobot varchar(10)," + Environment.NewLine +
              "      @NePasFacturer int," + Environment.NewLine +
              "      @NumClient varchar(15)," + Environment.NewLine +
              "      @Dagents int," + Environment.NewLine +
              "      @Balman varchar(1)" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "BEGIN" + Environment.NewLine +
              Environment.NewLine +
              "     IF (@AdhCIA IS NULL) SET @AdhCIA=0;" + Environment.NewLine +
              "     IF (@CodCLEF IS NULL) SET @CodCLEF=0;" + Environment.NewLine +
              "     IF (@NePasFacturer IS NULL) SET @NePasFacturer=0;" + Environment.NewLine +
              "     IF (@Dagents IS NULL) SET @Dagents=0;" + Environment.NewLine +
              "     IF (@Balman IS NULL) SET @Balman=0;" + Environment.NewLine +
              Environment.NewLine +
              "     INSERT INTO belterex.CL_UL" + Environment.NewLine +
              "           (AdhCIA," + Environment.NewLine +
              "            AdhCL," + Environment.NewLine +
              "            AdhFil," + Environment.NewLine +
              "            AdhGDS," + Environment.NewLine +
              "            BorInf," + Environment.NewLine +
              "            BorSup," + Environment.NewLine +
              "            CodCLEF," + Environment.NewLine +
              "            CodLaiterie," + Environment.NewLine +
              "            CodNbTraiObSer," + Environment.NewLine +
              "            CodPreRobTrai," + Environment.NewLine +
              "            CodRespMesur," + Environment.NewLine +
              "            CodTypAdh," + Environment.NewLine +
              "            DoubleEch," + Environment.NewLine +
              "            GrouAli," + Environment.NewLine +
              "            GrouPro," + Environment.NewLine +
              "            HeuTraiMat," + Environment.NewLine +
              "            HeuTraiSoi," + Environment.NewLine +
              "            LibGrou," + Environment.NewLine +
              "            LibLaite," + Environment.NewLine +
              "            LibTypAdh," + Environment.NewLine +
              "            LibTypInstal," + Environment.NewLine +
              "            LibZone," + Environment.NewLine +
              "            NatureContrat," + Environment.NewLine +
              "            NbPass," + Environment.NewLine +
              "            NbPostTrai," + Environment.NewLine +
              "            SectCL ," + Environment.NewLine +
              "            TDaCes," + Environment.NewLine +
              "            TDaCrea," + Environment.NewLine +
              "            TDaValCLEF," + Environment.NewLine +
              "            TypInstal," + Environment.NewLine +
              "            UL," + Environment.NewLine +
              "            ZoneCL," + Environment.NewLine +
              "            Departement," + Environment.NewLine +
              "            Cheptel," + Environment.NewLine +
              "            Region," + Environment.NewLine +
              "            LibRegion," + Environment.NewLine +
              "            EditionFIVL," + Environment.NewLine +
              "            LeucoFax1," + Environment.NewLine +
              "            LeucoFax2," + Environment.NewLine +
              "            LeucoMail1," + Environment.NewLine +
              "            LeucoMail2," + Environment.NewLine +
              "            LeucoSMS1," + Environment.NewLine +
              "            LeucoSMS2," + Environment.NewLine +
              "            TDaValRobot," + Environment.NewLine +
              "            NePasFacturer," + Environment.NewLine +
              "            NumClient," + Environment.NewLine +
              "            Dagents," + Environment.NewLine +
              "            Balman)" + Environment.NewLine +
              "     VALUES" + Environment.NewLine +
              "           (@AdhCIA," + Environment.NewLine +
              "            @AdhCL," + Environment.NewLine +
              "            @AdhFil," + Environment.NewLine +
              "            @AdhGDS," + Environment.NewLine +
              "            @BorInf," + Environment.NewLine +
              "            @BorSup," + Environment.NewLine +
              "            @CodCLEF," + Environment.NewLine +
              "            @CodLaiterie," + Environment.NewLine +
              "            @CodNbTraiObSer," + Environment.NewLine +
              "            @CodPreRobTrai," + Environment.NewLine +
              "            @CodRespMesur," + Environment.NewLine +
              "            @CodTypAdh," + Environment.NewLine +
              "            @DoubleEch," + Environment.NewLine +
              "            @GrouAli," + Environment.NewLine +
              "            @GrouPro," + Environment.NewLine +
              "            @HeuTraiMat," + Environment.NewLine +
              "            @HeuTraiSoi," + Environment.NewLine +
              "            @LibGrou," + Environment.NewLine +
              "            @LibLaite," + Environment.NewLine +
              "            @LibTypAdh," + Environment.NewLine +
              "            @LibTypInstal," + Environment.NewLine +
              "            @LibZone," + Environment.NewLine +
              "            @NatureContrat," + Environment.NewLine +
              "            @NbPass," + Environment.NewLine +
              "            @NbPostTrai," + Environment.NewLine +
              "            @SectCL ," + Environment.NewLine +
              "            CONVERT(date, @TDaCes, 102)," + Environment.NewLine +
              "            CONVERT(date, @TDaCrea, 102)," + Environment.NewLine +
              "            CONVERT(date, @TDaValCLEF, 102)," + Environment.NewLine +
              "            @TypInstal," + Environment.NewLine +
              "            @UL," + Environment.NewLine +
              "            @ZoneCL," + Environment.NewLine +
              "            LEFT(@UL, 2)," + Environment.NewLine +
              "            LEFT(@UL, 8)," + Environment.NewLine +
              "            @Region," + Environment.NewLine +
              "            @LibRegion," + Environment.NewLine +
              "            @EditionFIVL," + Environment.NewLine +
              "            @LeucoFax1," + Environment.NewLine +
              "            @LeucoFax2," + Environment.NewLine +
              "            @LeucoMail1," + Environment.NewLine +
              "            @LeucoMail2," + Environment.NewLine +
              "            @LeucoSMS1," + Environment.NewLine +
              "            @LeucoSMS2," + Environment.NewLine +
              "            CONVERT(date, @TDaValRobot, 102)," + Environment.NewLine +
              "            @NePasFacturer," + Environment.NewLine +
              "            @NumClient," + Environment.NewLine +
              "            @Dagents," + Environment.NewLine +
              "            @Balman)" + Environment.NewLine +
              Environment.NewLine +
              "END");

            // Copies in batches of 50, with progress every 100 rows; the four indexes above are
            // filled during the load.
            var bulkParams = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_UL;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CL_UL;",
                DestinationTableName = "belterex.CL_UL",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = SqlBulkCopyOptions.Default
            };
            // A source row repeating UL and TDaCrea stops the copy.
            EnqueueBulkCopy(bulkParams);
        }

        /// <summary>
        /// Creates the three reporting views. V_CL_PATHO_ZONE reads V_ELEVEURS_CL_ACTIFS three
        /// times, so it is queued after it.
        /// </summary>
        private void Create_Views()
        {
            // Lists active herds: CL_UL rows whose TDaCes is NULL, with address, mail, contract
            // columns, controller name, and DaCtle and NbVp from V_CL_DERNIER_REFLET.
            // CodeInseeReel takes the commune's POLE when present and its CodeInsee otherwise. The
            // four remote joins are inner, so a UL lacking an ADR, DET or CHS row, or whose
            // CodeINSEE is absent from the commune table, is left out. The agent and reflet joins
            // are left joins, which give NULL columns instead. A UL with several active rows
            // appears once per row.
            EnqueueWithInfo("CREATE VIEW belterex.V_ELEVEURS_CL_ACTIFS" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "  SELECT ad.Departement," + Environment.NewLine +
              "  		 CASE WHEN (co.POLE IS NULL) then" + Environment.NewLine +
              "              co.CodeInsee" + Environment.NewLine +
              "         ELSE" + Environment.NewLine +
              "              co.POLE" + Environment.NewLine +
              "         END  AS CodeInseeReel," + Environment.NewLine +
              "  	     ad.CpCheptel," + Environment.NewLine +
              "         ad.Cheptel," + Environment.NewLine +
              "         ad.Civil," + Environment.NewLine +
              "         ad.Nom," + Environment.NewLine +
              "         ad.Adresse," + Environment.NewLine +
              "         ad.Adresse2," + Environment.NewLine +
              "         ad.CPostal," + Environment.NewLine +
              "         ad.Commune," + Environment.NewLine +
              "         ad.Tel1," + Environment.NewLine +
              "         ad.Tel2," + Environment.NewLine +
              "         d.Courriel," + Environment.NewLine +
              "         u.UL," + Environment.NewLine +
              "         u.TDaCrea," + Environment.NewLine +
              "         u.NatureContrat," + Environment.NewLine +
              "         u.CodRespMesur," + Environment.NewLine +
              "         u.CodNbTraiObSer," + Environment.NewLine +
              "         u.NbPass," + Environment.NewLine +
              "         u.CodPreRobTrai," + Environment.NewLine +
              "         u.TDaValRobot," + Environment.NewLine +
              "         u.CodCLEF," + Environment.NewLine +
              "         u.TDaValCLEF," + Environment.NewLine +
              "         u.CodTypAdh," + Environment.NewLine +
              "         u.LibTypAdh," + Environment.NewLine +
              "         u.BorInf," + Environment.NewLine +
              "         u.BorSup," + Environment.NewLine +
              "         u.TypInstal," + Environment.NewLine +
              "         u.LibTypInstal," + Environment.NewLine +
              "         u.NbPostTrai," + Environment.NewLine +
              "         u.HeuTraiMat," + Environment.NewLine +
              "         u.HeuTraiSoi," + Environment.NewLine +
              "         u.CodLaiterie," + Environment.NewLine +
              "         u.LibLaite," + Environment.NewLine +
              "         u.GrouAli," + Environment.NewLine +
              "         u.LibGrou," + Environment.NewLine +
              "         u.GrouPro," + Environment.NewLine +
              "         u.ZoneCL," + Environment.NewLine +
              "         u.LibZone," + Environment.NewLine +
              "         u.Region," + Environment.NewLine +
              "         u.LibRegion," + Environment.NewLine +
              "         u.LeucoFax1," + Environment.NewLine +
              "         u.LeucoFax2," + Environment.NewLine +
              "         u.LeucoMail1," + Environment.NewLine +
              "         u.LeucoMail2," + Environment.NewLine +
              "         u.LeucoSMS1," + Environment.NewLine +
              "         u.LeucoSMS2," + Environment.NewLine +
              "         u.Balman," + Environment.NewLine +
              "         u.Dagents," + Environment.NewLine +
              "         u.DoubleEch," + Environment.NewLine +
              "         u.EditionFIVL," + Environment.NewLine +
              "         ag.SectCL," + Environment.NewLine +
              "         LTRIM(ag.Civ + ' ' + ag.Nom) AS NomControleur," + Environment.NewLine +
              "         drfl.DaCtle," + Environment.NewLine +
              "         drfl.NbVp" + Environment.NewLine +
              "  FROM belterex.CL_UL u" + Environment.NewLine +
              "  INNER JOIN remote.belterex_ADR ad ON u.Cheptel = ad.Cheptel" + Environment.NewLine +
              "  INNER JOIN remote.belterex_DET d ON u.Cheptel = d.Cheptel" + Environment.NewLine +
              "  INNER JOIN remote.belterex_CHS ch ON u.Cheptel = ch.Cheptel" + Environment.NewLine +
              "  INNER JOIN remote.ref_INSEE_COMMUNE co ON ch.CodeINSEE = co.CodeInsee" + Environment.NewLine +
              "  LEFT JOIN belterex.CL_AGTS ag ON u.SectCL = ag.SectCL" + Environment.NewLine +
              "  LEFT JOIN belterex.V_CL_DERNIER_REFLET drfl ON u.UL = drfl.UL" + Environment.NewLine +
              "  WHERE u.TDaCes IS NULL;");

            // Returns one row per CL_CPTE_RENDU row and matching CL_CPTE_RENDU_TYPE row, with
            // address and adviser name. The adviser comes from CL_AGTS matched on the last three
            // characters of cr.SectCL, and the inner join drops reports with no match. For each UL
            // and control date up to a report date, derRf keeps the latest Date_Trait_SIG; only
            // the entry whose DaCtle equals DaCtleUL survives. Decale counts days from that date
            // to DaCtleUL, so processing two days before the report gives 2.
            EnqueueWithInfo("CREATE VIEW belterex.V_CL_CPTE_RENDU" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "  SELECT u.UL," + Environment.NewLine +
              "  	     ad.Civil," + Environment.NewLine +
              "         ad.Nom," + Environment.NewLine +
              "         ad.Adresse," + Environment.NewLine +
              "         ad.Adresse2," + Environment.NewLine +
              "         ad.CPostal," + Environment.NewLine +
              "         ad.Commune," + Environment.NewLine +
              "         u.LibTypAdh AS LibTypAdhActuel," + Environment.NewLine +
              "         cr.DaCtleUL AS DaCpteRendu," + Environment.NewLine +
              "         derRf.DaCtle," + Environment.NewLine +
              "         derRf.DernTraitSig," + Environment.NewLine +
              "         /*CASE WHEN DATEDIFF(day, rf.Date_Trait_SIG, cr.DaCtleUL)<1 THEN CONVERT(bit,1) ELSE CONVERT(bit,0)" + Environment.NewLine +
              "         END AS Decale,*/" + Environment.NewLine +
              "         DATEDIFF(day,derRf.DernTraitSig,cr.DaCtleUL) AS Decale," + Environment.NewLine +
              "         cr.SectCL AS Conseiller," + Environment.NewLine +
              "         ag.Nom AS NomConseiller," + Environment.NewLine +
              "         cr.NbLignes," + Environment.NewLine +
              "         crt.CodeOption," + Environment.NewLine +
              "         crt.LibelOption," + Environment.NewLine +
              "         u.Cheptel," + Environment.NewLine +
              "         u.Departement" + Environment.NewLine +
              "  FROM belterex.CL_UL u" + Environment.NewLine +
              "  INNER JOIN remote.belterex_ADR ad ON (ad.Cheptel=u.Cheptel)" + Environment.NewLine +
              "  INNER JOIN belterex.CL_CPTE_RENDU cr ON (u.UL=cr.UL)" + Environment.NewLine +
              "  INNER JOIN belterex.CL_AGTS ag ON (ag.SectCL=RIGHT(cr.SectCL,3))" + Environment.NewLine +
              "  INNER JOIN belterex.CL_CPTE_RENDU_TYPE crt ON ((cr.UL=crt.UL) AND (cr.DaCtleUL=crt.DaCtleUL))" + Environment.NewLine +
              "  INNER JOIN (SELECT r.UL, r.DaCtle, MAX(r.Date_Trait_SIG) AS DernTraitSig" + Environment.NewLine +
              "              FROM belterex.V_CL_REFLETS r" + Environment.NewLine +
              "              INNER JOIN belterex.CL_CPTE_RENDU c" + Environment.NewLine +
              "              ON ((r.UL=c.UL) AND (r.DaCtle<=c.DaCtleUL))" + Environment.NewLine +
              "              GROUP BY r.UL, r.DaCtle" + Environment.NewLine +
              "             ) AS derRf" + Environment.NewLine +
              "  ON ((derRf.UL=cr.UL) AND (derRf.DaCtle=cr.DaCtleUL));");

            // Counts per zone from active herds. sRq1 counts herd rows per ZoneCL and LibZone;
            // TOP(1000) is what allows ORDER BY inside the derived table, and it also caps the
            // result at the first 1000 zone groups. sRq2 counts herds whose CodNbTraiObSer is 'R'.
            // sRq3 groups CL_PATHO events after the fixed cut-off by zone and Cheptel, then counts
            // the Cheptel values, giving herds with at least one event. Both are left joins, so a
            // zone with none shows NULL, not 0.
            EnqueueWithInfo("CREATE VIEW belterex.V_CL_PATHO_ZONE" + Environment.NewLine +
              "AS" + Environment.NewLine +
              "  SELECT sRq1.ZoneCL," + Environment.NewLine +
              "  	     sRq1.LibZone," + Environment.NewLine +
              "         sRq1.NbElevageSuivi," + Environment.NewLine +
              "         sRq2.NbElevageRobot," + Environment.NewLine +
              "         sRq3.NbCheptelPatho" + Environment.NewLine +
              "  FROM (" + Environment.NewLine +
              "  	SELECT TOP(1000) aCl.ZoneCL," + Environment.NewLine +
              "           aCl.LibZone," + Environment.NewLine +
              "           COUNT(aCl.Cheptel) AS NbElevageSuivi" + Environment.NewLine +
              "  	FROM belterex.V_ELEVEURS_CL_ACTIFS aCl" + Environment.NewLine +
              "    GROUP BY aCl.ZoneCL, aCl.LibZone" + Environment.NewLine +
              "    ORDER BY acl.ZoneCL) AS sRq1" + Environment.NewLine +
              "/* Extraction des cheptels avec robot */" + Environment.NewLine +
              "  LEFT JOIN (" + Environment.NewLine +
              "  	SELECT rCl.ZoneCL," + Environment.NewLine +
              "           COUNT(rCl.Cheptel) AS NbElevageRobot" + Environment.NewLine +
              "  	FROM belterex.V_ELEVEURS_CL_ACTIFS rCl" + Environment.NewLine +
              "    WHERE rCl.CodNbTraiObSer='R'" + Environment.NewLine +
              "    GROUP BY rCl.ZoneCL) AS sRq2" + Environment.NewLine +
              "  ON (sRq1.ZoneCL = sRq2.ZoneCL)" + Environment.NewLine +
              "/* Extraction du nombre de cheptels avec pathologies */" + Environment.NewLine +
              "  LEFT JOIN (" + Environment.NewLine +
              "    SELECT sRqPatho.ZoneCL," + Environment.NewLine +
              "           COUNT(sRqPatho.Cheptel) AS NbCheptelPatho" + Environment.NewLine +
              "    FROM (" + Environment.NewLine +
              "      SELECT el.ZoneCL," + Environment.NewLine +
              "             pt.Cheptel," + Environment.NewLine +
              "             COUNT(pt.Bovin) AS NbPatho" + Environment.NewLine +
              "      FROM belterex.CL_PATHO pt" + Environment.NewLine +
              "      INNER JOIN belterex.V_ELEVEURS_CL_ACTIFS el" + Environment.NewLine +
              "      ON (pt.Cheptel = el.Cheptel)" + Environment.NewLine +
              "      WHERE pt.DaEv>'01/01/2018'" + Environment.NewLine +
              "      GROUP BY el.ZoneCL, pt.Cheptel) AS sRqPatho" + Environment.NewLine +
              "    GROUP BY sRqPatho.ZoneCL" + Environment.NewLine +
              "  ) AS sRq3" + Environment.NewLine +
              "  ON (sRq1.ZoneCL = sRq3.ZoneCL);");
        }
    }
}
