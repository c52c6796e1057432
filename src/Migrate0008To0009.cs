using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;

namespace Lordaren.Belterex.Data.Migrations;

using GallaTor.Core;
using GallaTor.Data;
using System;

/// <summary>
/// Links the livestock database to this one: a synonym in the remote schema plus a procedure that
/// calls through it.
/// </summary>
internal class Migrate0008To0009 : BaseSqlServerDapperUpdater
{
  /// <summary>
  /// initialise une nouvelle instance de la classe <see cref="Migrate0008To0009"/>
  /// </summary>
  /// <param name="serviceProvider">liste des services disponibles </param>
  public Migrate0008To0009(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
  {
    // Declares the Elevage database as a required neighbour, with the value 10.
    this.AddNeighborDbRequirement(LordarenDatabases.Elevage, 10);
  }

  /// <inheritdoc />
  protected override void FillSqlCommands()
  {
    // The synonym is queued before the procedure that calls it.
    this.Create_Remotes();
    this.Create_Procedures();
  }

  /// <summary>
  /// création du synonyme sur la base élevage
  /// </summary>
  private void Create_Remotes()
  {
    var elevageDatabaseName = this.DBStore.DatabaseName(LordarenDatabases.Elevage);
    // The database name is looked up at run time rather than written into the SQL, so the synonym
    // follows however the Elevage database is named here.
    this.EnqueueCreateSynonym("remote", elevageDatabaseName, "cl", "sp_Reload_CL_BILAN_ACTIVITE");
  }

  private void Create_Procedures()
  {
    // The procedure only forwards to the remote reload. Newlines keep the stored definition
    // readable.
    this.EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPGLAF_CL_ACTIVITE" + Environment.NewLine + "AS" + Environment.NewLine + "BEGIN" + Environment.NewLine + Environment.NewLine + "  /* Rechargement de la table des bilans d'activité CL */" + Environment.NewLine + "  EXEC remote.cl_sp_Reload_CL_BILAN_ACTIVITE;" + Environment.NewLine + Environment.NewLine + "END");
  }
}
