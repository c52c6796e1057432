/*
 * Creates the belterex CL_* tables in the target database, with their indexes and loader stored
 * procedures, and fills each one by bulk copy from the same-named table of
 * LordarenDatabases.EdeOld. It then creates the views that read across those tables.
 * FillSqlCommands, an override of the base updater, calls one Create_ method per table and then
 * Create_Views. Each method hands SQL text, index definitions and bulk-copy parameters to
 * base-class helpers in the order the statements must run. In most tables Cheptel and Departement
 * are worked out by the loader as the first 8 and first 2 characters of UL, and most date
 * parameters arrive as text read with CONVERT style 102 (yyyy.mm.dd). Two procedures,
 * sp_SPTBAF_CL_ACTIVITE and sp_SPGLAF_CL_Ecarts, correct or compute values in rows that are
 * already stored.
 */
using System;
using GallaTor.Data;
using GallaTor.Data.SqlServer;
using Lordaren.Core.Data;
using Microsoft.Data.SqlClient;

namespace Lordaren.Belterex.Data.Migrations
{
  /// <summary>
  /// Most table sections follow the same order: CREATE TABLE, secondary indexes, loader procedure
  /// or procedures, then the bulk copy of existing rows. CL_ACTIVITE is the exception: its rows are
  /// copied first, four of its columns are then retyped, and only after that are its indexes and
  /// procedures added.
  /// </summary>
  internal class Migrate0006To0007 : BaseSqlServerDapperUpdater
  {
    /// <summary>
    /// Every step in this migration is bound to the SolriLin database.
    /// </summary>
    public Migrate0006To0007(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
    {
    }

    /// <summary>
    /// Create_Views runs last because every view selects from tables created by the calls above it.
    /// CL_REFLET, CL_ECHANGE_HISTO and CL_CPTE_RENDU already exist by the time
    /// Create_CL_CPTE_RENDU_TYPE creates sp_SPGLAF_CL_Ecarts, which reads or writes all three.
    /// </summary>
    protected override void FillSqlCommands()
    {
      // Each call below only adds its statements to the sequence; the SQL text itself runs against
      // the database bound in the constructor.
      Create_CL_ALIM_DETAIL();
      Create_CL_MOUV();
      Create_CL_REFLET();
      Create_CL_ACTIVITE();
      Create_CL_ECHANGE_HISTO();
      Create_CL_BOVIN();
      // CL_ECHANGE comes right after CL_ECHANGE_HISTO. The two tables hold the same kind of row
      // under different column names, and V_CL_ECHANGE later merges them.
      Create_CL_ECHANGE();
      Create_CL_PATHO();
      Create_CL_LAITERIE();
      Create_CL_CPTE_RENDU();
      Create_CL_CPTE_RENDU_TYPE();
      // V_CL_REFLETS selects from V_CL_ECHANGE, so inside Create_Views that view has to be created
      // before it.
      Create_Views();
    }

    /// <summary>
    /// Sets up CL_ALIM_DETAIL, keyed by (DaCtle, CodAli, Cheptel). UL is stored but is not part of
    /// the key. Two ULs that share their first eight characters therefore collide when they have
    /// the same control date and feed code.
    /// </summary>
    private void Create_CL_ALIM_DETAIL()
    {
      // Column precisions bound what the loader can store. Qte and Prix hold at most 99999.9,
      // PctMS 999.99, Ufl 9.99, and Phos and Calc 999.9. A larger value makes the INSERT fail with
      // an arithmetic overflow instead of being truncated.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_ALIM_DETAIL (
  UL varchar(13) COLLATE French_CI_AS NOT NULL,
  DaCtle date NOT NULL,
  CodAli varchar(10) COLLATE French_CI_AS NOT NULL,
  Libelle varchar(255) COLLATE French_CI_AS NOT NULL,
  Qte decimal(6, 1) NOT NULL,
  Prix decimal(6, 1) NOT NULL,
  PctMS decimal(5, 2) NOT NULL,
  Ufl decimal(3, 2) NOT NULL,
  Pdie smallint NOT NULL,
  Pdin smallint NOT NULL,
  Phos decimal(4, 1) NOT NULL,
  Calc decimal(4, 1) NOT NULL,
  CatgFour varchar(1) COLLATE French_CI_AS NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CL_ALIM_DETAIL_pk PRIMARY KEY CLUSTERED (DaCtle, CodAli, Cheptel)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Numeric values arrive as varchar(20) and are converted implicitly to the column types on
      // INSERT. A non-numeric string, or one that uses a decimal comma, makes the call fail. No
      // existence check is made, so a second call with the same DaCtle, CodAli and UL prefix
      // raises a primary-key violation. Cheptel and Departement come from @UL: for a 13-character
      // UL such as 'ABCDEFGH12345' they are 'ABCDEFGH' and 'AB'.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_ALIM_DETAIL
      @UL varchar(13),
      @DaCtle varchar(10),
      @CodAli varchar(10),
      @Libelle varchar(255),
      @Qte varchar(20),
      @Prix varchar(20),
      @PctMS varchar(20),
      @Ufl varchar(20),
      @Pdie varchar(20),
      @Pdin varchar(20),
      @Phos varchar(20),
      @Calc varchar(20),
      @CatgFour varchar(10)
AS
BEGIN

     INSERT INTO belterex.CL_ALIM_DETAIL
     	(UL,
         DaCtle,
         CodAli,
         Libelle,
         Qte,
         Prix,
         PctMS,
         Ufl,
         Pdie,
         Pdin,
         Phos,
         Calc,
         CatgFour,
     	 Cheptel,
    	 Departement)
     VALUES
     	(@UL,
         CONVERT(date, @DaCtle, 102),
         @CodAli,
         @Libelle,
         @Qte,
         @Prix,
         @PctMS,
         @Ufl,
         @Pdie,
         @Pdin,
         @Phos,
         @Calc,
         @CatgFour,
    	 LEFT(@UL, 8),
    	 LEFT(@UL, 2));

END");

      // Reads every row of the same-named table in LordarenDatabases.EdeOld. The row count comes
      // from its own query, separate from the reader query. BatchSize and NotifyAfter are row
      // counts: 5000 rows per batch and a progress point every 25000 rows, which is every fifth
      // batch.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_ALIM_DETAIL;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_ALIM_DETAIL;",
        DestinationTableName = "belterex.CL_ALIM_DETAIL",
        BatchSize = 5000,
        NotifyAfter = 25000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      // Queued after the CREATE TABLE, so the destination already exists. With
      // SqlBulkCopyOptions.Default, check constraints are not checked and triggers do not fire.
      // The primary key is still enforced, so a duplicate source row stops the copy.
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_MOUV, keyed by (UL, Bovin, DaEntr), so one animal can have several rows on the
    /// same UL, one per entry date. The loader treats an empty exit date or exit cause as absent.
    /// </summary>
    private void Create_CL_MOUV()
    {
      // Mouvement and CauSort are single-character codes. Cheptel char(8) and Departement char(2)
      // are filled from UL by the loader and are never passed by the caller.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_MOUV (
  Bovin varchar(12) COLLATE French_CI_AS NOT NULL,
  DaEntr date NOT NULL,
  DaSort date NULL,
  Mouvement varchar(1) COLLATE French_CI_AS NULL,
  UL varchar(13) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  CauSort varchar(1) COLLATE French_CI_AS NULL,
  CONSTRAINT CL_MOUV_pk PRIMARY KEY CLUSTERED (UL, Bovin, DaEntr)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Each of the three indexes covers a single column. They are created before the bulk copy,
      // so they are maintained while the copied rows are inserted.
      this.EnqueueCreateIndex("belterex", "CL_MOUV", "CL_MOUV_idx", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_MOUV", "CL_MOUV_idx2", "Departement");
      // DaSort is nullable, so this index also holds the NULL entries written when the loader
      // receives an empty DaSort.
      this.EnqueueCreateIndex("belterex", "CL_MOUV", "CL_MOUV_idx3", "DaSort");

      // An empty CauSort or DaSort is stored as NULL. @Cosu is accepted but never stored.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_MOUV
       @Bovin varchar(12),
       @Cosu char(1),
       @DaEntr varchar(10),
       @DaSort varchar(10),
       @Mouvement char(1),
       @UL varchar(13),
       @CauSort varchar(1)
AS
BEGIN

	   IF (@CauSort='') SET @CauSort=NULL;
	   IF (@DaSort='') SET @DaSort=NULL;

       INSERT INTO belterex.CL_MOUV
              (Bovin,
               DaEntr,
               DaSort,
               Mouvement,
               UL,
               Cheptel,
               Departement,
               CauSort)
            VALUES
              (@Bovin,
               CONVERT(date, @DaEntr, 102),
               CONVERT(date, @DaSort, 102),
               @Mouvement,
               @UL,
               LEFT(@UL, 8),
               LEFT(@UL, 2),
               @CauSort);

END");

      // Same copy settings as CL_ALIM_DETAIL: 5000-row batches and a notification every 25000
      // rows.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_MOUV;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_MOUV;",
        DestinationTableName = "belterex.CL_MOUV",
        BatchSize = 5000,
        NotifyAfter = 25000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      // Runs after the three CREATE INDEX steps above, so copied rows go into an already indexed
      // table.
      this.EnqueueBulkCopy(bulkParams);
    }
    
    /// <summary>
    /// Sets up CL_REFLET, with one row per UL and control date, and its loader, which inserts or
    /// updates that row. Ecart_PCon and Ecart_SigCon belong to sp_SPGLAF_CL_Ecarts, which
    /// recomputes them. The loader therefore always writes NULL into both, on insert and on update.
    /// </summary>
    private void Create_CL_REFLET()
    {
      // The key constraint is named CL_REFLETS_pk, not after the table name, so any statement that
      // refers to the constraint by name must use that spelling. Some precisions are tight:
      // RgMoyLac holds at most 9.9, MMC 99.9, TB12 and TP12 99.99, and RappTrait 9.99.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_REFLET (
  Adresse varchar(30) COLLATE French_CI_AS NOT NULL,
  Adresse2 varchar(30) COLLATE French_CI_AS NULL,
  NivEtA int NOT NULL,
  Baisse int NOT NULL,
  MG12 decimal(7, 1) NOT NULL,
  MP12 decimal(7, 1) NOT NULL,
  CeKgLa int NULL,
  Cell12 int NULL,
  Civili varchar(4) COLLATE French_CI_AS NOT NULL,
  CoutCompl decimal(8, 3) NULL,
  PrixMoyConc decimal(8, 3) NULL,
  CoefTraiteAT varchar(255) COLLATE French_CI_AS NULL,
  TotCompl int NULL,
  Commune varchar(30) COLLATE French_CI_AS NOT NULL,
  CoProd int NULL,
  CPostal varchar(5) COLLATE French_CI_AS NULL,
  DaCtle date NOT NULL,
  EuroKgLa int NULL,
  GrouAli varchar(2) COLLATE French_CI_AS NULL,
  GrouProd varchar(2) COLLATE French_CI_AS NULL,
  LaitAuton decimal(5, 1) NULL,
  Lait12 decimal(7, 1) NOT NULL,
  LaitTot decimal(5, 1) NOT NULL,
  LPUFCO decimal(5, 1) NULL,
  LPUFFG decimal(5, 1) NULL,
  LaitVT decimal(3, 1) NOT NULL,
  CellMoyMu int NULL,
  CellMoyPri int NULL,
  CellMoyT int NOT NULL,
  RgMoyLac decimal(2, 1) NOT NULL,
  MMC decimal(3, 1) NOT NULL,
  MSU12 decimal(5, 1) NOT NULL,
  NB300T int NOT NULL,
  NB800T int NOT NULL,
  NB300M int NULL,
  NB380M int NULL,
  NB800M int NULL,
  NB300P int NULL,
  NB380P int NULL,
  NB800P int NULL,
  NbL1C1Vel int NOT NULL,
  NbLXC1Vel int NOT NULL,
  NbC1Vel int NULL,
  NbVTMu int NULL,
  NbNC int NULL,
  NbTaries int NULL,
  NbVP int NOT NULL,
  NbVT int NOT NULL,
  NiVePri decimal(3, 1) NOT NULL,
  NiVeMu decimal(3, 1) NOT NULL,
  NomPre varchar(30) COLLATE French_CI_AS NOT NULL,
  UL char(13) COLLATE French_CI_AS NOT NULL,
  NumMicro varchar(3) COLLATE French_CI_AS NULL,
  Origine varchar(1) COLLATE French_CI_AS NULL,
  PC300T decimal(5, 2) NOT NULL,
  PC800T decimal(5, 2) NOT NULL,
  PCLI80 decimal(5, 2) NULL,
  PCL1 decimal(5, 2) NULL,
  PrixLait decimal(8, 3) NOT NULL,
  ProdLaHCon decimal(4, 1) NULL,
  RaceDom varchar(2) COLLATE French_CI_AS NULL,
  RappTrait decimal(3, 2) NULL,
  SectCL varchar(3) COLLATE French_CI_AS NOT NULL,
  TotLaiPri decimal(8, 2) NULL,
  Uree decimal(5, 2) NULL,
  TB12 decimal(4, 2) NOT NULL,
  TBmoy decimal(3, 1) NOT NULL,
  TBmoyVelPri decimal(4, 2) NULL,
  CellPriVel decimal(4, 2) NULL,
  DaCes date NULL,
  DaCrea date NOT NULL,
  TotDurLact int NULL,
  TP12 decimal(4, 2) NOT NULL,
  TPmoy decimal(3, 1) NOT NULL,
  TPmoyVelPri decimal(4, 2) NULL,
  PerTraite varchar(255) COLLATE French_CI_AS NULL,
  ValEnergFour decimal(5, 1) NULL,
  ZoneCL varchar(2) COLLATE French_CI_AS NULL,
  EdiReflet int NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  Ecart_PCon int NULL,
  Ecart_SigCon int NULL,
  _3Traites bit NOT NULL,
  MonoTraite varchar(1) COLLATE French_CI_AS NULL,
  NbHeurRobot decimal(4, 2) NULL,
  ECM decimal(5, 3) NULL,
  CONSTRAINT CL_REFLETS_pk PRIMARY KEY CLUSTERED (UL, DaCtle)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Cheptel and Departement get their own indexes because the clustered key starts with UL and
      // cannot serve lookups by herd or by department.
      this.EnqueueCreateIndex("belterex", "CL_REFLET", "CL_REFLET_idx", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_REFLET", "CL_REFLET_idx2", "Departement");

      // Parameters are already typed, so numeric conversion happens at call time. Before any
      // write, a NULL Baisse becomes 0 because its column is NOT NULL. _3Traites is mapped onto
      // the bit column: 'N' or NULL becomes '0' and 'O' becomes '1', and any other value is passed
      // on unchanged. The row count on (UL, DaCtle) then chooses INSERT when it is 0 and UPDATE
      // otherwise. The UPDATE rewrites every column, including the key columns with their own
      // values, and recomputes Cheptel and Departement from @UL.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_REFLET
       @Adresse varchar(30),
       @Adresse2 varchar(30),
       @NivEtA int,
       @Baisse int,
       @MG12 decimal(7, 1),
       @MP12 decimal(7, 1),
       @CeKgLa int,
       @Cell12 int,
       @Civili varchar(4),
       @CoutCompl decimal(8, 3),
       @PrixMoyConc decimal(8, 3),
       @CoefTraiteAT varchar(255),
       @TotCompl int,
       @Commune varchar(30),
       @CoProd int,
       @CPostal varchar(5),
       @DaCtle varchar(10),
       @EuroKgLa int,
       @GrouAli varchar(2),
       @GrouProd varchar(2),
       @LaitAuton decimal(5, 1),
       @Lait12 decimal(7, 1),
       @LaitTot decimal(5, 1),
       @LPUFCO decimal(5, 1),
       @LPUFFG decimal(5, 1),
       @LaitVT decimal(3, 1),
       @CellMoyMu int,
       @CellMoyPri int,
       @CellMoyT int,
       @RgMoyLac decimal(2, 1),
       @MMC decimal(3, 1),
       @MSU12 decimal(5, 1),
       @NB300T int,
       @NB800T int,
       @NB300M int,
       @NB380M int,
       @NB800M int,
       @NB300P int,
       @NB380P int,
       @NB800P int,
       @NbL1C1Vel int,
       @NbLXC1Vel int,
       @NbC1Vel int,
       @NbVTMu int,
       @NbNC int,
       @NbTaries int,
       @NbVP int,
       @NbVT int,
       @NiVePri decimal(3, 1),
       @NiVeMu decimal(3, 1),
       @NomPre varchar(30),
       @UL char(13),
       @NumMicro varchar(3),
       @Origine varchar(1),
       @PC300T decimal(5, 2),
       @PC800T decimal(5, 2),
       @PCLI80 decimal(5, 2),
       @PCL1 decimal(5, 2),
       @PrixLait decimal(8, 3),
       @ProdLaHCon decimal(4, 1),
       @RaceDom varchar(2),
       @RappTrait decimal(3, 2),
       @SectCL varchar(3),
       @TotLaiPri decimal(8, 2),
       @Uree decimal(5, 2),
       @TB12 decimal(4, 2),
       @TBmoy decimal(3, 1),
       @TBmoyVelPri decimal(4, 2),
       @CellPriVel decimal(4, 2),
       @DaCes varchar(10),
       @DaCrea varchar(10),
       @TotDurLact int,
       @TP12 decimal(4, 2),
       @TPmoy decimal(3, 1),
       @TPmoyVelPri decimal(4, 2),
       @PerTraite varchar(255),
       @ValEnergFour decimal(5, 1),
       @ZoneCL varchar(2),
       @EdiReflet int,
       @_3Traites varchar(1),
       @MonoTraite varchar(1),
       @NbHeurRobot decimal(4,2),
       @ECM decimal(5,3)
AS
BEGIN

     IF (@Baisse IS NULL) SET @Baisse=0;
     IF ((@_3Traites='N') OR (@_3Traites IS NULL)) SET @_3Traites='0';
     IF (@_3Traites='O') SET @_3Traites='1';

     -- Recheche si la clé primaire (UL + DaCtle) existe
     DECLARE @NbLigne int;
     SET @NbLigne = (SELECT Count(*)
                    FROM belterex.CL_REFLET
                    WHERE ((UL=@UL) AND (DaCtle=CONVERT(datetime, @DaCtle, 102))));

     -- INSERT ou UPDATE en fonction de @NbLigne
     IF (@NbLigne=0)
       BEGIN
         INSERT INTO belterex.CL_REFLET
           (Adresse,
            Adresse2,
            NivEtA,
            Baisse,
            MG12,
            MP12,
            CeKgLa,
            Cell12,
            Civili,
            CoutCompl,
            PrixMoyConc,
            CoefTraiteAT,
            TotCompl,
            Commune,
            CoProd,
            CPostal,
            DaCtle,
            EuroKgLa,
            GrouAli,
            GrouProd,
            LaitAuton,
            Lait12,
            LaitTot,
            LPUFCO,
            LPUFFG,
            LaitVT,
            CellMoyMu,
            CellMoyPri,
            CellMoyT,
            RgMoyLac,
            MMC,
            MSU12,
            NB300T,
            NB800T,
            NB300M,
            NB380M,
            NB800M,
            NB300P,
            NB380P,
            NB800P,
            NbL1C1Vel,
            NbLXC1Vel,
            NbC1Vel,
            NbVTMu,
            NbNC,
            NbTaries,
            NbVP,
            NbVT,
            NiVePri,
            NiVeMu,
            NomPre,
            UL,
            NumMicro,
            Origine,
            PC300T,
            PC800T,
            PCLI80,
            PCL1,
            PrixLait,
            ProdLaHCon,
            RaceDom,
            RappTrait,
            SectCL,
            TotLaiPri,
            Uree,
            TB12,
            TBmoy,
            TBmoyVelPri,
            CellPriVel,
            DaCes,
            DaCrea,
            TotDurLact,
            TP12,
            TPmoy,
            TPmoyVelPri,
            PerTraite,
            ValEnergFour,
            ZoneCL,
            EdiReflet,
            Cheptel,
            Departement,
            Ecart_PCon,
            Ecart_SigCon,
            _3Traites,
            MonoTraite,
            NbHeurRobot,
            ECM)
         VALUES
           (@Adresse,
            @Adresse2,
            @NivEtA,
            @Baisse,
            @MG12,
            @MP12,
            @CeKgLa,
            @Cell12,
            @Civili,
            @CoutCompl,
            @PrixMoyConc,
            @CoefTraiteAT,
            @TotCompl,
            @Commune,
            @CoProd,
            @CPostal,
            CONVERT(date, @DaCtle, 102),
            @EuroKgLa,
            @GrouAli,
            @GrouProd,
            @LaitAuton,
            @Lait12,
            @LaitTot,
            @LPUFCO,
            @LPUFFG,
            @LaitVT,
            @CellMoyMu,
            @CellMoyPri,
            @CellMoyT,
            @RgMoyLac,
            @MMC,
            @MSU12,
            @NB300T,
            @NB800T,
            @NB300M,
            @NB380M,
            @NB800M,
            @NB300P,
            @NB380P,
            @NB800P,
            @NbL1C1Vel,
            @NbLXC1Vel,
            @NbC1Vel,
            @NbVTMu,
            @NbNC,
            @NbTaries,
            @NbVP,
            @NbVT,
            @NiVePri,
            @NiVeMu,
            @NomPre,
            @UL,
            @NumMicro,
            @Origine,
            @PC300T,
            @PC800T,
            @PCLI80,
            @PCL1,
            @PrixLait,
            @ProdLaHCon,
            @RaceDom,
            @RappTrait,
            @SectCL,
            @TotLaiPri,
            @Uree,
            @TB12,
            @TBmoy,
            @TBmoyVelPri,
            @CellPriVel,
            CONVERT(date, @DaCes, 102),
            CONVERT(date, @DaCrea, 102),
            @TotDurLact,
            @TP12,
            @TPmoy,
            @TPmoyVelPri,
            @PerTraite,
            @ValEnergFour,
            @ZoneCL,
            @EdiReflet,
            LEFT(@UL, 8),
            LEFT(@UL, 2),
            NULL,
            NULL,
            @_3Traites,
            @MonoTraite,
            @NbHeurRobot,
            @ECM)
       END
     ELSE
       BEGIN
         UPDATE belterex.CL_REFLET
         SET    Adresse=@Adresse,
                Adresse2=@Adresse2,
                NivEtA=@NivEtA,
                Baisse=@Baisse,
                MG12=@MG12,
                MP12=@MP12,
                CeKgLa=@CeKgLa,
                Cell12=@Cell12,
                Civili=@Civili,
                CoutCompl=@CoutCompl,
                PrixMoyConc=@PrixMoyConc,
                CoefTraiteAT=@CoefTraiteAT,
                TotCompl=@TotCompl,
                Commune=@Commune,
                CoProd=@CoProd,
                CPostal=@CPostal,
                DaCtle=CONVERT(date, @DaCtle, 102),
                EuroKgLa=@EuroKgLa,
                GrouAli=@GrouAli,
                GrouProd=@GrouProd,
                LaitAuton=@LaitAuton,
                Lait12=@Lait12,
                LaitTot=@LaitTot,
                LPUFCO=@LPUFCO,
                LPUFFG=@LPUFFG,
                LaitVT=@LaitVT,
                CellMoyMu=@CellMoyMu,
                CellMoyPri=@CellMoyPri,
                CellMoyT=@CellMoyT,
                RgMoyLac=@RgMoyLac,
                MMC=@MMC,
                MSU12=@MSU12,
                NB300T=@NB300T,
                NB800T=@NB800T,
                NB300M=@NB300M,
                NB380M=@NB380M,
                NB800M=@NB800M,
                NB300P=@NB300P,
                NB380P=@NB380P,
                NB800P=@NB800P,
                NbL1C1Vel=@NbL1C1Vel,
                NbLXC1Vel=@NbLXC1Vel,
                NbC1Vel=@NbC1Vel,
                NbVTMu=@NbVTMu,
                NbNC=@NbNC,
                NbTaries=@NbTaries,
                NbVP=@NbVP,
                NbVT=@NbVT,
                NiVePri=@NiVePri,
                NiVeMu=@NiVeMu,
                NomPre=@NomPre,
                UL=@UL,
                NumMicro=@NumMicro,
                Origine=@Origine,
                PC300T=@PC300T,
                PC800T=@PC800T,
                PCLI80=@PCLI80,
                PCL1=@PCL1,
                PrixLait=@PrixLait,
                ProdLaHCon=@ProdLaHCon,
                RaceDom=@RaceDom,
                RappTrait=@RappTrait,
                SectCL=@SectCL,
                TotLaiPri=@TotLaiPri,
                Uree=@Uree,
                TB12=@TB12,
                TBmoy=@TBmoy,
                TBmoyVelPri=@TBmoyVelPri,
                CellPriVel=@CellPriVel,
                DaCes=CONVERT(date, @DaCes, 102),
                DaCrea=CONVERT(date, @DaCrea,102),
                TotDurLact=@TotDurLact,
                TP12=@TP12,
                TPmoy=@TPmoy,
                TPmoyVelPri=@TPmoyVelPri,
                PerTraite=@PerTraite,
                ValEnergFour=@ValEnergFour,
                ZoneCL=@ZoneCL,
                EdiReflet=@EdiReflet,
                Cheptel=LEFT(@UL, 8),
                Departement=LEFT(@UL, 2),
                Ecart_PCon=NULL,
                Ecart_SigCon=NULL,
                _3Traites=@_3Traites,
                MonoTraite=@MonoTraite,
                NbHeurRobot=@NbHeurRobot,
                ECM=@ECM
            WHERE ((UL=@UL) AND (DaCtle=CONVERT(date, @DaCtle, 102)))
       END;

END");

      // Smaller batches than the narrower tables: 2500 rows per batch and a notification every
      // 10000 rows, which is every fourth batch. Each CL_REFLET row carries 87 columns.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_REFLET;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_REFLET;",
        DestinationTableName = "belterex.CL_REFLET",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_ACTIVITE, keyed by an int IdActivite that the loader assigns itself because the
    /// column is not IDENTITY. The loader also changes some values before storing them: a NULL
    /// OrdreDeMission becomes 0, an NbJour equal to 0 becomes NULL, and Annee, Mois, AnneeMois and
    /// NbMinutes are computed from other parameters.
    /// </summary>
    private void Create_CL_ACTIVITE()
    {
      // The four clock columns are created as datetime and changed to time once the copied rows
      // are in place. Annee, Mois and AnneeMois repeat parts of Date and are each indexed.
      // NbMinutes holds the CalculTemps duration in minutes. DonneeCorrigee starts at 0 for every
      // loaded row.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_ACTIVITE (
  CalculTemps datetime NULL,
  Controleur varchar(5) COLLATE French_CI_AS NOT NULL,
  Type varchar(4) COLLATE French_CI_AS NOT NULL,
  Libelle varchar(255) COLLATE French_CI_AS NULL,
  Date date NOT NULL,
  NbJour decimal(3, 1) NULL,
  OrdreDeMission bit NOT NULL,
  Preparation varchar(255) COLLATE French_CI_AS NULL,
  Lieu varchar(255) COLLATE French_CI_AS NULL,
  Note1 varchar(255) COLLATE French_CI_AS NULL,
  Note2 varchar(255) COLLATE French_CI_AS NULL,
  Validation varchar(11) COLLATE French_CI_AS NULL,
  Km smallint NULL,
  HeureDebut datetime NULL,
  HeureFin datetime NULL,
  Vehicule varchar(8) COLLATE French_CI_AS NULL,
  UL varchar(13) COLLATE French_CI_AS NULL,
  Nb smallint NULL,
  HeureRef datetime NULL,
  Cheptel varchar(8) COLLATE French_CI_AS NULL,
  FraisForfait decimal(6, 2) NULL,
  FraisNombre decimal(6, 2) NULL,
  FraisReel decimal(6, 2) NULL,
  LP_Nb_Agent tinyint NULL,
  LP_Effectif smallint NULL,
  LP_ResponsableMesure varchar(12) COLLATE French_CI_AS NULL,
  LP_TraiteObservee varchar(12) COLLATE French_CI_AS NULL,
  Annee smallint NOT NULL,
  Mois tinyint NOT NULL,
  AnneeMois varchar(7) COLLATE French_CI_AS NOT NULL,
  NbMinutes int NULL,
  IdActivite int NOT NULL,
  DonneeCorrigee bit NOT NULL,
  CONSTRAINT CL_ACTIVITE_pk PRIMARY KEY CLUSTERED (IdActivite)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Runs before the column retyping and index creation that follow, so the source rows land in
      // the datetime columns the table was created with.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_ACTIVITE;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_ACTIVITE;",
        DestinationTableName = "belterex.CL_ACTIVITE",
        BatchSize = 5000,
        NotifyAfter = 25000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      // The ALTER statements below change values that are already stored, so they must stay after
      // this copy.
      this.EnqueueBulkCopy(bulkParams);

      // Fix CalculTemps and HeureXXXX columns
      this.Enqueue(@"ALTER TABLE belterex.CL_ACTIVITE ALTER COLUMN CalculTemps time NULL;");
      // Converting datetime to time keeps only the time of day. Later writes follow the same rule:
      // sp_SPTBAF_CL_ACTIVITE builds CalculTemps as a datetime, so a total of 26:00 is stored as
      // 02:00, while NbMinutes keeps the full 1560.
      this.Enqueue(@"ALTER TABLE belterex.CL_ACTIVITE ALTER COLUMN HeureDebut time NULL;");
      // The loader receives HeureDebut and HeureFin as varchar(5) text such as '08:15', which SQL
      // Server converts implicitly to the time type on INSERT.
      this.Enqueue(@"ALTER TABLE belterex.CL_ACTIVITE ALTER COLUMN HeureFin time NULL;");
      // Before inserting, the loader replaces every underscore in HeureRef with '0', so '_8:15' is
      // stored as '08:15'.
      this.Enqueue(@"ALTER TABLE belterex.CL_ACTIVITE ALTER COLUMN HeureRef time NULL;");

      // Type and Date are passed in brackets so the index statement reads them as column names.
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx", "Controleur");
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx2", "[Type]");
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx3", "[Date]");
      // The loader sets NbMinutes to DATEDIFF in minutes from the 1900/01/01 base to the
      // CalculTemps text, so a CalculTemps of '07:30' gives 450.
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx4", "Annee");
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx5", "Mois");
      // The loader builds AnneeMois from the yyyy.mm.dd Date text. LEFT 4 gives the year and
      // SUBSTRING from position 6 for 2 characters gives the month, so Annee is yyyy, Mois is mm
      // and AnneeMois is 'yyyy-mm'.
      this.EnqueueCreateIndex("belterex", "CL_ACTIVITE", "CL_ACTIVITE_idx6", "AnneeMois");

      // Loader for CL_ACTIVITE. IdActivite is the highest id plus one, read under a lock held until
      // the insert commits, so gaps, deletes and concurrent calls do not produce a duplicate key.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_ACTIVITE
      @CalculTemps varchar(10),
      @Controleur varchar(5),
      @Type varchar(4),
      @Libelle varchar(255),
      @Date varchar(10),
      @NbJour varchar(5),
      @OrdreDeMission varchar(1),
      @Preparation varchar(255),
      @Lieu varchar(255),
      @Note1 varchar(255),
      @Note2 varchar(255),
      @Validation varchar(11),
      @Km varchar(5),
      @HeureDebut varchar(5),
      @HeureFin varchar(5),
      @Vehicule varchar(8),
      @UL varchar(13),
      @Nb varchar(5),
      @HeureRef varchar(5),
      @Cheptel varchar(8),
      @FraisForfait varchar(15),
      @FraisNombre varchar(10),
      @FraisReel varchar(15),
      @LP_Nb_Agent int,
      @LP_Effectif int,
      @LP_ResponsableMesure varchar(12),
      @LP_TraiteObservee varchar(12)
AS
BEGIN

     SET XACT_ABORT ON;
     BEGIN TRANSACTION;
	 /* Recherche du plus grand identifiant déjà chargé */
     DECLARE @NbRec int;
     SET @NbRec = (SELECT ISNULL(MAX(IdActivite), 0) FROM belterex.CL_ACTIVITE WITH (UPDLOCK, HOLDLOCK));

	 /* Divers correctifs de la vue au chargement */
     IF (@OrdreDeMission IS NULL) SET @OrdreDeMission=0;
     IF (CAST(@NbJour AS decimal(3,1))=0) SET @NbJour=NULL;
	 IF (@HeureRef IS NOT NULL) SET @HeureRef=REPLACE(@HeureRef,'_','0');
	 IF ((@Type='DIVE') AND (@Note2='Recup Cumul'))
     BEGIN
     	IF (RTRIM(@Note1) LIKE '%:') SET @Note1=RTRIM(@Note1)+'00';
        IF (LTRIM(@Note1) LIKE ':%') SET @Note1='00'+LTRIM(@Note1);
        IF (@Note1 IS NOT NULL) SET @Note1=LTRIM(@Note1)+':00';
     END

     INSERT INTO belterex.CL_ACTIVITE
           (CalculTemps,
            Controleur,
            [Type],
            Libelle,
            [Date],
            NbJour,
            OrdreDeMission,
            Preparation,
            Lieu,
            Note1,
            Note2,
            [Validation],
            Km,
            HeureDebut,
            HeureFin,
            Vehicule,
            UL,
            Nb,
            HeureRef,
            Cheptel,
            FraisForfait,
            FraisNombre,
            FraisReel,
            LP_Nb_Agent,
            LP_Effectif,
            LP_ResponsableMesure,
            LP_TraiteObservee,
            Annee,
            Mois,
            AnneeMois,
            NbMinutes,
            IdActivite,
            DonneeCorrigee)
     VALUES
           (@CalculTemps,
            @Controleur,
            @Type,
            @Libelle,
            CONVERT(date, @Date, 102),
            @NbJour,
            @OrdreDeMission,
            @Preparation,
            @Lieu,
            @Note1,
            @Note2,
            @Validation,
            @Km,
            @HeureDebut,
            @HeureFin,
            @Vehicule,
            @UL,
            @Nb,
            @HeureRef,
            @Cheptel,
            @FraisForfait,
            @FraisNombre,
            @FraisReel,
            @LP_Nb_Agent,
            @LP_Effectif,
            @LP_ResponsableMesure,
            @LP_TraiteObservee,
            LEFT(@Date,4),
            SUBSTRING(@Date,6,2),
            LEFT(@Date,4) + '-' + SUBSTRING(@Date,6,2),
            DATEDIFF(minute,'1900/01/01 00:00:00',@CalculTemps),
            (@NbRec+1),
            0);
     COMMIT TRANSACTION;

END");

      // Parses Note1 as 'h:m:s'. For DIVE rows with Note2 'Recup Cumul', the loader has already
      // completed a trailing or leading colon with '00' and appended ':00', so '12:' becomes
      // '12:00:00' and ':45' becomes '00:45:00'. SepPos1 and SepPos2 are the positions of the
      // first two colons. SUBSTRING from position 0 with length SepPos1 returns SepPos1-1
      // characters, which are the hours. For '12:30:00': SepPos1=3, SepPos2=6, 12 hours and 30
      // minutes, so NbMinutes is 750. CONG rows with NbJour above 1 then get NbMinutes multiplied
      // by NbJour (2.5 × 420 = 1050). DonneeCorrigee=1 keeps any row from being corrected twice.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBAF_CL_ACTIVITE
AS
BEGIN

  -- Pour chaque ligne corrigée, le champ 'DonneeCorrigee' est mis à 1

  /* Correctif - Cumuls de début d'année */

  DECLARE @IdActivite AS int;
  DECLARE @Note1 AS varchar(255);
  DECLARE @SepPos1 AS int;
  DECLARE @SepPos2 AS int;
  DECLARE @NbHeures AS int;
  DECLARE @NbMinutes AS int;
  DECLARE @TotalMinutes AS int;
  DECLARE @CalculTemps AS datetime;
  DECLARE CurseurCumul CURSOR FOR
    SELECT IdActivite, RTRIM(LTRIM(Note1)) AS Note1x
    FROM belterex.CL_ACTIVITE
    WHERE (([Type]='DIVE')
       AND (Note2='Recup Cumul')
       AND (DonneeCorrigee=0));

  OPEN CurseurCumul;
  FETCH NEXT FROM CurseurCumul INTO @IdActivite, @Note1
  WHILE @@FETCH_STATUS = 0
  BEGIN

	SET @SepPos1 = CHARINDEX(':',@Note1,0);
    SET @SepPos2 = CHARINDEX(':',@Note1,@SepPos1+1);
	SET @NbHeures = CAST(SUBSTRING(@Note1,0,@SepPos1) AS int);
    SET @NbMinutes = CAST(SUBSTRING(@Note1,@SepPos1+1,@SepPos2-@SepPos1-1) AS int);

	SET @TotalMinutes = ((@NbHeures*60)+@NbMinutes);
	SET @CalculTemps = DATEADD(minute,@TotalMinutes,'1900/01/01 00:00:00');

    UPDATE belterex.CL_ACTIVITE
    SET CalculTemps=@CalculTemps, NbMinutes=@TotalMinutes,
        DonneeCorrigee=1
    WHERE IdActivite=@IdActivite;

    FETCH NEXT FROM CurseurCumul INTO @IdActivite, @Note1

  END
  CLOSE CurseurCumul;
  DEALLOCATE CurseurCumul;

  /* Correctif - Congés avec plus d'un jour */
  UPDATE belterex.CL_ACTIVITE
  SET CalculTemps=DATEADD(minute,(NbJour*NbMinutes),'1900/01/01 00:00:00'),
      NbMinutes=(NbJour*NbMinutes),
      DonneeCorrigee=1
  WHERE (([Type]='CONG')
     AND (NbJour IS NOT NULL)
     AND (NbJour>1)
     AND (DonneeCorrigee=0));

END");
    }

    /// <summary>
    /// Sets up CL_ECHANGE_HISTO with a loader that only inserts. The table has no Departement
    /// column, and V_CL_ECHANGE rebuilds that value as LEFT(Cheptel, 2).
    /// </summary>
    private void Create_CL_ECHANGE_HISTO()
    {
      // The key (UL, Date_Controle) matches CL_ECHANGE's (NUMEUL, DATE_CONTROLE). Both tables can
      // therefore hold a row for the same control, and V_CL_ECHANGE then decides how many of them
      // appear.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_ECHANGE_HISTO (
  UL char(13) COLLATE French_CI_AS NOT NULL,
  Date_Controle date NOT NULL,
  Date_Trait_SIG date NULL,
  Date_Chgt_List_Pesee date NULL,
  Date_Chgt_Labo date NULL,
  Date_Analyse_Labo date NULL,
  SectCL char(3) COLLATE French_CI_AS NOT NULL,
  NumMicro varchar(3) COLLATE French_CI_AS NULL,
  Origine varchar(1) COLLATE French_CI_AS NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CL_ECHANGE_HISTO_pk PRIMARY KEY CLUSTERED (UL, Date_Controle)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Four single-column indexes, on SectCL, Cheptel, NumMicro and Origine, cover lookups that
      // the (UL, Date_Controle) clustered key cannot.
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE_HISTO", "CL_ECHANGE_HISTO_idx", "SectCL");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE_HISTO", "CL_ECHANGE_HISTO_idx2", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE_HISTO", "CL_ECHANGE_HISTO_idx3", "NumMicro");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE_HISTO", "CL_ECHANGE_HISTO_idx4", "Origine");

      // A plain INSERT, so a second call for the same UL and Date_Controle fails on the primary
      // key. Each optional date goes through CONVERT style 102: a NULL parameter stays NULL, and
      // text that is not in yyyy.mm.dd form fails the whole call. Cheptel is LEFT(@UL, 8).
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_ECHANGE_HISTO
       @UL char(13),
       @Date_Controle varchar(10),
       @Date_Trait_SIG varchar(10),
       @Date_Chgt_List_Pesee varchar(10),
       @Date_Chgt_Labo varchar(10),
       @Date_Analyse_Labo varchar(10),
       @SectCL char(3),
       @NumMicro varchar(3),
       @Origine varchar(1)
AS
BEGIN

     INSERT INTO belterex.CL_ECHANGE_HISTO
         (UL,
          Date_Controle,
          Date_Trait_SIG,
          Date_Chgt_List_Pesee,
          Date_Chgt_Labo,
          Date_Analyse_Labo,
          SectCL,
          NumMicro,
          Origine,
          Cheptel)
     VALUES
         (@UL,
          CONVERT(date, @Date_Controle, 102),
          CONVERT(date, @Date_Trait_SIG, 102),
          CONVERT(date, @Date_Chgt_List_Pesee, 102),
          CONVERT(date, @Date_Chgt_Labo, 102),
          CONVERT(date, @Date_Analyse_Labo, 102),
          @SectCL,
          @NumMicro,
          @Origine,
          LEFT(@UL, 8));

END");

      // 2500-row batches with a notification every 10000 rows, the same as the other wide or
      // history tables.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_ECHANGE_HISTO;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_ECHANGE_HISTO;",
        DestinationTableName = "belterex.CL_ECHANGE_HISTO",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_BOVIN, with one row per animal keyed by Bovin alone. The loader inserts only when
    /// that Bovin is absent, so the first values written are kept and later calls with a different
    /// Race, NomBovi, NuTrav or Sexe change nothing.
    /// </summary>
    private void Create_CL_BOVIN()
    {
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_BOVIN (
  Bovin varchar(12) COLLATE French_CI_AS NOT NULL,
  Race char(2) COLLATE French_CI_AS NOT NULL,
  DaNais date NOT NULL,
  NomBovi varchar(10) COLLATE French_CI_AS NULL,
  NuTrav varchar(4) COLLATE French_CI_AS NULL,
  Sexe char(1) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CL_BOVIN_pk PRIMARY KEY CLUSTERED (Bovin)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Returns without writing when the animal already exists. There is no update path, so
      // correcting a stored animal needs a direct UPDATE on CL_BOVIN.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_BOVIN
       @Bovin varchar(12),
       @Race char(2),
       @DaNais varchar(10),
       @NomBovi varchar(10),
       @NuTrav varchar(4),
       @Sexe char(1)
AS
BEGIN

	IF NOT EXISTS (SELECT * FROM belterex.CL_BOVIN WHERE Bovin=@Bovin)
    BEGIN

     INSERT INTO belterex.CL_BOVIN
           (Bovin,
            Race,
            DaNais,
            NomBovi,
            NuTrav,
            Sexe)
     VALUES
           (@Bovin,
            @Race,
            CONVERT(date, @DaNais, 102),
            @NomBovi,
            @NuTrav,
            @Sexe);

    END

END");

      // CL_BOVIN rows are narrow, so the larger 5000-row batches with a notification every 25000
      // rows are used.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_BOVIN;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_BOVIN;",
        DestinationTableName = "belterex.CL_BOVIN",
        BatchSize = 5000,
        NotifyAfter = 25000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    private void Create_CL_ECHANGE()
    {
      // NUMERO_CONTROLEUR is char(3), the same width as SectCL in CL_ECHANGE_HISTO, and
      // V_CL_ECHANGE exposes it under the name SectCL.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_ECHANGE (
  NUMEUL char(13) COLLATE French_CI_AS NOT NULL,
  DATE_CONTROLE date NOT NULL,
  DATE_TRAIT_SIG date NULL,
  DATE_CHGT_LIST_PESEE date NULL,
  DATE_CHGT_LABO date NULL,
  DATE_ANALYSE_LABO date NULL,
  NUMERO_CONTROLEUR char(3) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  NumMicro varchar(3) COLLATE French_CI_AS NULL,
  Origine varchar(1) COLLATE French_CI_AS NULL,
  CONSTRAINT CL_ECHANGE_pk PRIMARY KEY CLUSTERED (NUMEUL, DATE_CONTROLE)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // The four indexes mirror those on CL_ECHANGE_HISTO, with NUMERO_CONTROLEUR in place of
      // SectCL.
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE", "CL_ECHANGE_idx", "NUMERO_CONTROLEUR");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE", "CL_ECHANGE_idx2", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE", "CL_ECHANGE_idx3", "NumMicro");
      this.EnqueueCreateIndex("belterex", "CL_ECHANGE", "CL_ECHANGE_idx4", "Origine");

      // Inserts or updates on (NUMEUL, DATE_CONTROLE), with the row count deciding which. The
      // UPDATE rewrites the four processing dates, NUMERO_CONTROLEUR, NumMicro and Origine. It
      // leaves Cheptel and Departement alone because they depend only on the UL in the key. A NULL
      // date parameter overwrites a stored date with NULL.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_ECHANGE
       @UL char(13),
       @Date_Controle varchar(10),
       @Date_Trait_SIG varchar(10),
       @Date_Chgt_List_Pesee varchar(10),
       @Date_Chgt_Labo varchar(10),
       @Date_Analyse_Labo varchar(10),
       @SectCL char(3),
       @NumMicro varchar(3),
       @Origine varchar(1)
AS
BEGIN

     -- Recheche si la clé primaire (NUMEUL + DATE_CONTROLE) existe
     DECLARE @NbLigne int;
     SET @NbLigne = (SELECT Count(*)
                    FROM belterex.CL_ECHANGE
                    WHERE ((NUMEUL=@UL) AND (DATE_CONTROLE=CONVERT(date, @Date_Controle, 102))));


     -- INSERT ou UPDATE en fonction de @NbLigne
     IF (@NbLigne=0)
       BEGIN
            INSERT INTO belterex.CL_ECHANGE
                   (NUMEUL,
                    DATE_CONTROLE,
                    DATE_TRAIT_SIG,
                    DATE_CHGT_LIST_PESEE,
                    DATE_CHGT_LABO,
                    DATE_ANALYSE_LABO,
                    NUMERO_CONTROLEUR,
                    Cheptel,
                    Departement,
                    NumMicro,
                    Origine)
            VALUES
                   (@UL,
                    CONVERT(date, @Date_Controle, 102),
                    CONVERT(date, @Date_Trait_SIG, 102),
                    CONVERT(date, @Date_Chgt_List_Pesee, 102),
                    CONVERT(date, @Date_Chgt_Labo, 102),
                    CONVERT(date, @Date_Analyse_Labo, 102),
                    @SectCL,
                    LEFT(@UL, 8),
                    LEFT(@UL, 2),
                    @NumMicro,
                    @Origine);
       END
     ELSE
       BEGIN
            UPDATE belterex.CL_ECHANGE
            SET    DATE_TRAIT_SIG=CONVERT(date, @Date_Trait_SIG, 102),
                   DATE_CHGT_LIST_PESEE=CONVERT(date, @Date_Chgt_List_Pesee, 102),
                   DATE_CHGT_LABO=CONVERT(date, @Date_Chgt_Labo, 102),
                   DATE_ANALYSE_LABO=CONVERT(date, @Date_Analyse_Labo, 102),
                   NUMERO_CONTROLEUR=@SectCL,
                   NumMicro=@NumMicro,
                   Origine=@Origine
            WHERE ((NUMEUL=@UL) AND (DATE_CONTROLE=CONVERT(date, @Date_Controle, 102)));
       END;

END");

      // 2500 rows per batch with a notification every 10000 rows.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_ECHANGE;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_ECHANGE;",
        DestinationTableName = "belterex.CL_ECHANGE",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_PATHO as a heap with no primary key, so both the loader and the bulk copy accept
    /// duplicate rows. The six nonclustered indexes are the only access paths other than a full
    /// scan.
    /// </summary>
    private void Create_CL_PATHO()
    {
      // DaColEv is an int, not a date, and is stored as passed. The four LO* flags are nullable
      // bits.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_PATHO (
  Bovin varchar(12) COLLATE French_CI_AS NOT NULL,
  CodOriCol char(1) COLLATE French_CI_AS NOT NULL,
  CodRace char(2) COLLATE French_CI_AS NOT NULL,
  DaColEv int NULL,
  DaEv date NOT NULL,
  DaNais date NOT NULL,
  TypeEnr char(2) COLLATE French_CI_AS NOT NULL,
  MoTrait1 varchar(7) COLLATE French_CI_AS NULL,
  LibMot1 varchar(50) COLLATE French_CI_AS NULL,
  MoTrait2 varchar(7) COLLATE French_CI_AS NULL,
  LibMot2 varchar(50) COLLATE French_CI_AS NULL,
  Comm varchar(250) COLLATE French_CI_AS NULL,
  LOANTG bit NULL,
  LOANTD bit NULL,
  LOPOSG bit NULL,
  LOPOSD bit NULL,
  Nom varchar(10) COLLATE French_CI_AS NULL,
  PayBovin char(2) COLLATE French_CI_AS NOT NULL,
  PaysUL char(2) COLLATE French_CI_AS NOT NULL,
  Sect char(3) COLLATE French_CI_AS NOT NULL,
  UL char(13) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL
)
ON [PRIMARY]");

      // The column list is passed as text, which builds a two-column index with PayBovin first. A
      // lookup by Bovin alone cannot seek on it.
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx", "PayBovin, Bovin");
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx2", "DaEv");
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx3", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx4", "Departement");
      // MoTrait1 and MoTrait2 are indexed separately, and they are also the grouping keys of
      // V_CL_PATHO_TYPE.
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx5", "MoTrait1");
      this.EnqueueCreateIndex("belterex", "CL_PATHO", "CL_PATHO_idx6", "MoTrait2");

      // Unlike the other loaders, this one receives DaEv and DaNais as datetime and stores them
      // without CONVERT, so no style-102 parsing happens here. Narrowing datetime to the date
      // columns drops any time of day. Cheptel and Departement come from @UL, while PaysUL and
      // PayBovin are stored as passed.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_PATHO
       @Bovin varchar(12),
       @CodOriCol char(1),
       @CodRace char(2),
       @DaColEv int,
       @DaEv datetime,
       @DaNais datetime,
       @TypeEnr char(2),
       @MoTrait1 varchar(7),
       @LibMot1 varchar(50),
       @MoTrait2 varchar(7),
       @LibMot2 varchar(50),
       @Comm varchar(250),
       @LOANTG bit,
       @LOANTD bit,
       @LOPOSG bit,
       @LOPOSD bit,
       @Nom varchar(10),
       @PayBovin char(2),
       @PaysUL char(2),
       @Sect char(3),
       @UL char(13)
AS
BEGIN

     INSERT INTO belterex.CL_PATHO
           (Bovin,
            CodOriCol,
            CodRace,
            DaColEv,
            DaEv,
            DaNais,
            TypeEnr,
            MoTrait1,
            LibMot1,
            MoTrait2,
            LibMot2,
            Comm,
            LOANTG,
            LOANTD,
            LOPOSG,
            LOPOSD,
            Nom,
            PayBovin,
            PaysUL,
            Sect,
            UL,
            Cheptel,
            Departement)
     VALUES
           (@Bovin,
            @CodOriCol,
            @CodRace,
            @DaColEv,
            @DaEv,
            @DaNais,
            @TypeEnr,
            @MoTrait1,
            @LibMot1,
            @MoTrait2,
            @LibMot2,
            @Comm,
            @LOANTG,
            @LOANTD,
            @LOPOSG,
            @LOPOSD,
            @Nom,
            @PayBovin,
            @PaysUL,
            @Sect,
            @UL,
            LEFT(@UL, 8),
            LEFT(@UL, 2));

END");

      // 2500 rows per batch with a notification every 10000 rows. Since CL_PATHO has no key, rows
      // already present in the destination would not stop the copy.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_PATHO;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_PATHO;",
        DestinationTableName = "belterex.CL_PATHO",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_LAITERIE, keyed by (Cheptel, NumMois). UL is not in the key, so two ULs sharing
    /// their first eight characters cannot both have a row for the same month.
    /// </summary>
    private void Create_CL_LAITERIE()
    {
      // NumMois is char(6). Cryo holds at most 9.999, TB and TP at most 99.99, and PxBase and
      // PxReel at most 999.999.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_LAITERIE (
  Buty smallint NULL,
  Cell smallint NULL,
  CodeLaiterie varchar(2) COLLATE French_CI_AS NULL,
  LaiTot int NULL,
  UL char(13) COLLATE French_CI_AS NOT NULL,
  NumMois char(6) COLLATE French_CI_AS NOT NULL,
  PxBase decimal(6, 3) NULL,
  PxReel decimal(6, 3) NULL,
  SectCL char(3) COLLATE French_CI_AS NOT NULL,
  TB decimal(4, 2) NULL,
  TOTAL int NULL,
  TP decimal(4, 2) NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  Departement char(2) COLLATE French_CI_AS NOT NULL,
  LaitTrans int NULL,
  VenteDir int NULL,
  AutoConso int NULL,
  LaitVeaux int NULL,
  Germes int NULL,
  Cryo decimal(4, 3) NULL,
  ASAP tinyint NULL,
  CONSTRAINT CL_LAITERIE_pk PRIMARY KEY CLUSTERED (Cheptel, NumMois)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // Every parameter is varchar(255) and is converted implicitly to its column type on INSERT.
      // A value that does not convert, or text longer than its column, makes the call fail. Before
      // that, Cryo is cleaned: '-' or blank becomes NULL, and '-0.000' or '-0' becomes '0'. The
      // blank test also matches an empty string, because SQL Server ignores trailing spaces when
      // comparing. A plain INSERT, so a repeated Cheptel and NumMois fails on the key.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_LAITERIE
     @Buty varchar(255),
     @Cell varchar(255),
     @CodeLaiterie varchar(255),
     @LaiTot varchar(255),
     @UL varchar(255),
     @NumMois varchar(255),
     @PxBase varchar(255),
     @PxReel varchar(255),
     @SectCL varchar(255),
     @TB varchar(255),
     @TOTAL varchar(255),
     @TP varchar(255),
     @LaitTrans varchar(255),
     @VenteDir varchar(255),
     @AutoConso varchar(255),
     @LaitVeaux varchar(255),
     @Germes varchar(255),
     @Cryo varchar(255),
     @ASAP varchar(255)
AS
BEGIN

 	 IF (@Cryo='-') SET @Cryo=NULL;
     IF (@Cryo=' ') SET @Cryo=NULL;
     IF (@Cryo='-0.000') SET @Cryo='0';
     IF (@Cryo='-0') SET @Cryo='0';

     INSERT INTO belterex.CL_LAITERIE
     	(Buty,
    	 Cell,
    	 CodeLaiterie,
    	 LaiTot,
    	 UL,
    	 NumMois,
    	 PxBase,
         PxReel,
    	 SectCL,
    	 TB,
    	 TOTAL,
    	 TP,
    	 Cheptel,
    	 Departement,
         LaitTrans,
         VenteDir,
         AutoConso,
         LaitVeaux,
         Germes,
         Cryo,
         ASAP)
     VALUES
     	(@Buty,
    	 @Cell,
    	 @CodeLaiterie,
    	 @LaiTot,
    	 @UL,
    	 @NumMois,
    	 @PxBase,
         @PxReel,
    	 @SectCL,
    	 @TB,
    	 @TOTAL,
    	 @TP,
    	 LEFT(@UL, 8),
    	 LEFT(@UL, 2),
         @LaitTrans,
         @VenteDir,
         @AutoConso,
         @LaitVeaux,
         @Germes,
         @Cryo,
         @ASAP);

END");

      // Uses the 2500 rows per batch and every-10000-rows notification of the other tables copied
      // in smaller batches.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_LAITERIE;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_LAITERIE;",
        DestinationTableName = "belterex.CL_LAITERIE",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_CPTE_RENDU, keyed by (DaCtleUL, SectCL, UL). sp_SPGLAF_CL_Ecarts reads it to find
    /// the controls that still need a placeholder row in CL_CPTE_RENDU_TYPE.
    /// </summary>
    private void Create_CL_CPTE_RENDU()
    {
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_CPTE_RENDU (
  DaCtleUL date NOT NULL,
  SectCL varchar(5) COLLATE French_CI_AS NOT NULL,
  UL varchar(13) COLLATE French_CI_AS NOT NULL,
  NbLignes int NOT NULL,
  Cheptel varchar(8) COLLATE French_CI_AS NOT NULL,
  Departement varchar(2) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CL_CPTE_RENDU_pk PRIMARY KEY CLUSTERED (DaCtleUL, SectCL, UL)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // The clustered key starts with DaCtleUL, so these two indexes serve lookups by herd or
      // department prefix.
      this.EnqueueCreateIndex("belterex", "CL_CPTE_RENDU", "CL_CPTE_RENDU_idx", "Cheptel");
      this.EnqueueCreateIndex("belterex", "CL_CPTE_RENDU", "CL_CPTE_RENDU_idx2", "Departement");

      // A plain INSERT of one row, with NbLignes stored as passed and DaCtleUL converted from
      // yyyy.mm.dd text. A repeated (date, SectCL, UL) fails on the key.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_CPTE_RENDU_Aggrege
      @DaCtleUL varchar(10),
      @SectCL varchar(5),
      @UL varchar(13),
      @NbLignes int
AS
BEGIN

     INSERT INTO belterex.CL_CPTE_RENDU
           (DaCtleUL,
            SectCL ,
            UL,
            NbLignes,
            Cheptel,
            Departement)
     VALUES
           (CONVERT(date, @DaCtleUL, 102),
            @SectCL,
            @UL,
            @NbLignes,
            LEFT(@UL, 8),
            LEFT(@UL, 2))

END");

      // 2500 rows per batch with a notification every 10000 rows.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_CPTE_RENDU;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_CPTE_RENDU;",
        DestinationTableName = "belterex.CL_CPTE_RENDU",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Sets up CL_CPTE_RENDU_TYPE, its loader, and sp_SPGLAF_CL_Ecarts. That procedure first
    /// rebuilds its placeholder rows in this table. It deletes every row with CodeOption 'XX', then
    /// inserts one for each distinct (UL, DaCtleUL, Cheptel) in CL_CPTE_RENDU that has no
    /// CL_CPTE_RENDU_TYPE row of any code for that UL and date. Running it again yields the same
    /// set of 'XX' rows.
    /// </summary>
    private void Create_CL_CPTE_RENDU_TYPE()
    {
      // CodeOption is varchar(2) so that the two-character 'XX' placeholder fits next to codes of
      // one character.
      this.EnqueueWithInfo(@"CREATE TABLE belterex.CL_CPTE_RENDU_TYPE (
  UL char(13) COLLATE French_CI_AS NOT NULL,
  DaCtleUL date NOT NULL,
  CodeOption varchar(2) COLLATE French_CI_AS NOT NULL,
  LibelOption varchar(50) COLLATE French_CI_AS NOT NULL,
  Cheptel char(8) COLLATE French_CI_AS NOT NULL,
  CONSTRAINT CL_CPTE_RENDU_TYPE_pk PRIMARY KEY CLUSTERED (UL, DaCtleUL, CodeOption)
    WITH (
      PAD_INDEX = OFF, IGNORE_DUP_KEY = OFF, STATISTICS_NORECOMPUTE = OFF,
      ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)
)
ON [PRIMARY]");

      // @CodeOption is char(1), so this loader stores a single character. A longer argument is cut
      // to its first character when it is assigned to the parameter, and the 'XX' rows come only
      // from sp_SPGLAF_CL_Ecarts. A plain INSERT, so a repeated (UL, date, code) fails on the key.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPTBCH_V_CL_CPTE_RENDU_TYPE
       @UL char(13),
       @DaCtleUL varchar(10),
       @CodeOption char(1),
       @LibelOption varchar(50)
AS
BEGIN

     INSERT INTO belterex.CL_CPTE_RENDU_TYPE
         (UL,
          DaCtleUL,
          CodeOption,
          LibelOption,
          Cheptel)
     VALUES
         (@UL,
          CONVERT(date, @DaCtleUL, 102),
          @CodeOption,
          @LibelOption,
          LEFT(@UL, 8));

END");

      // After the 'XX' rebuild, clears Ecart_PCon and Ecart_SigCon on every CL_REFLET row. It then
      // walks only those CL_ECHANGE_HISTO rows from a fixed cutoff onward that have a CL_REFLET
      // row with the same UL and control date. DtConseil is the earliest CL_CPTE_RENDU_TYPE date
      // on or after the control with CodeOption 'C' or 'XX'. Ecart_PCon is the day count from the
      // control to DtConseil and becomes NULL above 28. Ecart_SigCon counts days from
      // Date_Trait_SIG and has no cap. Example: control day 0, SIG day 3, conseil day 10 gives 10
      // and 7; conseil day 30 gives NULL and 27. With no DtConseil, both stay NULL.
      this.EnqueueWithInfo(@"CREATE PROCEDURE belterex.sp_SPGLAF_CL_Ecarts
AS
BEGIN

  /* Correction bug de la vue CL_CPTE_RENDU_TYPE */

  -- Effacement des lignes de type 'XX'
  DELETE FROM belterex.CL_CPTE_RENDU_TYPE
  WHERE CodeOption='XX';

  -- Rajout des lignes 'XX' pour pallier au bug de la vue
  INSERT INTO belterex.CL_CPTE_RENDU_TYPE (UL, DaCtleUL, CodeOption, LibelOption, Cheptel)
  SELECT crAbs.UL,
         crAbs.DaCtleUL,
         'XX' AS CodeOption,
         '** Correctif CL Alsace **' AS LibelOption,
         crAbs.Cheptel
  FROM (SELECT cr.*
        FROM (SELECT DISTINCT UL, DaCtleUL, Cheptel
              FROM belterex.CL_CPTE_RENDU
             ) AS cr
        LEFT JOIN belterex.CL_CPTE_RENDU_TYPE crt
        ON ((cr.UL = crt.UL) AND (cr.DaCtleUL = crt.DaCtleUL))
        WHERE (crt.UL IS NULL)
       ) AS crAbs;

  /* Fin de la partie Correction de bug */

  -- Effacement des valeurs calculées
  UPDATE belterex.CL_REFLET
  SET Ecart_PCon=NULL, Ecart_SigCon=NULL;

  -- Definition de la table de travail qui sera parcourue
  DECLARE Curseur CURSOR FOR
   SELECT e.UL, e.Date_Controle, e.Date_Trait_SIG
   FROM belterex.CL_ECHANGE_HISTO e INNER JOIN belterex.CL_REFLET rf
   ON (e.UL = rf.UL) AND (e.Date_Controle = rf.DaCtle)
   WHERE e.Date_Controle>='01/09/2012';

  -- DEBUT TRAITEMENT ----------------------
  OPEN Curseur;
  DECLARE @DtConseil datetime;
  DECLARE @Ecart_PCon int;
  DECLARE @Ecart_SigCon int;
  DECLARE @UL char(13);
  DECLARE @DtControle datetime;
  DECLARE @DtTraitSig datetime;

  FETCH NEXT FROM Curseur INTO @UL, @DtControle, @DtTraitSig
  WHILE @@FETCH_STATUS = 0
  BEGIN

    /* Extraction de la date de conseil suivant le passage */
    SET @DtConseil = (SELECT TOP(1) cr.DaCtleUL FROM belterex.CL_CPTE_RENDU_TYPE cr
                      WHERE ((cr.DaCtleUL>=@DtControle) AND (cr.UL=@UL) AND ((cr.CodeOption='C') OR (cr.CodeOption='XX')))
                      ORDER BY cr.DaCtleUL ASC);

    /* Calcul des écarts */
    SET @Ecart_PCon=NULL;
    SET @Ecart_SigCon=NULL;

    SET @Ecart_PCon = DATEDIFF(day, @DtControle, @DtConseil);
    IF (@Ecart_PCon>28) SET @Ecart_PCon=NULL; /* Si plus de 28 jours, ce n'est pas significatif */

    IF (@DtTraitSig IS NOT NULL) SET @Ecart_SigCon = DATEDIFF(day, @DtTraitSig, @DtConseil);

    /* Mise à jour de CL_REFLETS */
    UPDATE belterex.CL_REFLET
    SET Ecart_PCon=@Ecart_PCon, Ecart_SigCon=@Ecart_SigCon
    WHERE ((UL=@UL) AND (DaCtle=@DtControle));

    FETCH NEXT FROM Curseur INTO @UL, @DtControle, @DtTraitSig

  END

  CLOSE Curseur;
  DEALLOCATE Curseur;
  -- FIN TRAITEMENT --------------------------

  /*SELECT UL, DaCtle, Ecart_PCon, Ecart_SigCon
  FROM belterex.CL_REFLET WHERE (Ecart_PCon IS NOT NULL) OR (Ecart_SigCon IS NOT NULL);*/

END");

      // Copies the existing CL_CPTE_RENDU_TYPE rows, which may already contain 'XX' rows, with
      // 2500 rows per batch and a notification every 10000 rows.
      SqlServerQueryBulkCopyParams bulkParams = new SqlServerQueryBulkCopyParams()
      {
        SourceDBId = LordarenDatabases.EdeOld,
        SourceSqlCountCommand = "SELECT COUNT(*) FROM belterex.CL_CPTE_RENDU_TYPE;",
        SourceSqlReaderCommand = "SELECT * FROM belterex.CL_CPTE_RENDU_TYPE;",
        DestinationTableName = "belterex.CL_CPTE_RENDU_TYPE",
        BatchSize = 2500,
        NotifyAfter = 10000,
        TimeOut = 0,
        Options = SqlBulkCopyOptions.Default
      };
      this.EnqueueBulkCopy(bulkParams);
    }

    /// <summary>
    /// Every view except V_CL_PATHO_DETAIL uses SCHEMABINDING. That option requires the two-part
    /// belterex names used here and blocks dropping the referenced tables, or altering columns a
    /// view uses, while the view exists. A later schema change to those tables therefore has to
    /// drop or alter the views first.
    /// </summary>
    private void Create_Views()
    {
      // For each UL, takes the latest DaCtle among its rows whose NbVP is not 0 and joins back to
      // CL_REFLET to return that whole row. A UL whose rows all have NbVP 0 does not appear. For
      // dates with NbVP 12, 15 and then 0, the row with 15 is returned.
      this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CL_DERNIER_REFLET
WITH SCHEMABINDING
AS
  SELECT rfl.UL,
         rfl.Civili,
         rfl.NomPre,
         rfl.Adresse,
         rfl.Adresse2,
         rfl.CPostal,
         rfl.Commune,
         rfl.DaCtle,
         rfl.NivEtA,
         rfl.Baisse,
         rfl.MG12,
         rfl.MP12,
         rfl.CeKgLa,
         rfl.Cell12,
         rfl.CoutCompl,
         rfl.PrixMoyConc,
         rfl.CoefTraiteAT,
         rfl.TotCompl,
         rfl.CoProd,
         rfl.EuroKgLa,
         rfl.GrouAli,
         rfl.GrouProd,
         rfl.LaitAuton,
         rfl.Lait12,
         rfl.LaitTot,
         rfl.LPUFCO,
         rfl.LPUFFG,
         rfl.LaitVT,
         rfl.CellMoyMu,
         rfl.CellMoyPri,
         rfl.CellMoyT,
         rfl.RgMoyLac,
         rfl.MMC,
         rfl.MSU12,
         rfl.NB300T,
         rfl.NB800T,
         rfl.NB300M,
         rfl.NB380M,
         rfl.NB800M,
         rfl.NB300P,
         rfl.NB380P,
         rfl.NB800P,
         rfl.NbL1C1Vel,
         rfl.NbLXC1Vel,
         rfl.NbC1Vel,
         rfl.NbVTMu,
         rfl.NbNC,
         rfl.NbTaries,
         rfl.NbVP,
         rfl.NbVT,
         rfl.NiVePri,
         rfl.NiVeMu,
         rfl.NumMicro,
         rfl.Origine,
         rfl.PC300T,
         rfl.PC800T,
         rfl.PCLI80,
         rfl.PCL1,
         rfl.PrixLait,
         rfl.ProdLaHCon,
         rfl.RaceDom,
         rfl.RappTrait,
         rfl.SectCL,
         rfl.TotLaiPri,
         rfl.Uree,
         rfl.TB12,
         rfl.TBmoy,
         rfl.TBmoyVelPri,
         rfl.CellPriVel,
         rfl.DaCes,
         rfl.DaCrea,
         rfl.TotDurLact,
         rfl.TP12,
         rfl.TPmoy,
         rfl.TPmoyVelPri,
         rfl.PerTraite,
         rfl.ValEnergFour,
         rfl.ZoneCL,
         rfl.EdiReflet,
         rfl.Cheptel,
         rfl.Departement,
         rfl.Ecart_PCon,
         rfl.Ecart_SigCon,
         rfl._3Traites,
         rfl.MonoTraite,
         rfl.NbHeurRobot,
         rfl.ECM
  FROM (SELECT UL,
               MAX(Srq1.DaCtle) AS MaxDaCtle
        FROM (SELECT UL, DaCtle
              FROM belterex.CL_REFLET
              WHERE NbVP<>0) AS Srq1
        GROUP BY UL) AS Srq2
  INNER JOIN belterex.CL_REFLET rfl
  ON ((rfl.UL=Srq2.UL) AND (rfl.DaCtle=Srq2.MaxDaCtle));");

      // Merges both exchange tables under CL_ECHANGE_HISTO's column names, deriving Departement
      // for the history rows from Cheptel. UNION removes rows that are identical in all eleven
      // columns. A control present in both tables with the same values appears once, and twice if
      // any value differs.
      this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CL_ECHANGE
WITH SCHEMABINDING
AS
  SELECT NUMEUL AS UL,
         DATE_CONTROLE AS Date_Controle,
         DATE_TRAIT_SIG AS Date_Trait_SIG,
         DATE_CHGT_LIST_PESEE AS Date_Chgt_List_Pesee,
         DATE_CHGT_LABO AS Date_Chgt_Labo,
         DATE_ANALYSE_LABO AS Date_Analyse_Labo,
         NUMERO_CONTROLEUR AS SectCL,
         NumMicro,
         Origine,
         Cheptel,
         Departement
  FROM belterex.CL_ECHANGE
UNION
  SELECT UL,
         Date_Controle,
         Date_Trait_SIG,
         Date_Chgt_List_Pesee,
         Date_Chgt_Labo,
         Date_Analyse_Labo,
         SectCL,
         NumMicro,
         Origine,
         Cheptel,
         LEFT(Cheptel,2) AS Departement
  FROM belterex.CL_ECHANGE_HISTO;");

      // Returns every CL_REFLET row with the four processing dates from V_CL_ECHANGE for the same
      // UL and control date. The LEFT JOIN keeps reflet rows that have no exchange row, with those
      // dates NULL. A reflet row is repeated once for each matching exchange row.
      this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CL_REFLETS
WITH SCHEMABINDING
AS
  SELECT r.UL,
         r.Civili,
  		 r.NomPre,
         r.Adresse,
         r.Adresse2,
         r.CPostal,
         r.Commune,
         r.DaCtle,
         r.NivEtA,
         r.Baisse,
         r.MG12,
         r.MP12,
         r.CeKgLa,
         r.Cell12,
         r.CoutCompl,
         r.PrixMoyConc,
         r.CoefTraiteAT,
         r.TotCompl,
         r.CoProd,
         r.EuroKgLa,
         r.GrouAli,
         r.GrouProd,
         r.LaitAuton,
         r.Lait12,
         r.LaitTot,
         r.LPUFCO,
         r.LPUFFG,
         r.LaitVT,
         r.CellMoyMu,
         r.CellMoyPri,
         r.CellMoyT,
         r.RgMoyLac,
         r.MMC,
         r.MSU12,
         r.NB300T,
         r.NB800T,
         r.NB300M,
         r.NB380M,
         r.NB800M,
         r.NB300P,
         r.NB380P,
         r.NB800P,
         r.NbL1C1Vel,
         r.NbLXC1Vel,
         r.NbC1Vel,
         r.NbVTMu,
         r.NbNC,
         r.NbTaries,
         r.NbVP,
         r.NbVT,
         r.NiVePri,
         r.NiVeMu,
         r.NumMicro,
         r.Origine,
         r.PC300T,
         r.PC800T,
         r.PCLI80,
         r.PCL1,
         r.PrixLait,
         r.ProdLaHCon,
         r.RaceDom,
         r.RappTrait,
         r.SectCL,
         r.TotLaiPri,
         r.Uree,
         r.TB12,
         r.TBmoy,
         r.TBmoyVelPri,
         r.CellPriVel,
         r.DaCes,
         r.DaCrea,
         r.TotDurLact,
         r.TP12,
         r.TPmoy,
         r.TPmoyVelPri,
         r.PerTraite,
         r.ValEnergFour,
         r.ZoneCL,
         r.EdiReflet,
         r.Cheptel,
         r.Departement,
         r.Ecart_PCon,
         r.Ecart_SigCon,
         r._3Traites,
         r.MonoTraite,
         r.NbHeurRobot,
         r.ECM,
         ec.Date_Trait_SIG,
         ec.Date_Chgt_List_Pesee,
         ec.Date_Chgt_Labo,
         ec.Date_Analyse_Labo
  FROM belterex.CL_REFLET r
  LEFT JOIN belterex.V_CL_ECHANGE ec
  ON ((r.UL=ec.UL) AND (r.DaCtle=ec.Date_Controle));");

      // Returns the CL_PATHO rows after a fixed event-date cutoff. It uses p.*, which
      // SCHEMABINDING does not allow. The column list is fixed when the view is created, so
      // columns added to CL_PATHO later do not appear until the view is refreshed.
      this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CL_PATHO_DETAIL
AS
  SELECT p.*
  FROM belterex.CL_PATHO p
  WHERE p.DaEv>'01/01/2018';");

      // Counts CL_PATHO rows after the same cutoff for each combination of the two motive codes
      // and labels. TOP(10000) is what permits ORDER BY inside a view. SQL Server does not
      // guarantee that order to queries reading the view, which need their own ORDER BY, and
      // groups beyond the 10000th are not returned.
      this.EnqueueWithInfo(@"CREATE VIEW belterex.V_CL_PATHO_TYPE
WITH SCHEMABINDING
AS
  SELECT TOP(10000)
  	     p.MoTrait1,
         p.LibMot1,
  	     p.MoTrait2,
         p.LibMot2,
         COUNT(*) AS NbPatho
  FROM belterex.CL_PATHO p
  WHERE p.DaEv>'01/01/2018'
  GROUP BY p.MoTrait1, p.LibMot1, p.MoTrait2, p.LibMot2
  ORDER BY p.MoTrait1, p.MoTrait2;");

    }
  }
}
