/*
 * Sets up access control on the SolriLin database by queuing commands that create a read role and
 * a manage role, grant them rights on the dbo, belterex and remote schemas, then add three
 * database users, each to one role. Order matters: roles must exist before grants, and users
 * before role membership.
 */
using Lordaren.Core.Data;
using GallaTor.Data.SqlServer;
using System;

namespace Lordaren.Belterex.Data.Migrations;

internal class Migrate0009To0010 : BaseSqlServerDapperUpdater
{
  /// <summary>
  /// initialise une nouvelle instance de la classe <see cref="Migrate0009To0010"/>
  /// </summary>
  /// <param name="serviceProvider">liste des services disponibles </param>
  public Migrate0009To0010(IServiceProvider serviceProvider) : base(LordarenDatabases.SolriLin, serviceProvider)
  {
  }

  /// <inheritdoc />
  protected override void FillSqlCommands()
  {
    // Both roles are created first, because the GRANT and ALTER ROLE commands below name them.
    this.Enqueue("CREATE ROLE r_ReadData");
    this.Enqueue("CREATE ROLE r_ManageData");
    this.Enqueue("GRANT SELECT ON SCHEMA::[dbo] TO r_ReadData");
    this.Enqueue("GRANT SELECT ON SCHEMA::[belterex] TO r_ReadData");
    this.Enqueue("GRANT SELECT ON SCHEMA::[remote] TO r_ReadData");
    // r_ManageData gets write and EXECUTE rights on the same three schemas r_ReadData can only
    // read.
    this.Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[dbo] TO r_ManageData");
    this.Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[belterex] TO r_ManageData");
    this.Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[remote] TO r_ManageData");

    // CREATE USER ... FOR LOGIN needs that server login to exist already.
    this.Enqueue("CREATE USER app_manager_user FOR LOGIN [app_manager_user] WITH DEFAULT_SCHEMA = dbo;");
    this.Enqueue("ALTER ROLE r_ManageData ADD MEMBER app_manager_user;");

    this.Enqueue("CREATE USER reader_user_one FOR LOGIN [reader_user_one] WITH DEFAULT_SCHEMA = dbo;");
    this.Enqueue("ALTER ROLE r_ReadData ADD MEMBER reader_user_one;");

    this.Enqueue("CREATE USER reader_user_two FOR LOGIN [reader_user_two] WITH DEFAULT_SCHEMA = dbo;");
    this.Enqueue("ALTER ROLE r_ReadData ADD MEMBER reader_user_two;");
  }
}
