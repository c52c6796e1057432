/*
 * Creates belterex.CL_OBSV in SolriLin by queuing, in order, the CREATE TABLE, four indexes, the
 * insert procedure and a bulk copy from EdeOld's table of the same name. FillSqlCommands, the base
 * class's hook, only delegates to Create_CL_OBSV, so the order inside that method is the queue
 * order. The order matters because the indexes and the copy need the table to exist first. The
 * procedure is created but nothing in this step calls it.
 */
using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Upgrade step that creates belterex.CL_OBSV in the SolriLin database, with its indexes and insert
/// procedure, then fills it from the EdeOld database's table of the same name.
/// </summary>
internal class Migrate0003To0004(IServiceProvider serviceProvider) : BaseSqlServerDapperUpdater(LordarenDatabases.SolriLin, serviceProvider)
{
    /// <summary>
    /// Only delegates to Create_CL_OBSV; any further command for this version would be queued after
    /// it.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_CL_OBSV();
    }

    private void Create_CL_OBSV()
    {
        EnqueueWithInfo("""
                        CREATE TABLE belterex.CL_OBSV (
                          DaPaUL date NOT NULL,
                          Bovin varchar(12) COLLATE French_CI_AS NOT NULL,
                          CaAbTx char(1) COLLATE French_CI_AS NULL,
                          EtFeOb char(1) COLLATE French_CI_AS NOT NULL,
                          NuLact tinyint NOT NULL,
                          Lai24H smallint NULL,
                          TB smallint NULL,
                          TP smallint NULL,
                          TA smallint NULL,
                          Cellule smallint NULL,
                          Uree smallint NULL,
                          DaAnEc date NULL,
                          UL char(13) COLLATE French_CI_AS NOT NULL,
                          Race char(2) COLLATE French_CI_AS NOT NULL,
                          Cheptel char(8) COLLATE French_CI_AS NOT NULL,
                          Departement char(2) COLLATE French_CI_AS NOT NULL,
                          NuCont tinyint NOT NULL
                        )
                        ON [PRIMARY]
                        """);
        // Rows are kept ordered by Bovin, then NuLact, then NuCont. Building this index on the
        // still empty table before the copy means copied rows go straight into that order, with no
        // rebuild of a loaded heap.
        EnqueueCreateClusteredIndex("belterex", "CL_OBSV", "CL_OBSV_idx", "Bovin, NuLact, NuCont");
        // The other three indexes serve lookups by CaAbTx, by Cheptel (with Departement as second
        // key) and by DaPaUL. The composite one can seek on Cheptel alone but not on Departement
        // alone.
        EnqueueCreateIndex("belterex", "CL_OBSV", "CL_OBSV_idx2", "CaAbTx");
        EnqueueCreateIndex("belterex", "CL_OBSV", "CL_OBSV_idx3", "Cheptel, Departement");
        EnqueueCreateIndex("belterex", "CL_OBSV", "CL_OBSV_idx4", "DaPaUL");

        // @DaPaUL arrives as text and is parsed with CONVERT style 102, the ANSI yyyy.mm.dd form,
        // so other shapes make the insert fail. @DaAnEc is a datetime stored in a date column, so
        // its time of day is dropped. RTRIM strips trailing spaces from @Bovin. Cheptel and
        // Departement have no parameters and take the first eight and first two characters of @UL.
        // A NULL @UL fails those NOT NULL columns.
        EnqueueWithInfo("""
                        CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_OBSV
                               @DaPaUL varchar(10),
                               @Bovin varchar(12),
                               @CaAbTx char(1),
                               @EtFeOb char(1),
                               @NuLact tinyint,
                               @Lai24H smallint,
                               @TB smallint,
                               @TP smallint,
                               @TA smallint,
                               @Cellule smallint,
                               @Uree smallint,
                               @DaAnEc datetime,
                               @UL char(13),
                               @Race char(2),
                               @NuCont tinyint
                        AS
                        BEGIN

                             INSERT INTO belterex.CL_OBSV
                                   (DaPaUL,
                                    Bovin,
                                    CaAbTx,
                                    EtFeOb,
                                    NuLact,
                                    Lai24H,
                                    TB,
                                    TP,
                                    TA,
                                    Cellule,
                                    Uree,
                                    DaAnEc,
                                    UL,
                                    Race,
                                    NuCont,
                                    Cheptel,
                                    Departement)
                             VALUES
                                   (CONVERT(date, @DaPaUL, 102),
                                    RTRIM(@Bovin),
                                    @CaAbTx,
                                    @EtFeOb,
                                    @NuLact,
                                    @Lai24H,
                                    @TB,
                                    @TP,
                                    @TA,
                                    @Cellule,
                                    @Uree,
                                    @DaAnEc,
                                    @UL,
                                    @Race,
                                    @NuCont,
                                    LEFT(@UL, 8),
                                    LEFT(@UL, 2));

                        END
                        """);

        // No column mappings are set here, so SqlBulkCopy pairs columns by ordinal and SELECT *
        // must return them in the CREATE TABLE order. SqlBulkCopyOptions.Default adds no table
        // lock, fires no triggers and checks no constraints, though NOT NULL still applies.
        SqlServerQueryBulkCopyParams parameters = new()
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_OBSV;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CL_OBSV;",
            DestinationTableName = "belterex.CL_OBSV",
            BatchSize = 5000,
            NotifyAfter = 25000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };

        // Queued last so the copy meets the finished table and indexes. The rows bypass
        // sp_SPTBCH_V_CL_OBSV, so source Cheptel and Departement are copied as stored.
        EnqueueBulkCopy(parameters);
    }
}
