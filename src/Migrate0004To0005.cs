/*
 * Adds belterex.CL_ACETO to SolriLin in three queued steps: the table, the insert procedure
 * sp_SPTBCH_V_CL_ACETO, and a bulk copy of EdeOld's table of the same name. FillSqlCommands, the
 * base class's hook, only calls Create_CL_ACETO, so the order inside that method is the order of
 * the queue. Every column is nullable, so neither the procedure nor the copy fails on a missing
 * value. Errors come instead from type conversion, length or overflow.
 */
using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Upgrade step that creates belterex.CL_ACETO in the SolriLin database, with its insert procedure,
/// then fills it from EdeOld. No index is created here, so reads of this table scan the heap until
/// an index is added in a later step.
/// </summary>
internal class Migrate0004To0005(IServiceProvider serviceProvider) : BaseSqlServerDapperUpdater(LordarenDatabases.SolriLin, serviceProvider)
{
    /// <summary>
    /// Single entry for this version; anything more for CL_ACETO belongs after Create_CL_ACETO.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_CL_ACETO();
    }

    private void Create_CL_ACETO()
    {
        // The five decimal(9, 5) columns keep five digits after the point and four before it, so
        // values run from -9999.99999 to 9999.99999. For example, 12345.6 raises an arithmetic
        // overflow error on the insert that carries it. DCRE and DMAJ are datetime2(0), which
        // keeps whole seconds only.
        EnqueueWithInfo("""
                        CREATE TABLE belterex.CL_ACETO (
                          NUCHEP char(8) COLLATE French_CI_AS NULL,
                          COPACH char(2) COLLATE French_CI_AS NULL,
                          NUNATI varchar(12) COLLATE French_CI_AS NULL,
                          COPAIP char(2) COLLATE French_CI_AS NULL,
                          DAPAUL date NULL,
                          IDRFEC varchar(12) COLLATE French_CI_AS NULL,
                          ACELAC decimal(9, 5) NULL,
                          BHBLAC decimal(9, 5) NULL,
                          TBLACO decimal(9, 5) NULL,
                          TPLACO decimal(9, 5) NULL,
                          TXLACT decimal(9, 5) NULL,
                          DURLAC int NULL,
                          CORABR varchar(2) COLLATE French_CI_AS NULL,
                          MOTRAI varchar(1) COLLATE French_CI_AS NULL,
                          INDCET int NULL,
                          STACET varchar(1) COLLATE French_CI_AS NULL,
                          DCRE datetime2(0) NULL,
                          DMAJ datetime2(0) NULL,
                          SECHCL varchar(3) COLLATE French_CI_AS NULL,
                          NULACT smallint NULL,
                          COLELC smallint NULL,
                          ANUREE smallint NULL,
                          LAI24H smallint NULL,
                          GroupAlim varchar(2) COLLATE French_CI_AS NULL,
                          DateVelage date NULL,
                          DateAnalyse date NULL,
                          NbVachTraites int NULL,
                          IDAPAN varchar(7) COLLATE French_CI_AS NULL
                        )
                        ON [PRIMARY]
                        """);

        // Several parameter types differ from their columns. @DAPAUL and @DateVelage are datetime
        // feeding date columns, so the time of day is dropped. @DCRE and @DMAJ are datetime
        // feeding datetime2(0), which keeps only whole seconds. @DateAnalyse alone arrives as text
        // and is parsed with CONVERT style 102 (yyyy.mm.dd); a NULL stays NULL, but another shape
        // fails the insert. SQL Server silently truncates over-long arguments to a procedure
        // parameter, so an eight-character @IDAPAN is stored as its first seven.
        EnqueueWithInfo("""
                        CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_ACETO
                               @NUCHEP char(8),
                               @COPACH char(2),
                               @NUNATI varchar(12),
                               @COPAIP char(2),
                               @DAPAUL datetime,
                               @IDRFEC varchar(12),
                               @ACELAC decimal(9, 5),
                               @BHBLAC decimal(9, 5),
                               @TBLACO decimal(9, 5),
                               @TPLACO decimal(9, 5),
                               @TXLACT decimal(9, 5),
                               @DURLAC int,
                               @CORABR varchar(2),
                               @MOTRAI varchar(1),
                               @INDCET int,
                               @STACET varchar(1),
                               @DCRE datetime,
                               @DMAJ datetime,
                               @SECHCL varchar(3),
                               @NULACT smallint,
                               @COLELC smallint,
                               @ANUREE smallint,
                               @LAI24H smallint,
                               @GroupAlim varchar(2),
                               @DateVelage datetime,
                               @DateAnalyse varchar(10),
                               @NbVachTraites int,
                               @IDAPAN varchar(7)
                        AS
                        BEGIN

                             INSERT INTO belterex.CL_ACETO
                                   (NUCHEP,
                                    COPACH,
                                    NUNATI,
                                    COPAIP,
                                    DAPAUL,
                                    IDRFEC,
                                    ACELAC,
                                    BHBLAC,
                                    TBLACO,
                                    TPLACO,
                                    TXLACT,
                                    DURLAC,
                                    CORABR,
                                    MOTRAI,
                                    INDCET,
                                    STACET,
                                    DCRE,
                                    DMAJ,
                                    SECHCL,
                                    NULACT,
                                    COLELC,
                                    ANUREE,
                                    LAI24H,
                                    GroupAlim,
                                    DateVelage,
                                    DateAnalyse,
                                    NbVachTraites,
                                    IDAPAN)
                             VALUES
                                   (@NUCHEP,
                                    @COPACH,
                                    @NUNATI,
                                    @COPAIP,
                                    @DAPAUL,
                                    @IDRFEC,
                                    @ACELAC,
                                    @BHBLAC,
                                    @TBLACO,
                                    @TPLACO,
                                    @TXLACT,
                                    @DURLAC,
                                    @CORABR,
                                    @MOTRAI,
                                    @INDCET,
                                    @STACET,
                                    @DCRE,
                                    @DMAJ,
                                    @SECHCL,
                                    @NULACT,
                                    @COLELC,
                                    @ANUREE,
                                    @LAI24H,
                                    @GroupAlim,
                                    @DateVelage,
                                    CONVERT(date, @DateAnalyse, 102),
                                    @NbVachTraites,
                                    @IDAPAN);

                        END
                        """);

        // No column mappings are set, so SqlBulkCopy matches columns by ordinal and the source's
        // SELECT * must list the same 28 columns in this order. With these values, each progress
        // notification spans five batches of 5000 rows.
        SqlServerQueryBulkCopyParams parameters = new()
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_ACETO;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CL_ACETO;",
            DestinationTableName = "belterex.CL_ACETO",
            BatchSize = 5000,
            NotifyAfter = 25000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };

        // Queued after the procedure, but the copy writes to the table directly. The procedure's
        // CONVERT of DateAnalyse therefore plays no part, and source values arrive as stored.
        EnqueueBulkCopy(parameters);
    }
}
