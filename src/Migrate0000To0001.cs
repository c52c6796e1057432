/*
 * Builds the belterex schema and fills it with six tables. FillSqlCommands queues the schema first
 * and then one group per table; each group queues a CREATE TABLE, its indexes, an insert stored
 * procedure and a bulk copy of every row of the same-named belterex table in
 * LordarenDatabases.EdeOld. The methods here only call the base class's Enqueue helpers, so the
 * order of those calls is the order the commands are queued. Within a group the table must be
 * queued before anything that names it. ULCLDB is the only table whose HO* columns are loaded as
 * datetime and then altered to time.
 */
using System;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <inheritdoc />
    class Migrate0000To0001 : BaseSqlServerDapperUpdater
    {
        /// <inheritdoc />
        public Migrate0000To0001(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
        {
            // Passes LordarenDatabases.InfraElevage and the number 1 to the base class. This is
            // the only requirement the constructor adds, and it queues no SQL itself; all commands
            // are queued later in FillSqlCommands.
            AddNeighborDbRequirement(LordarenDatabases.InfraElevage, 1);
        }

        /// <inheritdoc />
        protected override void FillSqlCommands()
        {
            // The schema is queued first because every CREATE TABLE and CREATE PROCEDURE below
            // names belterex; dbo is passed as the second argument. If this step were moved after
            // a table group, that group's statements would name a schema that does not yet exist.
            EnqueueCreateSchema("belterex", "dbo");
            
            // The shown SQL has no foreign keys or cross-table references, so the six groups do
            // not depend on each other's order. Each group is self-contained and starts with its
            // own CREATE TABLE.
            Create_BOCLUL();
            // Create_ULCLDB queues its indexes after its data load and column changes, unlike the
            // groups queued before and after it.
            Create_ULCLDB();
            Create_CHEZOO();
            Create_ULTYCO();
            Create_CHCCPO();
            Create_BUL_BOVIUL();
        }

        /// <summary>
        /// Queues BOCLUL as a table without a primary key, then five indexes, its insert procedure
        /// and a bulk copy from EdeOld. The indexes exist before the copy, so copied rows are
        /// indexed as they arrive. With no key, duplicate rows from either the copy or the
        /// procedure are accepted.
        /// </summary>
        private void Create_BOCLUL()
        {
            // Column order matters for the bulk copy below. SqlBulkCopy maps columns by position
            // unless mappings are set, and the source is read with SELECT *, so the EdeOld table
            // must present its columns in this order with compatible types. ChepIPG has no
            // parameter in the procedure; the procedure computes it instead.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.BOCLUL ({Environment.NewLine}" +
                $"  COPAIP char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DCENUL date NOT NULL,{Environment.NewLine}" +
                $"  COPAUL char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUMEUL char(13) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DACOSU date NULL,{Environment.NewLine}" +
                $"  COSICO char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DCRE datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  DMAJ datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  COOC char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSI char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSU char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  ChepIPG char(8) COLLATE French_CI_AS NULL{Environment.NewLine}" +
                $"){Environment.NewLine}ON [PRIMARY]"
            );

            // (COPAIP, NUNATI) is one two-column index, not two. A query that filters on NUNATI
            // alone cannot seek on it, because COPAIP leads. Index names must be unique within the
            // table, so a new index here needs a new suffix.
            EnqueueCreateIndex("belterex", "BOCLUL", "BOCLUL_idx", "COPAIP, NUNATI");
            EnqueueCreateIndex("belterex", "BOCLUL", "BOCLUL_idx2", "DCENUL");
            EnqueueCreateIndex("belterex", "BOCLUL", "BOCLUL_idx3", "COSICO");
            EnqueueCreateIndex("belterex", "BOCLUL", "BOCLUL_idx4", "COPAUL, NUMEUL");
            // Rows inserted by the procedure always get a non-null ChepIPG, because NUMEUL is NOT
            // NULL. Copied rows keep whatever EdeOld holds, including NULL.
            EnqueueCreateIndex("belterex", "BOCLUL", "BOCLUL_idx5", "ChepIPG");
            
            // The procedure takes every column except ChepIPG and sets that column to the first
            // eight characters of @NUMEUL: NUMEUL 1234567890123 gives 12345678. RTRIM removes
            // trailing blanks from @NUNATI, so 'AB12   ' is stored as 'AB12'; without it, the
            // varchar(12) column would keep them. The datetime parameters lose their time of day
            // when stored in the date columns. DCRE and DMAJ are cast to datetime2(0), which
            // rounds to whole seconds, so 10:15:30.997 becomes 10:15:31.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_BOCLUL_67{Environment.NewLine}" +
                $"       @COPAIP char(2),{Environment.NewLine}" +
                $"       @NUNATI varchar(12),{Environment.NewLine}" +
                $"       @DCENUL datetime,{Environment.NewLine}" +
                $"       @COPAUL char(2),{Environment.NewLine}" +
                $"       @NUMEUL char(13),{Environment.NewLine}" +
                $"       @DACOSU datetime,{Environment.NewLine}" +
                $"       @COSICO char(1),{Environment.NewLine}" +
                $"       @DCRE datetime,{Environment.NewLine}" +
                $"       @DMAJ datetime,{Environment.NewLine}" +
                $"       @COOC char(4),{Environment.NewLine}" +
                $"       @COSI char(1),{Environment.NewLine}" +
                $"       @COSU char(1){Environment.NewLine}" +
                $"AS{Environment.NewLine}" +
                $"BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.BOCLUL{Environment.NewLine}" +
                $"           (COPAIP,{Environment.NewLine}" +
                $"            NUNATI,{Environment.NewLine}" +
                $"            DCENUL,{Environment.NewLine}" +
                $"            COPAUL,{Environment.NewLine}" +
                $"            NUMEUL,{Environment.NewLine}" +
                $"            DACOSU,{Environment.NewLine}" +
                $"            COSICO,{Environment.NewLine}" +
                $"            DCRE,{Environment.NewLine}" +
                $"            DMAJ,{Environment.NewLine}" +
                $"            COOC,{Environment.NewLine}" +
                $"            COSI,{Environment.NewLine}" +
                $"            COSU,{Environment.NewLine}" +
                $"            ChepIPG){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"           (@COPAIP,{Environment.NewLine}" +
                $"            RTRIM(@NUNATI),{Environment.NewLine}" +
                $"            @DCENUL,{Environment.NewLine}" +
                $"            @COPAUL,{Environment.NewLine}" +
                $"            @NUMEUL,{Environment.NewLine}" +
                $"            @DACOSU,{Environment.NewLine}" +
                $"            @COSICO,{Environment.NewLine}" +
                $"            CAST(@DCRE AS datetime2(0)),{Environment.NewLine}" +
                $"            CAST(@DMAJ AS datetime2(0)),{Environment.NewLine}" +
                $"            @COOC,{Environment.NewLine}" +
                $"            @COSI,{Environment.NewLine}" +
                $"            @COSU,{Environment.NewLine}" +
                $"            LEFT(@NUMEUL,8));{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
                        
            // Reads all rows of belterex.BOCLUL from EdeOld and writes them to the same-named
            // table created above. The count query and the reader query must name the same table.
            // BatchSize 2500 sends rows in groups of 2500, and NotifyAfter 10000 reports progress
            // every 10000 rows: a 25000-row table gives 10 batches and reports at 10000 and 20000.
            // SqlBulkCopyOptions.Default fires no insert triggers and does not check CHECK or
            // foreign key constraints.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.BOCLUL;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.BOCLUL;",

                DestinationTableName = "belterex.BOCLUL",
                BatchSize = 2500,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            // Queued after CREATE TABLE, so the destination exists when the copy runs. The five
            // indexes were queued earlier, so every copied row also updates them.
            EnqueueBulkCopy(p);
        }

        /// <summary>
        /// Unlike the other groups, this one copies data before the column changes and the indexes.
        /// HODEMA, HODESO, HOFIMA and HOFISO are first declared datetime, so the source values are
        /// stored as datetime; each is then narrowed to time. The indexes and the procedure are
        /// queued only after those changes.
        /// </summary>
        private void Create_ULCLDB()
        {
            // The primary key (COPAUL, NUMEUL, DAPAUL) is clustered and IGNORE_DUP_KEY is OFF. A
            // second row with the same three values, whether from the copy or the procedure,
            // raises an error instead of being skipped. TempsTraiteMatin and TempsTraiteSoir are
            // computed by the procedure; copied rows take their values from EdeOld.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.ULCLDB ({Environment.NewLine}" +
                $"  COPAUL char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUMEUL char(13) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DAPAUL date NOT NULL,{Environment.NewLine}" +
                $"  PRTRTR char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  IDAGTR char(3) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  HODEMA datetime NULL,{Environment.NewLine}" +
                $"  HODESO datetime NULL,{Environment.NewLine}" +
                $"  HOFIMA datetime NULL,{Environment.NewLine}" +
                $"  HOFISO datetime NULL,{Environment.NewLine}" +
                $"  COEFAT smallint NULL,{Environment.NewLine}" +
                $"  DCRE datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  DMAJ datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  COOC char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSI char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSU char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  EXPAUL varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  NumCheptel char(8) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  TempsTraiteMatin int NULL,{Environment.NewLine}" +
                $"  TempsTraiteSoir int NULL,{Environment.NewLine}" +
                $"  EXMACL varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  LATOMA int NULL,{Environment.NewLine}" +
                $"  LATOSO int NULL,{Environment.NewLine}" +
                $"  CONSTRAINT ULCLDB_pk PRIMARY KEY CLUSTERED (COPAUL, NUMEUL, DAPAUL){Environment.NewLine}" +
                $"    WITH ({Environment.NewLine}" +
                $"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,{Environment.NewLine}" +
                $"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON){Environment.NewLine}" +
                $"){Environment.NewLine}" +
                $"ON [PRIMARY]"
            );
            
            // Same copy settings as BOCLUL: batches of 2500 rows and a progress report every
            // 10000. When this copy runs, the HO* columns are still datetime.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ULCLDB;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.ULCLDB;",

                DestinationTableName = "belterex.ULCLDB",
                BatchSize = 2500,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            // Queued before the ALTER COLUMN steps. If it were moved after them, the copy would
            // write into time columns instead of datetime ones.
            EnqueueBulkCopy(p);

            // Each ALTER turns the stored datetime values into time, keeping only the time of day:
            // a value at 07:30:00 on any date becomes 07:30:00, and NULL stays NULL. None of the
            // four HO* columns is indexed, which matters because SQL Server refuses ALTER COLUMN
            // on a column used by an index.
            Enqueue("ALTER TABLE belterex.ULCLDB ALTER COLUMN HODEMA time NULL;");
            Enqueue("ALTER TABLE belterex.ULCLDB ALTER COLUMN HODESO time NULL;");
            Enqueue("ALTER TABLE belterex.ULCLDB ALTER COLUMN HOFIMA time NULL;");
            Enqueue("ALTER TABLE belterex.ULCLDB ALTER COLUMN HOFISO time NULL;");
            
            // These indexes are built once, over data that is already loaded and converted. If an
            // HO* column were ever added to an index, that index would have to be queued after the
            // ALTER steps above, or those steps would fail.
            EnqueueCreateIndex("belterex", "ULCLDB", "ULCLDB_idx", "NumCheptel");
            EnqueueCreateIndex("belterex", "ULCLDB", "ULCLDB_idx2", "TempsTraiteMatin");
            EnqueueCreateIndex("belterex", "ULCLDB", "ULCLDB_idx3", "TempsTraiteSoir");

            // The HO* parameters are datetime but the columns are now time, so only the time of
            // day is stored. @TempsTraiteMatin is DATEDIFF in minutes from @HODEMA to @HOFIMA, and
            // @TempsTraiteSoir does the same for @HODESO to @HOFISO. Either result is NULL when
            // one bound of its pair is NULL. For example, 07:10 to 08:25 gives 75. DATEDIFF counts
            // minute boundaries crossed, so 07:10:59 to 07:11:00 gives 1, and an end before its
            // start gives a negative number. The dates inside the parameters still count, even
            // though they are not stored.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_ULCLDB_67{Environment.NewLine}" +
                $"      @COPAUL char(2),{Environment.NewLine}" +
                $"      @NUMEUL char(13),{Environment.NewLine}" +
                $"      @DAPAUL datetime,{Environment.NewLine}" +
                $"      @PRTRTR char(1),{Environment.NewLine}" +
                $"      @IDAGTR char(3),{Environment.NewLine}" +
                $"      @HODEMA datetime,{Environment.NewLine}" +
                $"      @HODESO datetime,{Environment.NewLine}" +
                $"      @HOFIMA datetime,{Environment.NewLine}" +
                $"      @HOFISO datetime,{Environment.NewLine}" +
                $"      @COEFAT smallint,{Environment.NewLine}" +
                $"      @DCRE datetime,{Environment.NewLine}" +
                $"      @DMAJ datetime,{Environment.NewLine}" +
                $"      @COOC char(4),{Environment.NewLine}" +
                $"      @COSI char(1),{Environment.NewLine}" +
                $"      @COSU char(1),{Environment.NewLine}" +
                $"      @EXPAUL varchar(1),{Environment.NewLine}" +
                $"      @EXMACL varchar(1),{Environment.NewLine}" +
                $"      @LATOMA int,{Environment.NewLine}" +
                $"      @LATOSO int{Environment.NewLine}" +
                $"AS{Environment.NewLine}BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     DECLARE @TempsTraiteMatin int;{Environment.NewLine}" +
                $"     IF ((@HODEMA IS NULL) OR (@HOFIMA IS NULL)){Environment.NewLine}" +
                $"        BEGIN{Environment.NewLine}" +
                $"             SET @TempsTraiteMatin = NULL;{Environment.NewLine}" +
                $"        END{Environment.NewLine}" +
                $"     ELSE{Environment.NewLine}" +
                $"         BEGIN{Environment.NewLine}" +
                $"             SET @TempsTraiteMatin = DATEDIFF(n, @HODEMA, @HOFIMA);{Environment.NewLine}" +
                $"         END{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     DECLARE @TempsTraiteSoir int;{Environment.NewLine}" +
                $"     IF ((@HODESO IS NULL) OR (@HOFISO IS NULL)){Environment.NewLine}" +
                $"        BEGIN{Environment.NewLine}" +
                $"             SET @TempsTraiteSoir = NULL;{Environment.NewLine}" +
                $"        END{Environment.NewLine}" +
                $"     ELSE{Environment.NewLine}" +
                $"         BEGIN{Environment.NewLine}" +
                $"             SET @TempsTraiteSoir = DATEDIFF(n, @HODESO, @HOFISO);{Environment.NewLine}" +
                $"         END{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.ULCLDB{Environment.NewLine}" +
                $"           (COPAUL,{Environment.NewLine}" +
                $"            NUMEUL,{Environment.NewLine}" +
                $"            DAPAUL,{Environment.NewLine}" +
                $"            PRTRTR,{Environment.NewLine}" +
                $"            IDAGTR,{Environment.NewLine}" +
                $"            HODEMA,{Environment.NewLine}" +
                $"            HODESO,{Environment.NewLine}" +
                $"            HOFIMA,{Environment.NewLine}" +
                $"            HOFISO,{Environment.NewLine}" +
                $"            COEFAT,{Environment.NewLine}" +
                $"            DCRE,{Environment.NewLine}" +
                $"            DMAJ,{Environment.NewLine}" +
                $"            COOC,{Environment.NewLine}" +
                $"            COSI,{Environment.NewLine}" +
                $"            COSU,{Environment.NewLine}" +
                $"            EXPAUL,{Environment.NewLine}" +
                $"            NumCheptel,{Environment.NewLine}" +
                $"            TempsTraiteMatin,{Environment.NewLine}" +
                $"            TempsTraiteSoir,{Environment.NewLine}" +
                $"            EXMACL,{Environment.NewLine}" +
                $"            LATOMA,{Environment.NewLine}" +
                $"            LATOSO{Environment.NewLine}" +
                $"           ){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"           (@COPAUL,{Environment.NewLine}" +
                $"            @NUMEUL,{Environment.NewLine}" +
                $"            @DAPAUL,{Environment.NewLine}" +
                $"            @PRTRTR,{Environment.NewLine}" +
                $"            @IDAGTR,{Environment.NewLine}" +
                $"            @HODEMA,{Environment.NewLine}" +
                $"            @HODESO,{Environment.NewLine}" +
                $"            @HOFIMA,{Environment.NewLine}" +
                $"            @HOFISO,{Environment.NewLine}" +
                $"            @COEFAT,{Environment.NewLine}" +
                $"            CAST(@DCRE AS datetime2(0)),{Environment.NewLine}" +
                $"            CAST(@DMAJ AS datetime2(0)),{Environment.NewLine}" +
                $"            @COOC,{Environment.NewLine}" +
                $"            @COSI,{Environment.NewLine}" +
                $"            @COSU,{Environment.NewLine}" +
                $"            @EXPAUL,{Environment.NewLine}" +
                $"            LEFT(@NUMEUL,8),{Environment.NewLine}" +
                $"            @TempsTraiteMatin,{Environment.NewLine}" +
                $"            @TempsTraiteSoir,{Environment.NewLine}" +
                $"            @EXMACL,{Environment.NewLine}" +
                $"            @LATOMA,{Environment.NewLine}" +
                $"            @LATOSO);{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
        }

        /// <summary>
        /// Queues CHEZOO as a table without a primary key, then four indexes, an insert procedure
        /// and a bulk copy. As with BOCLUL, the indexes come before the copy, and no key checks
        /// rows for uniqueness.
        /// </summary>
        private void Create_CHEZOO()
        {
            // Of the 21 columns, 11 are NOT NULL: COPAIP, NUNATI, DCENCH, COPACH, NUCHEP, COSICO,
            // and the DCRE to COSU block that four other tables here also have. A NULL in any of
            // them makes both the copy and the procedure fail. The copy maps columns by position,
            // so the EdeOld table must list its columns in this order.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.CHEZOO ({Environment.NewLine}" +
                $"  COPAIP char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUNATI varchar(12) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DCENCH date NOT NULL,{Environment.NewLine}" +
                $"  COPACH char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUCHEP char(8) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DAENZO date NULL,{Environment.NewLine}" +
                $"  CAENZO varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  DCSOCH date NULL,{Environment.NewLine}" +
                $"  DASOZO date NULL,{Environment.NewLine}" +
                $"  CASOZO varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  CAMORT varchar(2) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  CAREFO varchar(2) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  STPHEN varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  STPHSO varchar(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  REDEBO varchar(4) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  COSICO char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DCRE datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  DMAJ datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  COOC char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSI char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSU char(1) COLLATE French_CI_AS NOT NULL{Environment.NewLine}" +
                $"){Environment.NewLine}ON [PRIMARY]"
            );

            // CHEZOO_idx leads with (COPACH, NUCHEP). CHEZOO_idx2 covers (COPAIP, NUNATI), the
            // pair BOCLUL indexes first.
            EnqueueCreateIndex("belterex", "CHEZOO", "CHEZOO_idx", "COPACH, NUCHEP");
            EnqueueCreateIndex("belterex", "CHEZOO", "CHEZOO_idx2", "COPAIP, NUNATI");
            EnqueueCreateIndex("belterex", "CHEZOO", "CHEZOO_idx3", "DCSOCH");
            EnqueueCreateIndex("belterex", "CHEZOO", "CHEZOO_idx4", "DCENCH");
            
            // Unlike the BOCLUL procedure, this one adds no derived column; every column gets its
            // own parameter. Only @NUNATI goes through RTRIM, and only DCRE and DMAJ are cast to
            // datetime2(0). The datetime parameters for DCENCH, DAENZO, DCSOCH and DASOZO lose
            // their time of day in the date columns. A string longer than its parameter's declared
            // size is cut to that size before the insert, so a three-character @CAENZO keeps only
            // its first character.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_CHEZOO_67{Environment.NewLine}" +
                $"       @COPAIP char(2),{Environment.NewLine}" +
                $"       @NUNATI varchar(12),{Environment.NewLine}" +
                $"       @DCENCH datetime,{Environment.NewLine}" +
                $"       @COPACH char(2),{Environment.NewLine}" +
                $"       @NUCHEP char(8),{Environment.NewLine}" +
                $"       @DAENZO datetime,{Environment.NewLine}" +
                $"       @CAENZO varchar(1),{Environment.NewLine}" +
                $"       @DCSOCH datetime,{Environment.NewLine}" +
                $"       @DASOZO datetime,{Environment.NewLine}" +
                $"       @CASOZO varchar(1),{Environment.NewLine}" +
                $"       @CAMORT varchar(2),{Environment.NewLine}" +
                $"       @CAREFO varchar(2),{Environment.NewLine}" +
                $"       @STPHEN varchar(1),{Environment.NewLine}" +
                $"       @STPHSO varchar(1),{Environment.NewLine}" +
                $"       @REDEBO varchar(4),{Environment.NewLine}" +
                $"       @COSICO char(1),{Environment.NewLine}" +
                $"       @DCRE datetime,{Environment.NewLine}" +
                $"       @DMAJ datetime,{Environment.NewLine}" +
                $"       @COOC char(4),{Environment.NewLine}" +
                $"       @COSI char(1),{Environment.NewLine}" +
                $"       @COSU char(1){Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"AS{Environment.NewLine}BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.CHEZOO{Environment.NewLine}" +
                $"         (COPAIP,{Environment.NewLine}" +
                $"          NUNATI,{Environment.NewLine}" +
                $"          DCENCH,{Environment.NewLine}" +
                $"          COPACH,{Environment.NewLine}" +
                $"          NUCHEP,{Environment.NewLine}" +
                $"          DAENZO,{Environment.NewLine}" +
                $"          CAENZO,{Environment.NewLine}" +
                $"          DCSOCH,{Environment.NewLine}" +
                $"          DASOZO,{Environment.NewLine}" +
                $"          CASOZO,{Environment.NewLine}" +
                $"          CAMORT,{Environment.NewLine}" +
                $"          CAREFO,{Environment.NewLine}" +
                $"          STPHEN,{Environment.NewLine}" +
                $"          STPHSO,{Environment.NewLine}" +
                $"          REDEBO,{Environment.NewLine}" +
                $"          COSICO,{Environment.NewLine}" +
                $"          DCRE,{Environment.NewLine}" +
                $"          DMAJ,{Environment.NewLine}" +
                $"          COOC,{Environment.NewLine}" +
                $"          COSI,{Environment.NewLine}" +
                $"          COSU){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"         (@COPAIP,{Environment.NewLine}" +
                $"          RTRIM(@NUNATI),{Environment.NewLine}" +
                $"          @DCENCH,{Environment.NewLine}" +
                $"          @COPACH,{Environment.NewLine}" +
                $"          @NUCHEP,{Environment.NewLine}" +
                $"          @DAENZO,{Environment.NewLine}" +
                $"          @CAENZO,{Environment.NewLine}" +
                $"          @DCSOCH,{Environment.NewLine}" +
                $"          @DASOZO,{Environment.NewLine}" +
                $"          @CASOZO,{Environment.NewLine}" +
                $"          @CAMORT,{Environment.NewLine}" +
                $"          @CAREFO,{Environment.NewLine}" +
                $"          @STPHEN,{Environment.NewLine}" +
                $"          @STPHSO,{Environment.NewLine}" +
                $"          @REDEBO,{Environment.NewLine}" +
                $"          @COSICO,{Environment.NewLine}" +
                $"          CAST(@DCRE AS datetime2(0)),{Environment.NewLine}" +
                $"          CAST(@DMAJ AS datetime2(0)),{Environment.NewLine}" +
                $"          @COOC,{Environment.NewLine}" +
                $"          @COSI,{Environment.NewLine}" +
                $"          @COSU);{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
                        
            // Uses BatchSize 2500 and NotifyAfter 10000, as for BOCLUL. A 12000-row source is sent
            // in 5 batches (four of 2500 and one of 2000) with one report at 10000.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CHEZOO;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CHEZOO;",

                DestinationTableName = "belterex.CHEZOO",
                BatchSize = 2500,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            // This is the last step of the group, so the table already has its four indexes when
            // rows arrive. SqlBulkCopyOptions.Default does not fire insert triggers.
            EnqueueBulkCopy(p);
        }

        /// <summary>
        /// Queues ULTYCO with a clustered primary key, four further indexes, an insert procedure
        /// that derives Cheptel and Departement from NUMEUL, and a bulk copy with batches of 500
        /// rows.
        /// </summary>
        private void Create_ULTYCO()
        {
            // The key (COPAUL, NUMEUL, DACOCL) is clustered, and IGNORE_DUP_KEY is OFF, so a
            // duplicate raises an error. Cheptel and Departement are NOT NULL but have no
            // procedure parameters. The procedure must derive them, and copied rows must bring
            // them from EdeOld.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.ULTYCO ({Environment.NewLine}" +
                $"  COPAUL char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUMEUL char(13) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DACOCL date NOT NULL,{Environment.NewLine}" +
                $"  NACOCL char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  REMESU char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  TROBCL char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  FRPACL char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUMOCL char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DAFICL date NULL,{Environment.NewLine}" +
                $"  PRROTR char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  SECHCL varchar(3) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  COSICO char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DCRE datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  DMAJ datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  COOC char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSI char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSU char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  Cheptel char(8) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  Departement varchar(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  CONSTRAINT ULTYCO_pk PRIMARY KEY CLUSTERED (COPAUL, NUMEUL, DACOCL){Environment.NewLine}" +
                $"    WITH ({Environment.NewLine}" +
                $"      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,{Environment.NewLine}" +
                $"      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON){Environment.NewLine}" +
                $"){Environment.NewLine}" +
                $"ON [PRIMARY]"
            );
            
            // The four single-column indexes are queued before the copy, so copied rows are added
            // to them as they load, alongside the clustered key.
            EnqueueCreateIndex("belterex", "ULTYCO", "ULTYCO_idx", "DAFICL");
            EnqueueCreateIndex("belterex", "ULTYCO", "ULTYCO_idx2", "Cheptel");
            EnqueueCreateIndex("belterex", "ULTYCO", "ULTYCO_idx3", "Departement");
            // COSU has its own index only in this table; the other tables do not index it.
            EnqueueCreateIndex("belterex", "ULTYCO", "ULTYCO_idx4", "COSU");
            
            // Cheptel is LEFT(@NUMEUL,8) and Departement is LEFT(@NUMEUL,2); NUMEUL 1234567890123
            // gives 12345678 and 12. @NUMEUL is char(13), so a shorter value is padded with
            // blanks, and Departement takes whatever the first two characters are. DACOCL and
            // DAFICL arrive as datetime and are stored as date. The datetime2(0) cast rounds DCRE
            // and DMAJ to whole seconds.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_ULTYCO_67{Environment.NewLine}" +
                $"       @COPAUL char(2),{Environment.NewLine}" +
                $"       @NUMEUL char(13),{Environment.NewLine}" +
                $"       @DACOCL datetime,{Environment.NewLine}" +
                $"       @NACOCL char(1),{Environment.NewLine}" +
                $"       @REMESU char(1),{Environment.NewLine}" +
                $"       @TROBCL char(1),{Environment.NewLine}" +
                $"       @FRPACL char(2),{Environment.NewLine}" +
                $"       @NUMOCL char(4),{Environment.NewLine}" +
                $"       @DAFICL datetime,{Environment.NewLine}" +
                $"       @PRROTR char(1),{Environment.NewLine}" +
                $"       @SECHCL varchar(3),{Environment.NewLine}" +
                $"       @COSICO char(1),{Environment.NewLine}" +
                $"       @DCRE datetime,{Environment.NewLine}" +
                $"       @DMAJ datetime,{Environment.NewLine}" +
                $"       @COOC char(4),{Environment.NewLine}" +
                $"       @COSI char(1),{Environment.NewLine}" +
                $"       @COSU char(1){Environment.NewLine}" +
                $"AS{Environment.NewLine}" +
                $"BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.ULTYCO{Environment.NewLine}" +
                $"           (COPAUL,{Environment.NewLine}" +
                $"            NUMEUL,{Environment.NewLine}" +
                $"            DACOCL,{Environment.NewLine}" +
                $"            NACOCL,{Environment.NewLine}" +
                $"            REMESU,{Environment.NewLine}" +
                $"            TROBCL,{Environment.NewLine}" +
                $"            FRPACL,{Environment.NewLine}" +
                $"            NUMOCL,{Environment.NewLine}" +
                $"            DAFICL,{Environment.NewLine}" +
                $"            PRROTR,{Environment.NewLine}" +
                $"            SECHCL,{Environment.NewLine}" +
                $"            COSICO,{Environment.NewLine}" +
                $"            DCRE,{Environment.NewLine}" +
                $"            DMAJ,{Environment.NewLine}" +
                $"            COOC,{Environment.NewLine}" +
                $"            COSI,{Environment.NewLine}" +
                $"            COSU,{Environment.NewLine}" +
                $"            Cheptel,{Environment.NewLine}" +
                $"            Departement){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"           (@COPAUL,{Environment.NewLine}" +
                $"            @NUMEUL,{Environment.NewLine}" +
                $"            @DACOCL,{Environment.NewLine}" +
                $"            @NACOCL,{Environment.NewLine}" +
                $"            @REMESU,{Environment.NewLine}" +
                $"            @TROBCL,{Environment.NewLine}" +
                $"            @FRPACL,{Environment.NewLine}" +
                $"            @NUMOCL,{Environment.NewLine}" +
                $"            @DAFICL,{Environment.NewLine}" +
                $"            @PRROTR,{Environment.NewLine}" +
                $"            @SECHCL,{Environment.NewLine}" +
                $"            @COSICO,{Environment.NewLine}" +
                $"            CAST(@DCRE AS datetime2(0)),{Environment.NewLine}" +
                $"            CAST(@DMAJ AS datetime2(0)),{Environment.NewLine}" +
                $"            @COOC,{Environment.NewLine}" +
                $"            @COSI,{Environment.NewLine}" +
                $"            @COSU,{Environment.NewLine}" +
                $"            LEFT(@NUMEUL,8),{Environment.NewLine}" +
                $"            LEFT(@NUMEUL,2));{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
            
            // Uses 500 rows per batch and a report every 1000 rows. A 2300-row table goes in 5
            // batches (four of 500 and one of 300) and reports at 1000 and 2000.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.ULTYCO;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.ULTYCO;",

                DestinationTableName = "belterex.ULTYCO",
                BatchSize = 500,
                NotifyAfter = 1000,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            // The clustered key exists before the copy, so a duplicate key among the EdeOld rows
            // stops the copy with an error.
            EnqueueBulkCopy(p);
        }

        /// <summary>
        /// Queues CHCCPO, a table without a primary key, with four indexes, its insert procedure
        /// and the bulk copy with the smallest batches in this file.
        /// </summary>
        private void Create_CHCCPO()
        {
            // COPACH, NUCHEP, TYCOVO, CORABO and COORGA are fixed-width char and NOT NULL, as are
            // DACOCP and the DCRE to COSU block. The other five columns (DAFICC, COCFCC, DASICO,
            // DARUCO, SEBOCR) are nullable.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.CHCCPO ({Environment.NewLine}" +
                $"  COPACH char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  NUCHEP char(8) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  TYCOVO char(3) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  CORABO char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DACOCP date NOT NULL,{Environment.NewLine}" +
                $"  COORGA char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  DAFICC date NULL,{Environment.NewLine}" +
                $"  COCFCC varchar(2) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  DASICO date NULL,{Environment.NewLine}" +
                $"  DARUCO date NULL,{Environment.NewLine}" +
                $"  SEBOCR varchar(3) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  DCRE datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  DMAJ datetime2(0) NOT NULL,{Environment.NewLine}" +
                $"  COOC char(4) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSI char(1) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  COSU char(1) COLLATE French_CI_AS NOT NULL{Environment.NewLine}" +
                $"){Environment.NewLine}ON [PRIMARY]"
            );

            // (COPACH, NUCHEP) is the same leading pair that CHEZOO indexes first.
            EnqueueCreateIndex("belterex", "CHCCPO", "CHCCPO_idx", "COPACH, NUCHEP");
            EnqueueCreateIndex("belterex", "CHCCPO", "CHCCPO_idx2", "TYCOVO");
            EnqueueCreateIndex("belterex", "CHCCPO", "CHCCPO_idx3", "DACOCP");
            EnqueueCreateIndex("belterex", "CHCCPO", "CHCCPO_idx4", "DAFICC");
            
            // The char columns here are fed from varchar parameters, so shorter values are padded
            // with blanks on insert: @NUCHEP 'AB12' is stored in char(8) as 'AB12' followed by
            // four spaces. A value longer than its parameter's size is cut before the insert. The
            // four date parameters are datetime and keep only their date. DCRE and DMAJ are
            // rounded to whole seconds. No column is derived, and no parameter is trimmed.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_CHCCPO_67{Environment.NewLine}" +
                $"       @COPACH varchar(2),{Environment.NewLine}" +
                $"       @NUCHEP varchar(8),{Environment.NewLine}" +
                $"       @TYCOVO varchar(3),{Environment.NewLine}" +
                $"       @CORABO varchar(2),{Environment.NewLine}" +
                $"       @DACOCP datetime,{Environment.NewLine}" +
                $"       @COORGA varchar(4),{Environment.NewLine}" +
                $"       @DAFICC datetime,{Environment.NewLine}" +
                $"       @COCFCC varchar(2),{Environment.NewLine}" +
                $"       @DASICO datetime,{Environment.NewLine}" +
                $"       @DARUCO datetime,{Environment.NewLine}" +
                $"       @SEBOCR varchar(3),{Environment.NewLine}" +
                $"       @DCRE datetime,{Environment.NewLine}" +
                $"       @DMAJ datetime,{Environment.NewLine}" +
                $"       @COOC char(4),{Environment.NewLine}" +
                $"       @COSI char(1),{Environment.NewLine}" +
                $"       @COSU char(1){Environment.NewLine}" +
                $"AS{Environment.NewLine}BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.CHCCPO{Environment.NewLine}" +
                $"         (COPACH,{Environment.NewLine}" +
                $"          NUCHEP,{Environment.NewLine}" +
                $"          TYCOVO,{Environment.NewLine}" +
                $"          CORABO,{Environment.NewLine}" +
                $"          DACOCP,{Environment.NewLine}" +
                $"          COORGA,{Environment.NewLine}" +
                $"          DAFICC,{Environment.NewLine}" +
                $"          COCFCC,{Environment.NewLine}" +
                $"          DASICO,{Environment.NewLine}" +
                $"          DARUCO,{Environment.NewLine}" +
                $"          SEBOCR,{Environment.NewLine}" +
                $"          DCRE,{Environment.NewLine}" +
                $"          DMAJ,{Environment.NewLine}" +
                $"          COOC,{Environment.NewLine}" +
                $"          COSI,{Environment.NewLine}" +
                $"          COSU){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"         (@COPACH,{Environment.NewLine}" +
                $"          @NUCHEP,{Environment.NewLine}" +
                $"          @TYCOVO,{Environment.NewLine}" +
                $"          @CORABO,{Environment.NewLine}" +
                $"          @DACOCP,{Environment.NewLine}" +
                $"          @COORGA,{Environment.NewLine}" +
                $"          @DAFICC,{Environment.NewLine}" +
                $"          @COCFCC,{Environment.NewLine}" +
                $"          @DASICO,{Environment.NewLine}" +
                $"          @DARUCO,{Environment.NewLine}" +
                $"          @SEBOCR,{Environment.NewLine}" +
                $"          CAST(@DCRE AS datetime2(0)),{Environment.NewLine}" +
                $"          CAST(@DMAJ AS datetime2(0)),{Environment.NewLine}" +
                $"          @COOC,{Environment.NewLine}" +
                $"          @COSI,{Environment.NewLine}" +
                $"          @COSU){Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
                        
            // Uses batches of 50 rows and a report every 100 rows, the smallest settings in this
            // file. 230 rows go in 5 batches (four of 50 and one of 30) with reports at 100 and
            // 200. If TimeOut reaches SqlBulkCopy.BulkCopyTimeout, 0 means the copy has no time
            // limit.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CHCCPO;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.CHCCPO;",

                DestinationTableName = "belterex.CHCCPO",
                BatchSize = 50,
                NotifyAfter = 100,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            EnqueueBulkCopy(p);
        }

        /// <summary>
        /// Queues BUL_BOVIUL with three indexes, an insert procedure and a bulk copy. Every column
        /// name carries the BUL_ prefix except NumCheptel. The procedure parses two dates from
        /// strings and derives NumCheptel, and the copy uses the largest batches in this file.
        /// </summary>
        private void Create_BUL_BOVIUL()
        {
            // This table has no primary key and no DCRE to COSU block. The decimal columns set
            // both precision and scale: decimal(5, 1) holds up to 9999.9, decimal(6, 1) up to
            // 99999.9, decimal(6, 2) up to 9999.99 and decimal(11, 2) up to 999999999.99. A larger
            // value fails the insert with an arithmetic overflow.
            EnqueueWithInfo(
                $"CREATE TABLE belterex.BUL_BOVIUL ({Environment.NewLine}" +
                $"  BUL_NUMEUL char(13) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  BUL_COPAIP char(2) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  BUL_NUNATI varchar(12) COLLATE French_CI_AS NOT NULL,{Environment.NewLine}" +
                $"  BUL_CAUSOR char(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  BUL_COACTI char(1) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  BUL_COTARI int NOT NULL,{Environment.NewLine}" +
                $"  BUL_CUMAGR int NOT NULL,{Environment.NewLine}" +
                $"  BUL_CUMAPR int NOT NULL,{Environment.NewLine}" +
                $"  BUL_CUPOLA int NOT NULL,{Environment.NewLine}" +
                $"  BUL_DACOCH date NULL,{Environment.NewLine}" +
                $"  BUL_DUTARI int NULL,{Environment.NewLine}" +
                $"  BUL_INVELA int NOT NULL,{Environment.NewLine}" +
                $"  BUL_LAPRPC int NOT NULL,{Environment.NewLine}" +
                $"  BUL_MOPRLA decimal(11, 2) NOT NULL,{Environment.NewLine}" +
                $"  BUL_NOCHUT int NOT NULL,{Environment.NewLine}" +
                $"  BUL_LEUCDC int NOT NULL,{Environment.NewLine}" +
                $"  BUL_LAITDC decimal(5, 1) NOT NULL,{Environment.NewLine}" +
                $"  BUL_TXBUDC decimal(6, 1) NOT NULL,{Environment.NewLine}" +
                $"  BUL_TXPRDC decimal(5, 1) NOT NULL,{Environment.NewLine}" +
                $"  BUL_FAXCEL int NOT NULL,{Environment.NewLine}" +
                $"  BUL_NUDECO int NULL,{Environment.NewLine}" +
                $"  BUL_PCBAIS decimal(6, 2) NOT NULL,{Environment.NewLine}" +
                $"  BUL_DEETOB varchar(4) COLLATE French_CI_AS NULL,{Environment.NewLine}" +
                $"  BUL_NUCONT int NOT NULL,{Environment.NewLine}" +
                $"  BUL_NULACT int NOT NULL,{Environment.NewLine}" +
                $"  BUL_DAVELA date NULL,{Environment.NewLine}" +
                $"  NumCheptel char(8) COLLATE French_CI_AS NOT NULL{Environment.NewLine}" +
                $"){Environment.NewLine}ON [PRIMARY]"
            );

            // (BUL_COPAIP, BUL_NUNATI) is the same pair indexed on BOCLUL and CHEZOO, under
            // prefixed names.
            EnqueueCreateIndex("belterex", "BUL_BOVIUL", "BUL_BOVIUL_idx", "BUL_COPAIP, BUL_NUNATI");
            EnqueueCreateIndex("belterex", "BUL_BOVIUL", "BUL_BOVIUL_idx2", "BUL_NUMEUL");
            // For rows inserted by the procedure, NumCheptel is the first eight characters of
            // BUL_NUMEUL. This index and the one on BUL_NUMEUL therefore cover the same value at
            // two lengths.
            EnqueueCreateIndex("belterex", "BUL_BOVIUL", "BUL_BOVIUL_idx3", "NumCheptel");
            
            // @BUL_DACOCH and @BUL_DAVELA arrive as varchar(10) and become dates through CONVERT
            // with style 102, which reads yyyy.mm.dd text. A NULL stays NULL, and text that cannot
            // be read as a date makes the insert fail. Only @BUL_LAITDC falls back to 0 when NULL,
            // because its column is NOT NULL. Other NOT NULL parameters such as @BUL_COTARI have
            // no fallback, so a NULL there fails the insert. NumCheptel is LEFT(@BUL_NUMEUL,8), so
            // 1234567890123 gives 12345678.
            EnqueueWithInfo(
                $"CREATE PROCEDURE belterex.sp_SPTBCH_X_BUL_BOVIUL_67{Environment.NewLine}" +
                $"       @BUL_NUMEUL char(13),{Environment.NewLine}" +
                $"       @BUL_COPAIP char(2),{Environment.NewLine}" +
                $"       @BUL_NUNATI varchar(12),{Environment.NewLine}" +
                $"       @BUL_CAUSOR char(1),{Environment.NewLine}" +
                $"       @BUL_COACTI char(1),{Environment.NewLine}" +
                $"       @BUL_COTARI int,{Environment.NewLine}" +
                $"       @BUL_CUMAGR int,{Environment.NewLine}" +
                $"       @BUL_CUMAPR int,{Environment.NewLine}" +
                $"       @BUL_CUPOLA int,{Environment.NewLine}" +
                $"       @BUL_DACOCH varchar(10),{Environment.NewLine}" +
                $"       @BUL_DUTARI int,{Environment.NewLine}" +
                $"       @BUL_INVELA int,{Environment.NewLine}" +
                $"       @BUL_LAPRPC int,{Environment.NewLine}" +
                $"       @BUL_MOPRLA decimal(11, 2),{Environment.NewLine}" +
                $"       @BUL_NOCHUT int,{Environment.NewLine}" +
                $"       @BUL_LEUCDC int,{Environment.NewLine}" +
                $"       @BUL_LAITDC decimal(5, 1),{Environment.NewLine}" +
                $"       @BUL_TXBUDC decimal(6, 1),{Environment.NewLine}" +
                $"       @BUL_TXPRDC decimal(5, 1),{Environment.NewLine}" +
                $"       @BUL_FAXCEL int,{Environment.NewLine}" +
                $"       @BUL_NUDECO int,{Environment.NewLine}" +
                $"       @BUL_PCBAIS decimal(6, 2),{Environment.NewLine}" +
                $"       @BUL_DEETOB varchar(4),{Environment.NewLine}" +
                $"       @BUL_NUCONT int,{Environment.NewLine}" +
                $"       @BUL_NULACT int,{Environment.NewLine}" +
                $"       @BUL_DAVELA varchar(10){Environment.NewLine}" +
                $"AS{Environment.NewLine}BEGIN{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     IF (@BUL_LAITDC IS NULL) SELECT @BUL_LAITDC=0;{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"     INSERT INTO belterex.BUL_BOVIUL{Environment.NewLine}" +
                $"         (BUL_NUMEUL,{Environment.NewLine}" +
                $"          BUL_COPAIP,{Environment.NewLine}" +
                $"          BUL_NUNATI,{Environment.NewLine}" +
                $"          BUL_CAUSOR,{Environment.NewLine}" +
                $"          BUL_COACTI,{Environment.NewLine}" +
                $"          BUL_COTARI,{Environment.NewLine}" +
                $"          BUL_CUMAGR,{Environment.NewLine}" +
                $"          BUL_CUMAPR,{Environment.NewLine}" +
                $"          BUL_CUPOLA,{Environment.NewLine}" +
                $"          BUL_DACOCH,{Environment.NewLine}" +
                $"          BUL_DUTARI,{Environment.NewLine}" +
                $"          BUL_INVELA,{Environment.NewLine}" +
                $"          BUL_LAPRPC,{Environment.NewLine}" +
                $"          BUL_MOPRLA,{Environment.NewLine}" +
                $"          BUL_NOCHUT,{Environment.NewLine}" +
                $"          BUL_LEUCDC,{Environment.NewLine}" +
                $"          BUL_LAITDC,{Environment.NewLine}" +
                $"          BUL_TXBUDC,{Environment.NewLine}" +
                $"          BUL_TXPRDC,{Environment.NewLine}" +
                $"          BUL_FAXCEL,{Environment.NewLine}" +
                $"          BUL_NUDECO,{Environment.NewLine}" +
                $"          BUL_PCBAIS,{Environment.NewLine}" +
                $"          BUL_DEETOB,{Environment.NewLine}" +
                $"          BUL_NUCONT,{Environment.NewLine}" +
                $"          BUL_NULACT,{Environment.NewLine}" +
                $"          BUL_DAVELA,{Environment.NewLine}" +
                $"          NumCheptel){Environment.NewLine}" +
                $"     VALUES{Environment.NewLine}" +
                $"         (@BUL_NUMEUL,{Environment.NewLine}" +
                $"          @BUL_COPAIP,{Environment.NewLine}" +
                $"          @BUL_NUNATI,{Environment.NewLine}" +
                $"          @BUL_CAUSOR,{Environment.NewLine}" +
                $"          @BUL_COACTI,{Environment.NewLine}" +
                $"          @BUL_COTARI,{Environment.NewLine}" +
                $"          @BUL_CUMAGR,{Environment.NewLine}" +
                $"          @BUL_CUMAPR,{Environment.NewLine}" +
                $"          @BUL_CUPOLA,{Environment.NewLine}" +
                $"          CONVERT(date, @BUL_DACOCH, 102),{Environment.NewLine}" +
                $"          @BUL_DUTARI,{Environment.NewLine}" +
                $"          @BUL_INVELA,{Environment.NewLine}" +
                $"          @BUL_LAPRPC,{Environment.NewLine}" +
                $"          @BUL_MOPRLA,{Environment.NewLine}" +
                $"          @BUL_NOCHUT,{Environment.NewLine}" +
                $"          @BUL_LEUCDC,{Environment.NewLine}" +
                $"          @BUL_LAITDC,{Environment.NewLine}" +
                $"          @BUL_TXBUDC,{Environment.NewLine}" +
                $"          @BUL_TXPRDC,{Environment.NewLine}" +
                $"          @BUL_FAXCEL,{Environment.NewLine}" +
                $"          @BUL_NUDECO,{Environment.NewLine}" +
                $"          @BUL_PCBAIS,{Environment.NewLine}" +
                $"          @BUL_DEETOB,{Environment.NewLine}" +
                $"          @BUL_NUCONT,{Environment.NewLine}" +
                $"          @BUL_NULACT,{Environment.NewLine}" +
                $"          CONVERT(date, @BUL_DAVELA, 102),{Environment.NewLine}" +
                $"          LEFT(@BUL_NUMEUL,8));{Environment.NewLine}" +
                $"{Environment.NewLine}" +
                $"END"
            );
            
            // The largest batches in this file: 5000 rows per batch and a report every 10000 rows.
            // A 23000-row table goes in 5 batches (four of 5000 and one of 3000) and reports at
            // 10000 and 20000. SELECT * must return the 27 columns in the order declared above,
            // because the copy fills them by position.
            var p = new SqlServerQueryBulkCopyParams()
            {
                SourceDBId = LordarenDatabases.EdeOld,
                SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.BUL_BOVIUL;",
                SourceSqlReaderCommand = "SELECT * FROM belterex.BUL_BOVIUL;",

                DestinationTableName = "belterex.BUL_BOVIUL",
                BatchSize = 5000,
                NotifyAfter = 10000,
                TimeOut = 0,
                Options = Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default
            };

            // This is the last command FillSqlCommands queues, so the BUL_BOVIUL load is the final
            // step of this class.
            EnqueueBulkCopy(p);
        }
    }
}
