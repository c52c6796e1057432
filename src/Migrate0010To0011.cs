using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;
using System;

namespace Lordaren.Belterex.Data.Migrations;

internal class Migrate0010To0011 : BaseSqlServerDapperUpdater
{
  /// <summary>
  /// initialise une nouvelle instance de la classe <see cref="Migrate0010To0011"/>
  /// </summary>
  /// <param name="serviceProvider">liste des services disponibles </param>
  public Migrate0010To0011(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
  {
  }

  /// <inheritdoc />
  protected override void FillSqlCommands()
  {
    // ALTER keeps the procedure's existing permissions, which a drop and re-create would lose. The
    // body is the one step 8 -> 9 creates; it repairs a database whose step 8 -> 9 called
    // remote.stats_sp_Reload_CL_BILAN_ACTIVITE.
    this.EnqueueWithInfo("ALTER PROCEDURE belterex.sp_SPGLAF_CL_ACTIVITE" + Environment.NewLine + "AS" + Environment.NewLine + "BEGIN" + Environment.NewLine + Environment.NewLine + "  /* Rechargement de la table des bilans d'activité CL */" + Environment.NewLine + "  EXEC remote.cl_sp_Reload_CL_BILAN_ACTIVITE;" + Environment.NewLine + Environment.NewLine + "END");

  }
}
