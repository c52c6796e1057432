/*
 * Builds, in a fixed order, the SQL work that moves eight belterex tables from EdeOld into
 * SolriLin. FillSqlCommands is the only entry point and only calls the eight private Create
 * methods. Each Create method adds its own items through the base class's Enqueue methods, and the
 * methods share no state of their own. Inside each method the table statement comes first, then
 * index requests, the procedure and the load last. The copies read with SELECT * and set no column
 * mapping, so under SqlBulkCopy's default positional mapping each legacy table must match the
 * column count and order of the CREATE TABLE text.
 */
using System;
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Upgrade step that creates the herd, breed and criteria tables and the evaluation and index
    /// result tables in the target database. Each table gets its indexes and an insert procedure,
    /// then is filled from the table of the same name in the legacy database. The belterex schema
    /// must already exist in the target, because nothing here creates it.
    /// </summary>
    internal class Migrate0001To0002 : BaseSqlServerDapperUpdater
    {
        /// <summary>
        /// The target is the SolriLin database. All the bulk copies read from EdeOld.
        /// </summary>
        public Migrate0001To0002(IServiceProvider serviceProvider)
            : base(LordarenDatabases.SolriLin, serviceProvider) { }

        /// <summary>
        /// Items for RVAE are added first and those for IVPOEL last. None of the tables declares a
        /// foreign key, so reordering these calls breaks no constraint; what must keep its order is
        /// the sequence inside each Create method.
        /// </summary>
        protected override void FillSqlCommands()
        {
            // RVAE, RVAM and RVAQ have no primary key or unique constraint in their CREATE TABLE
            // text, so both their procedures and their bulk copies accept duplicate rows as given.
            Create_RVAE();
            Create_RVAM();
            Create_RVAQ();
            // RCRI is the only table here with a single-column primary key, and the only one given
            // no EnqueueCreateIndex call.
            Create_RCRI();
            // IVFEBR, IVMAAD and IVPOEL are keyed on the pair (CpBovin, NumBovin); IVFEBT uses the
            // same pair but only as an ordinary index.
            Create_IVFEBR();
            Create_IVFEBT();
            Create_IVMAAD();
            Create_IVPOEL();
        }

        /// <summary>
        /// The table must come first, because the index requests and the bulk copy both need
        /// belterex.RVAE to exist. Four single-column indexes, the insert procedure and the load
        /// follow it.
        /// </summary>
        void Create_RVAE()
        {
            // There is no existence check, so this statement fails if belterex.RVAE already exists
            // in SolriLin. Valeur is numeric(10, 2), allowing eight digits before the point:
            // 99999999.99 fits and 100000000.00 overflows. char columns pad with spaces, so a Race
            // of 'B' is stored as 'B '.
            EnqueueWithInfo(@"CREATE TABLE belterex.RVAE (
  Periode char(6) COLLATE French_CI_AS NOT NULL,
  Critere char(6) COLLATE French_CI_AS NOT NULL,
  CpCheptel char(2) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Race char(2) COLLATE French_CI_AS NOT NULL,
  Valeur numeric(10, 2) NOT NULL
)
ON [PRIMARY]");
            // Each call names one column, which gives four separate indexes rather than one
            // composite. Because they are requested before the load, each bulk-copy batch also has
            // to maintain them.
            EnqueueCreateIndex("belterex", "RVAE", "RVAE_idx", "Periode");
            EnqueueCreateIndex("belterex", "RVAE", "RVAE_idx2", "Critere");
            EnqueueCreateIndex("belterex", "RVAE", "RVAE_idx3", "Cheptel");
            EnqueueCreateIndex("belterex", "RVAE", "RVAE_idx4", "Race");
            // SQL Server requires CREATE PROCEDURE to be the only statement in its batch, which is
            // why it is a separate item and not joined to the table text. The insert runs without
            // any check, so two calls with identical values store two rows. A @Valeur outside the
            // numeric(10,2) range fails on parameter conversion before the INSERT runs.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_RVAE
       @Periode char(6),
       @Critere char(6),
       @CpCheptel char(2),
       @Cheptel char(8),
       @Race char(2),
       @Valeur numeric(10,2)
AS
BEGIN

     INSERT INTO belterex.RVAE
         (Periode,
          Critere,
          CpCheptel,
          Cheptel,
          Race,
          Valeur)
     VALUES
         (@Periode,
          @Critere,
          @CpCheptel,
          @Cheptel,
          @Race,
          @Valeur);

END");
            // Every row of belterex.RVAE in EdeOld is written straight to the same-named table
            // here, without going through the procedure above. In SqlBulkCopy terms, BatchSize
            // 2500 and NotifyAfter 10000 send a progress notice about every four batches. For
            // example, 23000 rows go in ten batches, the last holding 500, with notices at 10000
            // and 20000. TimeOut 0 is SqlBulkCopy's value for no time limit.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVAE;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.RVAE;",
                    DestinationTableName = "belterex.RVAE",
                    BatchSize = 2500,
                    NotifyAfter = 10000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// Follows the same sequence as Create_RVAE for a table without the two herd columns, so it
        /// has three single-column indexes instead of four.
        /// </summary>
        void Create_RVAM()
        {
            // There are four columns, all NOT NULL. As in RVAE, Valeur tops out at 99999999.99,
            // and nothing here stops two rows with the same Periode, Critere and Race.
            EnqueueWithInfo(@"CREATE TABLE belterex.RVAM (
  Periode char(6) COLLATE French_CI_AS NOT NULL,
  Critere char(6) COLLATE French_CI_AS NOT NULL,
  Race char(2) COLLATE French_CI_AS NOT NULL,
  Valeur numeric(10, 2) NOT NULL
)
ON [PRIMARY]");
            EnqueueCreateIndex("belterex", "RVAM", "RVAM_idx", "Periode");
            EnqueueCreateIndex("belterex", "RVAM", "RVAM_idx2", "Critere");
            EnqueueCreateIndex("belterex", "RVAM", "RVAM_idx3", "Race");
            // The INSERT names its columns explicitly, so the table's column order does not affect
            // this procedure. As with RVAE, every call adds a row, including one that repeats an
            // existing row exactly.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_RVAM
       @Periode char(6),
       @Critere char(6),
       @Race char(2),
       @Valeur numeric(10,2)
AS
BEGIN

     INSERT INTO belterex.RVAM
         (Periode,
          Critere,
          Race,
          Valeur)
     VALUES
         (@Periode,
          @Critere,
          @Race,
          @Valeur)
END");
            // BatchSize 500 and NotifyAfter 1000 give a notice every two batches. For example,
            // 2300 rows load in five batches (four of 500 and one of 300), with notices at 1000
            // and 2000.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVAM;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.RVAM;",
                    DestinationTableName = "belterex.RVAM",
                    BatchSize = 500,
                    NotifyAfter = 1000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// RVAQ repeats the RVAM shape exactly, with the same columns, types, indexes and procedure
        /// body under different names. A column change made to one of them is not carried over to
        /// the other.
        /// </summary>
        void Create_RVAQ()
        {
            // The definition is the same as RVAM, so the same rules apply: every column is NOT
            // NULL and there is no key, so repeated rows are kept.
            EnqueueWithInfo(@"CREATE TABLE belterex.RVAQ (
  Periode char(6) COLLATE French_CI_AS NOT NULL,
  Critere char(6) COLLATE French_CI_AS NOT NULL,
  Race char(2) COLLATE French_CI_AS NOT NULL,
  Valeur numeric(10, 2) NOT NULL
)
ON [PRIMARY]");
            EnqueueCreateIndex("belterex", "RVAQ", "RVAQ_idx", "Periode");
            EnqueueCreateIndex("belterex", "RVAQ", "RVAQ_idx2", "Critere");
            EnqueueCreateIndex("belterex", "RVAQ", "RVAQ_idx3", "Race");
            // Inserts without a check, like the RVAM procedure, so repeating a call duplicates the
            // row.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_RVAQ
       @Periode char(6),
       @Critere char(6),
       @Race char(2),
       @Valeur numeric(10,2)
AS
BEGIN

     INSERT INTO belterex.RVAQ
         (Periode,
          Critere,
          Race,
          Valeur)
     VALUES
         (@Periode,
          @Critere,
          @Race,
          @Valeur)
END");
            // Uses the same batch and notice sizes as RVAM. The source query has no filter, so the
            // count matches the rows read unless EdeOld changes between the two queries.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RVAQ;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.RVAQ;",
                    DestinationTableName = "belterex.RVAQ",
                    BatchSize = 500,
                    NotifyAfter = 1000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// No index calls are needed here, because the clustered primary key on Critere already
        /// orders the table by that column.
        /// </summary>
        void Create_RCRI()
        {
            // IGNORE_DUP_KEY is OFF, so a second row with the same Critere is rejected with an
            // error rather than skipped. Under French_CI_AS, 'abc' and 'ABC' count as the same
            // key. Libelle is the only nullable column, and Type holds exactly one character.
            EnqueueWithInfo(@"CREATE TABLE belterex.RCRI (
  Critere char(6) COLLATE French_CI_AS NOT NULL,
  Libelle varchar(255) COLLATE French_CI_AS NULL,
  Type char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT RCRI_pk PRIMARY KEY CLUSTERED (Critere)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // Unlike the IV procedures, this one does not look for an existing row first, so a
            // @Critere already present makes the call fail on RCRI_pk.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_RCRI
       @Critere char(6),
       @Libelle varchar(255),
       @Type char(1)
AS
BEGIN

     INSERT INTO belterex.RCRI
         (Critere,
          Libelle,
          Type)
     VALUES
         (@Critere,
          @Libelle,
          @Type)
END");
            // BatchSize 50 and NotifyAfter 100 mean a notice every two batches.
            // SqlBulkCopyOptions.Default leaves CHECK constraints and triggers off, but the
            // primary key is still enforced, so a repeated Critere in EdeOld makes the batch
            // holding it fail.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.RCRI;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.RCRI;",
                    DestinationTableName = "belterex.RCRI",
                    BatchSize = 50,
                    NotifyAfter = 100,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// Builds the first of the three tables keyed on (CpBovin, NumBovin). The key gets no
        /// separate index call because the clustered primary key covers it.
        /// </summary>
        void Create_IVFEBR()
        {
            // There are 33 columns. numeric(3, 2) holds -9.99 to 9.99, numeric(3, 1) holds -99.9
            // to 99.9 and numeric(3, 0) holds -999 to 999, so a value of 10.5 in a CD column
            // raises an overflow error. RANGIN is varchar(2) here and keeps no padding.
            EnqueueWithInfo(@"CREATE TABLE belterex.IVFEBR (
  CpBovin char(2) COLLATE French_CI_AS NOT NULL,
  NumBovin varchar(12) COLLATE French_CI_AS NOT NULL,
  RACEIN char(2) COLLATE French_CI_AS NOT NULL,
  ANNEIN char(4) COLLATE French_CI_AS NOT NULL,
  RANGIN varchar(2) COLLATE French_CI_AS NOT NULL,
  IFNAIS numeric(3, 0) NULL,
  CDIFNA numeric(3, 2) NULL,
  CRSEVU numeric(3, 1) NULL,
  CRSEVS numeric(3, 0) NULL,
  CDCRSE numeric(3, 2) NULL,
  DMSEVU numeric(3, 1) NULL,
  DMSEVS numeric(3, 0) NULL,
  CDDMSE numeric(3, 2) NULL,
  DSSEVU numeric(3, 1) NULL,
  DSSEVS numeric(3, 0) NULL,
  CDDSSE numeric(3, 2) NULL,
  IFVELA numeric(3, 0) NULL,
  CDIFVE numeric(3, 2) NULL,
  ALAITU numeric(3, 1) NULL,
  ALAITS numeric(3, 0) NULL,
  CDALAI numeric(3, 2) NULL,
  MERPSU numeric(3, 1) NULL,
  MERPSS numeric(3, 0) NULL,
  CDMERP numeric(3, 2) NULL,
  ISEVRE numeric(3, 0) NULL,
  CDISEV numeric(3, 2) NULL,
  IVMATE numeric(3, 0) NULL,
  CDIVMA numeric(3, 2) NULL,
  COHORT varchar(1) COLLATE French_CI_AS NULL,
  ACINAC varchar(1) COLLATE French_CI_AS NULL,
  AVELAG numeric(3, 0) NULL,
  CDAVEL numeric(3, 2) NULL,
  LIVARE varchar(10) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT IVFEBR_pk PRIMARY KEY CLUSTERED (CpBovin, NumBovin)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            // These three indexes cover the origin columns. The key pair needs none of its own
            // because IVFEBR_pk is clustered on it.
            EnqueueCreateIndex("belterex", "IVFEBR", "IVFEBR_idx", "RACEIN");
            EnqueueCreateIndex("belterex", "IVFEBR", "IVFEBR_idx2", "ANNEIN");
            EnqueueCreateIndex("belterex", "IVFEBR", "IVFEBR_idx3", "RANGIN");
            // The procedure counts rows with the given pair and inserts only when the count is
            // zero. A call for an animal already present therefore changes nothing, raises no
            // error and never updates the stored row. The match uses French_CI_AS, so 'fr' equals
            // 'FR', and trailing spaces are ignored. A NULL @CpBovin counts zero, because NULL
            // never compares equal, and the INSERT then fails on the NOT NULL column.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_IVFEBR
       @CpBovin char(2),
       @NumBovin varchar(12),
       @RACEIN char(2),
       @ANNEIN char(4),
       @RANGIN varchar(2),
       @IFNAIS numeric(3, 0),
       @CDIFNA numeric(3, 2),
       @CRSEVU numeric(3, 1),
       @CRSEVS numeric(3, 0),
       @CDCRSE numeric(3, 2),
       @DMSEVU numeric(3, 1),
       @DMSEVS numeric(3, 0),
       @CDDMSE numeric(3, 2),
       @DSSEVU numeric(3, 1),
       @DSSEVS numeric(3, 0),
       @CDDSSE numeric(3, 2),
       @IFVELA numeric(3, 0),
       @CDIFVE numeric(3, 2),
       @ALAITU numeric(3, 1),
       @ALAITS numeric(3, 0),
       @CDALAI numeric(3, 2),
       @MERPSU numeric(3, 1),
       @MERPSS numeric(3, 0),
       @CDMERP numeric(3, 2),
       @ISEVRE numeric(3, 0),
       @CDISEV numeric(3, 2),
       @IVMATE numeric(3, 0),
       @CDIVMA numeric(3, 2),
       @COHORT varchar(1),
       @ACINAC varchar(1),
       @AVELAG numeric(3, 0),
       @CDAVEL numeric(3, 2),
       @LIVARE varchar(10)
AS
BEGIN

     DECLARE @idExists INT;
     SELECT @idExists = (SELECT Count(*)
                         FROM belterex.IVFEBR
                         WHERE ((CpBovin=@CpBovin) AND (NumBovin=@NumBovin)));

     IF (@idExists=0)
     BEGIN
          INSERT INTO belterex.IVFEBR
                 (CpBovin,
                  NumBovin,
                  RACEIN,
                  ANNEIN,
                  RANGIN,
                  IFNAIS,
                  CDIFNA,
                  CRSEVU,
                  CRSEVS,
                  CDCRSE,
                  DMSEVU,
                  DMSEVS,
                  CDDMSE,
                  DSSEVU,
                  DSSEVS,
                  CDDSSE,
                  IFVELA,
                  CDIFVE,
                  ALAITU,
                  ALAITS,
                  CDALAI,
                  MERPSU,
                  MERPSS,
                  CDMERP,
                  ISEVRE,
                  CDISEV,
                  IVMATE,
                  CDIVMA,
                  COHORT,
                  ACINAC,
                  AVELAG,
                  CDAVEL,
                  LIVARE)
          VALUES
                 (@CpBovin,
                  @NumBovin,
                  @RACEIN,
                  @ANNEIN,
                  @RANGIN,
                  @IFNAIS,
                  @CDIFNA,
                  @CRSEVU,
                  @CRSEVS,
                  @CDCRSE,
                  @DMSEVU,
                  @DMSEVS,
                  @CDDMSE,
                  @DSSEVU,
                  @DSSEVS,
                  @CDDSSE,
                  @IFVELA,
                  @CDIFVE,
                  @ALAITU,
                  @ALAITS,
                  @CDALAI,
                  @MERPSU,
                  @MERPSS,
                  @CDMERP,
                  @ISEVRE,
                  @CDISEV,
                  @IVMATE,
                  @CDIVMA,
                  @COHORT,
                  @ACINAC,
                  @AVELAG,
                  @CDAVEL,
                  @LIVARE);
     END

END");
            // The copy writes rows directly, so the procedure's existence check does not apply. A
            // pair repeated in EdeOld fails on IVFEBR_pk. Batch and notice sizes match RVAE, with
            // one notice about every four batches.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IVFEBR;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.IVFEBR;",
                    DestinationTableName = "belterex.IVFEBR",
                    BatchSize = 2500,
                    NotifyAfter = 10000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// Runs the same sequence as Create_IVFEBR, but the table has no primary key. The key pair
        /// gets an ordinary index as well as the three origin-column indexes.
        /// </summary>
        void Create_IVFEBT()
        {
            // The columns are those of IVFEBR minus ISEVRE, CDISEV, IVMATE and CDIVMA, 29 in all,
            // and ACINAC is NOT NULL here. With no primary key, the table itself does not stop two
            // rows from sharing CpBovin and NumBovin.
            EnqueueWithInfo(@"CREATE TABLE belterex.IVFEBT (
  CpBovin char(2) COLLATE French_CI_AS NOT NULL,
  NumBovin varchar(12) COLLATE French_CI_AS NOT NULL,
  RACEIN char(2) COLLATE French_CI_AS NOT NULL,
  ANNEIN char(4) COLLATE French_CI_AS NOT NULL,
  RANGIN varchar(2) COLLATE French_CI_AS NOT NULL,
  IFNAIS numeric(3, 0) NULL,
  CDIFNA numeric(3, 2) NULL,
  CRSEVU numeric(3, 1) NULL,
  CRSEVS numeric(3, 0) NULL,
  CDCRSE numeric(3, 2) NULL,
  DMSEVU numeric(3, 1) NULL,
  DMSEVS numeric(3, 0) NULL,
  CDDMSE numeric(3, 2) NULL,
  DSSEVU numeric(3, 1) NULL,
  DSSEVS numeric(3, 0) NULL,
  CDDSSE numeric(3, 2) NULL,
  IFVELA numeric(3, 0) NULL,
  CDIFVE numeric(3, 2) NULL,
  ALAITU numeric(3, 1) NULL,
  ALAITS numeric(3, 0) NULL,
  CDALAI numeric(3, 2) NULL,
  MERPSU numeric(3, 1) NULL,
  MERPSS numeric(3, 0) NULL,
  CDMERP numeric(3, 2) NULL,
  COHORT varchar(1) COLLATE French_CI_AS NULL,
  ACINAC varchar(1) COLLATE French_CI_AS NOT NULL,
  AVELAG numeric(3, 0) NULL,
  CDAVEL numeric(3, 2) NULL,
  LIVARE varchar(10) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]");
            // The column argument lists CpBovin and NumBovin together, which is the form for one
            // index over the pair with CpBovin leading. The procedure's lookup on both columns can
            // use this index.
            EnqueueCreateIndex("belterex", "IVFEBT", "IVFEBT_idx", "CpBovin, NumBovin");
            EnqueueCreateIndex("belterex", "IVFEBT", "IVFEBT_idx2", "RACEIN");
            EnqueueCreateIndex("belterex", "IVFEBT", "IVFEBT_idx3", "ANNEIN");
            EnqueueCreateIndex("belterex", "IVFEBT", "IVFEBT_idx4", "RANGIN");
            // For IVFEBT the count check is the only guard against a second row for the same
            // animal, and it applies only to calls of this procedure. A NULL @ACINAC makes the
            // INSERT fail, while a NULL @COHORT is stored.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_IVFEBT
       @CpBovin char(2),
       @NumBovin varchar(12),
       @RACEIN char(2),
       @ANNEIN char(4),
       @RANGIN varchar(2),
       @IFNAIS numeric(3, 0),
       @CDIFNA numeric(3, 2),
       @CRSEVU numeric(3, 1),
       @CRSEVS numeric(3, 0),
       @CDCRSE numeric(3, 2),
       @DMSEVU numeric(3, 1),
       @DMSEVS numeric(3, 0),
       @CDDMSE numeric(3, 2),
       @DSSEVU numeric(3, 1),
       @DSSEVS numeric(3, 0),
       @CDDSSE numeric(3, 2),
       @IFVELA numeric(3, 0),
       @CDIFVE numeric(3, 2),
       @ALAITU numeric(3, 1),
       @ALAITS numeric(3, 0),
       @CDALAI numeric(3, 2),
       @MERPSU numeric(3, 1),
       @MERPSS numeric(3, 0),
       @CDMERP numeric(3, 2),
       @COHORT varchar(1),
       @ACINAC varchar(1),
       @AVELAG numeric(3, 0),
       @CDAVEL numeric(3, 2),
       @LIVARE varchar(10)
AS
BEGIN

     DECLARE @idExists INT;
     SELECT @idExists = (SELECT Count(*)
                         FROM belterex.IVFEBT
                         WHERE ((CpBovin=@CpBovin) AND (NumBovin=@NumBovin)));

     IF (@idExists=0)
     BEGIN
          INSERT INTO belterex.IVFEBT
                (CpBovin,
                 NumBovin,
                 RACEIN,
                 ANNEIN,
                 RANGIN,
                 IFNAIS,
                 CDIFNA,
                 CRSEVU,
                 CRSEVS,
                 CDCRSE,
                 DMSEVU,
                 DMSEVS,
                 CDDMSE,
                 DSSEVU,
                 DSSEVS,
                 CDDSSE,
                 IFVELA,
                 CDIFVE,
                 ALAITU,
                 ALAITS,
                 CDALAI,
                 MERPSU,
                 MERPSS,
                 CDMERP,
                 COHORT,
                 ACINAC,
                 AVELAG,
                 CDAVEL,
                 LIVARE)
          VALUES
                (@CpBovin,
                 @NumBovin,
                 @RACEIN,
                 @ANNEIN,
                 @RANGIN,
                 @IFNAIS,
                 @CDIFNA,
                 @CRSEVU,
                 @CRSEVS,
                 @CDCRSE,
                 @DMSEVU,
                 @DMSEVS,
                 @CDDMSE,
                 @DSSEVU,
                 @DSSEVS,
                 @CDDSSE,
                 @IFVELA,
                 @CDIFVE,
                 @ALAITU,
                 @ALAITS,
                 @CDALAI,
                 @MERPSU,
                 @MERPSS,
                 @CDMERP,
                 @COHORT,
                 @ACINAC,
                 @AVELAG,
                 @CDAVEL,
                 @LIVARE);
     END

END");
            // This copy bypasses the procedure, so IVFEBT keeps whatever repeated pairs EdeOld
            // holds, and a source row with a null ACINAC fails its batch. Once a pair is present,
            // later procedure calls skip it however many copies of it exist.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IVFEBT;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.IVFEBT;",
                    DestinationTableName = "belterex.IVFEBT",
                    BatchSize = 500,
                    NotifyAfter = 1000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// IVMAAD has the same 33 columns as IVFEBR. The differences are RANGIN typed char(2) and
        /// ACINAC declared NOT NULL.
        /// </summary>
        void Create_IVMAAD()
        {
            // RANGIN is char(2), so a one-character value such as '1' is stored as '1 ', whereas
            // IVFEBR's varchar(2) stores '1'. SQL Server ignores trailing spaces in equality
            // tests, so the two values still compare equal.
            EnqueueWithInfo(@"CREATE TABLE belterex.IVMAAD (
  CpBovin char(2) COLLATE French_CI_AS NOT NULL,
  NumBovin varchar(12) COLLATE French_CI_AS NOT NULL,
  RACEIN char(2) COLLATE French_CI_AS NOT NULL,
  ANNEIN char(4) COLLATE French_CI_AS NOT NULL,
  RANGIN char(2) COLLATE French_CI_AS NOT NULL,
  IFNAIS numeric(3, 0) NULL,
  CDIFNA numeric(3, 2) NULL,
  CRSEVU numeric(3, 1) NULL,
  CRSEVS numeric(3, 0) NULL,
  CDCRSE numeric(3, 2) NULL,
  DMSEVU numeric(3, 1) NULL,
  DMSEVS numeric(3, 0) NULL,
  CDDMSE numeric(3, 2) NULL,
  DSSEVU numeric(3, 1) NULL,
  DSSEVS numeric(3, 0) NULL,
  CDDSSE numeric(3, 2) NULL,
  IFVELA numeric(3, 0) NULL,
  CDIFVE numeric(3, 2) NULL,
  ALAITU numeric(3, 1) NULL,
  ALAITS numeric(3, 0) NULL,
  CDALAI numeric(3, 2) NULL,
  MERPSU numeric(3, 1) NULL,
  MERPSS numeric(3, 0) NULL,
  CDMERP numeric(3, 2) NULL,
  ISEVRE numeric(3, 0) NULL,
  CDISEV numeric(3, 2) NULL,
  IVMATE numeric(3, 0) NULL,
  CDIVMA numeric(3, 2) NULL,
  COHORT varchar(1) COLLATE French_CI_AS NULL,
  ACINAC varchar(1) COLLATE French_CI_AS NOT NULL,
  AVELAG numeric(3, 0) NULL,
  CDAVEL numeric(3, 2) NULL,
  LIVARE varchar(10) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT IVMAAD_pk PRIMARY KEY CLUSTERED (CpBovin, NumBovin)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueCreateIndex("belterex", "IVMAAD", "IVMAAD_idx", "RACEIN");
            EnqueueCreateIndex("belterex", "IVMAAD", "IVMAAD_idx2", "ANNEIN");
            EnqueueCreateIndex("belterex", "IVMAAD", "IVMAAD_idx3", "RANGIN");
            // Uses the same insert-if-absent logic as the IVFEBR procedure, with @RANGIN typed
            // char(2) to match the column. A NULL @ACINAC fails here, where the same call to
            // IVFEBR's procedure would be stored.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_IVMAAD
       @CpBovin char(2),
       @NumBovin varchar(12),
       @RACEIN char(2),
       @ANNEIN char(4),
       @RANGIN char(2),
       @IFNAIS numeric(3, 0),
       @CDIFNA numeric(3, 2),
       @CRSEVU numeric(3, 1),
       @CRSEVS numeric(3, 0),
       @CDCRSE numeric(3, 2),
       @DMSEVU numeric(3, 1),
       @DMSEVS numeric(3, 0),
       @CDDMSE numeric(3, 2),
       @DSSEVU numeric(3, 1),
       @DSSEVS numeric(3, 0),
       @CDDSSE numeric(3, 2),
       @IFVELA numeric(3, 0),
       @CDIFVE numeric(3, 2),
       @ALAITU numeric(3, 1),
       @ALAITS numeric(3, 0),
       @CDALAI numeric(3, 2),
       @MERPSU numeric(3, 1),
       @MERPSS numeric(3, 0),
       @CDMERP numeric(3, 2),
       @ISEVRE numeric(3, 0),
       @CDISEV numeric(3, 2),
       @IVMATE numeric(3, 0),
       @CDIVMA numeric(3, 2),
       @COHORT varchar(1),
       @ACINAC varchar(1),
       @AVELAG numeric(3, 0),
       @CDAVEL numeric(3, 2),
       @LIVARE varchar(10)
AS
BEGIN

     DECLARE @idExists INT;
     SELECT @idExists = (SELECT Count(*)
                         FROM belterex.IVMAAD
                         WHERE ((CpBovin=@CpBovin) AND (NumBovin=@NumBovin)));

     IF (@idExists=0)
     BEGIN
          INSERT INTO belterex.IVMAAD
                 (CpBovin,
                  NumBovin,
                  RACEIN,
                  ANNEIN,
                  RANGIN,
                  IFNAIS,
                  CDIFNA,
                  CRSEVU,
                  CRSEVS,
                  CDCRSE,
                  DMSEVU,
                  DMSEVS,
                  CDDMSE,
                  DSSEVU,
                  DSSEVS,
                  CDDSSE,
                  IFVELA,
                  CDIFVE,
                  ALAITU,
                  ALAITS,
                  CDALAI,
                  MERPSU,
                  MERPSS,
                  CDMERP,
                  ISEVRE,
                  CDISEV,
                  IVMATE,
                  CDIVMA,
                  COHORT,
                  ACINAC,
                  AVELAG,
                  CDAVEL,
                  LIVARE)
          VALUES
                (@CpBovin,
                 @NumBovin,
                 @RACEIN,
                 @ANNEIN,
                 @RANGIN,
                 @IFNAIS,
                 @CDIFNA,
                 @CRSEVU,
                 @CRSEVS,
                 @CDCRSE,
                 @DMSEVU,
                 @DMSEVS,
                 @CDDMSE,
                 @DSSEVU,
                 @DSSEVS,
                 @CDDSSE,
                 @IFVELA,
                 @CDIFVE,
                 @ALAITU,
                 @ALAITS,
                 @CDALAI,
                 @MERPSU,
                 @MERPSS,
                 @CDMERP,
                 @ISEVRE,
                 @CDISEV,
                 @IVMATE,
                 @CDIVMA,
                 @COHORT,
                 @ACINAC,
                 @AVELAG,
                 @CDAVEL,
                 @LIVARE);
     END

END");
            // Writes to IVMAAD directly with 500-row batches and a notice every two batches. A
            // pair repeated in EdeOld fails on IVMAAD_pk, and a null ACINAC fails the NOT NULL
            // column.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IVMAAD;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.IVMAAD;",
                    DestinationTableName = "belterex.IVMAAD",
                    BatchSize = 500,
                    NotifyAfter = 1000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }

        /// <summary>
        /// Uses the same key and origin-column pattern as IVFEBR, but the remaining columns are
        /// short character codes instead of numeric values.
        /// </summary>
        void Create_IVPOEL()
        {
            // There are 25 columns: the key pair, the three origin columns, nineteen nullable
            // varchar(2) columns and LIVARE. RANGIN is char(2), so it is padded as in IVMAAD.
            EnqueueWithInfo(@"CREATE TABLE belterex.IVPOEL (
  CpBovin char(2) COLLATE French_CI_AS NOT NULL,
  NumBovin varchar(12) COLLATE French_CI_AS NOT NULL,
  RACEIN char(2) COLLATE French_CI_AS NOT NULL,
  ANNEIN char(4) COLLATE French_CI_AS NOT NULL,
  RANGIN char(2) COLLATE French_CI_AS NOT NULL,
  DEESEV varchar(2) COLLATE French_CI_AS NULL,
  LADSEV varchar(2) COLLATE French_CI_AS NULL,
  LACSEV varchar(2) COLLATE French_CI_AS NULL,
  ARCSEV varchar(2) COLLATE French_CI_AS NULL,
  EPDSEV varchar(2) COLLATE French_CI_AS NULL,
  GRCSEV varchar(2) COLLATE French_CI_AS NULL,
  LODSEV varchar(2) COLLATE French_CI_AS NULL,
  LOBSEV varchar(2) COLLATE French_CI_AS NULL,
  LAHSEV varchar(2) COLLATE French_CI_AS NULL,
  DEVSEV varchar(2) COLLATE French_CI_AS NULL,
  TETSEV varchar(2) COLLATE French_CI_AS NULL,
  AAVSEV varchar(2) COLLATE French_CI_AS NULL,
  AARSEV varchar(2) COLLATE French_CI_AS NULL,
  REDSEV varchar(2) COLLATE French_CI_AS NULL,
  ETASEV varchar(2) COLLATE French_CI_AS NULL,
  LOCSEV varchar(2) COLLATE French_CI_AS NULL,
  LATSEV varchar(2) COLLATE French_CI_AS NULL,
  LAPSEV varchar(2) COLLATE French_CI_AS NULL,
  PPOSEV varchar(2) COLLATE French_CI_AS NULL,
  LIVARE varchar(10) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT IVPOEL_pk PRIMARY KEY CLUSTERED (CpBovin, NumBovin)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");
            EnqueueCreateIndex("belterex", "IVPOEL", "IVPOEL_idx", "RACEIN");
            EnqueueCreateIndex("belterex", "IVPOEL", "IVPOEL_idx2", "ANNEIN");
            EnqueueCreateIndex("belterex", "IVPOEL", "IVPOEL_idx3", "RANGIN");
            // The procedure skips the insert when the pair already exists. Any of the nineteen
            // trait parameters may be NULL, but a NULL @RACEIN, @ANNEIN, @RANGIN or @LIVARE fails
            // on its NOT NULL column.
            EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_VS_IVPOEL
       @CpBovin char(2),
       @NumBovin varchar(12),
       @RACEIN char(2),
       @ANNEIN char(4),
       @RANGIN char(2),
       @DEESEV varchar(2),
       @LADSEV varchar(2),
       @LACSEV varchar(2),
       @ARCSEV varchar(2),
       @EPDSEV varchar(2),
       @GRCSEV varchar(2),
       @LODSEV varchar(2),
       @LOBSEV varchar(2),
       @LAHSEV varchar(2),
       @DEVSEV varchar(2),
       @TETSEV varchar(2),
       @AAVSEV varchar(2),
       @AARSEV varchar(2),
       @REDSEV varchar(2),
       @ETASEV varchar(2),
       @LOCSEV varchar(2),
       @LATSEV varchar(2),
       @LAPSEV varchar(2),
       @PPOSEV varchar(2),
       @LIVARE varchar(10)
AS
BEGIN

     DECLARE @idExists INT;
     SELECT @idExists = (SELECT Count(*)
                         FROM belterex.IVPOEL
                         WHERE ((CpBovin=@CpBovin) AND (NumBovin=@NumBovin)));

     IF (@idExists=0)
     BEGIN
          INSERT INTO belterex.IVPOEL
                 (CpBovin,
                  NumBovin,
                  RACEIN,
                  ANNEIN,
                  RANGIN,
                  DEESEV,
                  LADSEV,
                  LACSEV,
                  ARCSEV,
                  EPDSEV,
                  GRCSEV,
                  LODSEV,
                  LOBSEV,
                  LAHSEV,
                  DEVSEV,
                  TETSEV,
                  AAVSEV,
                  AARSEV,
                  REDSEV,
                  ETASEV,
                  LOCSEV,
                  LATSEV,
                  LAPSEV,
                  PPOSEV,
                  LIVARE)
          VALUES
                (@CpBovin,
                 @NumBovin,
                 @RACEIN,
                 @ANNEIN,
                 @RANGIN,
                 @DEESEV,
                 @LADSEV,
                 @LACSEV,
                 @ARCSEV,
                 @EPDSEV,
                 @GRCSEV,
                 @LODSEV,
                 @LOBSEV,
                 @LAHSEV,
                 @DEVSEV,
                 @TETSEV,
                 @AAVSEV,
                 @AARSEV,
                 @REDSEV,
                 @ETASEV,
                 @LOCSEV,
                 @LATSEV,
                 @LAPSEV,
                 @PPOSEV,
                 @LIVARE);
     END

END");
            // This is the last item FillSqlCommands adds. If items run in the order added, a
            // failure here happens after the other seven tables have been created and loaded.
            EnqueueBulkCopy(
                new SqlServerQueryBulkCopyParams
                {
                    SourceDBId = LordarenDatabases.EdeOld,
                    SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.IVPOEL;",
                    SourceSqlReaderCommand = "SELECT * FROM belterex.IVPOEL;",
                    DestinationTableName = "belterex.IVPOEL",
                    BatchSize = 500,
                    NotifyAfter = 1000,
                    TimeOut = 0,
                    Options = SqlBulkCopyOptions.Default,
                }
            );
        }
    }
}
