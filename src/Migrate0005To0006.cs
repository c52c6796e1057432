/*
 * Adds belterex.CL_LACT to SolriLin by queuing the table, five indexes, the insert procedure
 * sp_SPTBCH_V_CL_LACT and a bulk copy from EdeOld, in that order. FillSqlCommands, the base
 * class's hook, only delegates to Create_CL_LACT. The table comes first because every later
 * command refers to it. The indexes are queued before the copy, so they exist while rows load. The
 * procedure is created but not called here, and copied rows never pass through it.
 */
using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations;

/// <summary>
/// Upgrade step that creates belterex.CL_LACT in the SolriLin database, with five single-purpose
/// indexes and an insert procedure, then fills it from EdeOld.
/// </summary>
internal class Migrate0005To0006(IServiceProvider serviceProvider) : BaseSqlServerDapperUpdater(LordarenDatabases.SolriLin, serviceProvider)
{
    /// <summary>
    /// Only delegates; further commands for this version go after Create_CL_LACT.
    /// </summary>
    protected override void FillSqlCommands()
    {
        Create_CL_LACT();
    }

    private void Create_CL_LACT()
    {
        // Only CaNoQu, DaTaDe, NomBovi, NomPere and TyQuLa accept NULL; every other column,
        // including all measures and the other three dates, is NOT NULL. Cheptel, Departement and
        // DtNaissance are declared in that order here. The procedure's INSERT names DtNaissance
        // first, which is harmless because its columns are named, but the bulk copy follows this
        // declared order.
        EnqueueWithInfo("""
                        CREATE TABLE belterex.CL_LACT (
                          Bovin varchar(12) COLLATE French_CI_AS NOT NULL,
                          CaNoQu varchar(1) COLLATE French_CI_AS NULL,
                          DaTaDe date NULL,
                          DaTariss1 date NOT NULL,
                          DuLact smallint NOT NULL,
                          LA305L int NOT NULL,
                          LaToLa int NOT NULL,
                          MG305L int NOT NULL,
                          MGToLa int NOT NULL,
                          MP305L int NOT NULL,
                          MPToLa int NOT NULL,
                          MSU305 int NOT NULL,
                          MSUToLa int NOT NULL,
                          NomBovi varchar(10) COLLATE French_CI_AS NULL,
                          NomPere varchar(10) COLLATE French_CI_AS NULL,
                          NuLact tinyint NOT NULL,
                          Race varchar(2) COLLATE French_CI_AS NOT NULL,
                          TB305L smallint NOT NULL,
                          TBTOLA smallint NOT NULL,
                          TP305L smallint NOT NULL,
                          TPToLa smallint NOT NULL,
                          TyQuLa varchar(2) COLLATE French_CI_AS NULL,
                          UL varchar(13) COLLATE French_CI_AS NOT NULL,
                          Velage date NOT NULL,
                          Cheptel varchar(8) COLLATE French_CI_AS NOT NULL,
                          Departement varchar(2) COLLATE French_CI_AS NOT NULL,
                          DtNaissance date NOT NULL,
                          Pays char(2) COLLATE French_CI_AS NOT NULL
                        )
                        ON [PRIMARY]
                        """);
        
        // Pays leads this composite index, so a seek needs Pays, or Pays with Bovin. A lookup on
        // Bovin alone cannot seek it.
        EnqueueCreateIndex("belterex", "CL_LACT", "CL_LACT_idx", "Pays, Bovin");
        // Each of the remaining four indexes has a single key, so each helps only filters on that
        // one column.
        EnqueueCreateIndex("belterex", "CL_LACT", "CL_LACT_idx2", "UL");
        EnqueueCreateIndex("belterex", "CL_LACT", "CL_LACT_idx3", "Cheptel");
        EnqueueCreateIndex("belterex", "CL_LACT", "CL_LACT_idx4", "Velage");
        EnqueueCreateIndex("belterex", "CL_LACT", "CL_LACT_idx5", "Departement");

        // Four dates arrive as varchar(10) and are parsed with CONVERT style 102 (yyyy.mm.dd). A
        // NULL @DaTaDe is stored as NULL, but a NULL @DaTariss1, @Velage or @DaNais stays NULL
        // after CONVERT and fails its NOT NULL column. @DaNais feeds DtNaissance, so callers pass
        // DaNais. @Bovin is stored untrimmed. Cheptel and Departement take the first eight and two
        // characters of @UL. A 13-character UL fills both, a 5-character one gives a 5-character
        // Cheptel, and an empty UL yields two empty strings, which pass NOT NULL.
        EnqueueWithInfo("""
                        CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_LACT
                               @Bovin varchar(12),
                               @CaNoQu varchar(1),
                               @DaTaDe varchar(10),
                               @DaTariss1 varchar(10),
                               @DuLact smallint,
                               @LA305L int,
                               @LaToLa int,
                               @MG305L int,
                               @MGToLa int,
                               @MP305L int,
                               @MPToLa int,
                               @MSU305 int,
                               @MSUToLa int,
                               @NomBovi varchar(10),
                               @NomPere varchar(10),
                               @NuLact tinyint,
                               @Race varchar(2),
                               @TB305L smallint,
                               @TBTOLA smallint,
                               @TP305L smallint,
                               @TPToLa smallint,
                               @TyQuLa varchar(2),
                               @UL varchar(13),
                               @Velage varchar(10),
                               @DaNais varchar(10),
                               @Pays varchar(2)
                        AS
                        BEGIN

                             INSERT INTO belterex.CL_LACT
                                   (Bovin,
                                    CaNoQu,
                                    DaTaDe,
                                    DaTariss1,
                                    DuLact,
                                    LA305L,
                                    LaToLa,
                                    MG305L,
                                    MGToLa,
                                    MP305L,
                                    MPToLa,
                                    MSU305,
                                    MSUToLa,
                                    NomBovi,
                                    NomPere,
                                    NuLact,
                                    Race,
                                    TB305L,
                                    TBTOLA,
                                    TP305L,
                                    TPToLa,
                                    TyQuLa,
                                    UL,
                                    Velage,
                                    DtNaissance,
                                    Cheptel,
                                    Departement,
                                    Pays)
                             VALUES
                                   (@Bovin,
                                    @CaNoQu,
                                    CONVERT(date, @DaTaDe, 102),
                                    CONVERT(date, @DaTariss1, 102),
                                    @DuLact,
                                    @LA305L,
                                    @LaToLa,
                                    @MG305L,
                                    @MGToLa,
                                    @MP305L,
                                    @MPToLa,
                                    @MSU305,
                                    @MSUToLa,
                                    @NomBovi,
                                    @NomPere,
                                    @NuLact,
                                    @Race,
                                    @TB305L,
                                    @TBTOLA,
                                    @TP305L,
                                    @TPToLa,
                                    @TyQuLa,
                                    @UL,
                                    CONVERT(date, @Velage, 102),
                                    CONVERT(date, @DaNais, 102),
                                    LEFT(@UL, 8),
                                    LEFT(@UL, 2),
                                    @Pays);

                        END
                        """);

        // Mapping is by position, with no column mappings, so EdeOld.belterex.CL_LACT must match
        // this column order exactly. Pays in particular is the last column in both the table and
        // the copy.
        SqlServerQueryBulkCopyParams parameters = new()
        {
            SourceDBId = LordarenDatabases.EdeOld,
            SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_LACT;",
            SourceSqlReaderCommand = "SELECT * FROM belterex.CL_LACT;",
            DestinationTableName = "belterex.CL_LACT",
            BatchSize = 5000,
            NotifyAfter = 25000,
            TimeOut = 0,
            Options = SqlBulkCopyOptions.Default
        };

        // Queued last, so the 28 source columns load into the indexed table. None of the
        // procedure's date parsing or UL slicing applies, and source Cheptel, Departement and
        // DtNaissance are copied as stored.
        EnqueueBulkCopy(parameters);
    }
}
