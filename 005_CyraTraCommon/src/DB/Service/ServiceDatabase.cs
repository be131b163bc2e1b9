using log4net;
using Microsoft.Data.Sqlite;
using CyraTra.Common.Sqlite;

namespace CyraTra.Common.DB.Service
{
  /// <summary>
  /// The service's own database, in the folder given to the constructor (the service's base
  /// directory). Its tables are the row classes of this namespace.
  /// </summary>
  public class ServiceDatabase : Database
  {
    public const string DataSourceFileName = "database.db";
    private static readonly ILog logger = LogManager.GetLogger(typeof(ServiceDatabase));
    private const long CurrentVersion = 1;

    public ServiceDatabase(string dataSourceFolder) : base(Path.Combine(dataSourceFolder, DataSourceFileName)) { }

    public override long Version => CurrentVersion;

    private static TableRowData[] Tables() => new TableRowData[]
    {
      new Config(), new Directory(), new Extension(), new ExtensionGroup(), new History(),
      new Ga4Backup(), new Ga4BackupTarget(), new Ga4WeeklyStats()
    };

    protected override void OnCreate() => Execute(oldVersion: 0, newVersion: CurrentVersion);

    protected override void OnUpgrade(long oldVersion, long newVersion) => Execute(oldVersion, newVersion);

    protected override void OnDowngrade(long oldVersion, long newVersion) => Execute(oldVersion, newVersion);

    /// <summary>
    /// Crossing version 1 upwards creates the tables and indexes, downwards drops them.
    /// </summary>
    private void Execute(long oldVersion, long newVersion)
    {
      using SqliteConnection conn = CreateConnection();
      using SqliteCommand cmd = conn.CreateCommand();
      foreach (TableRowData table in Tables())
      {
        if (oldVersion < 1 && newVersion >= 1)
        {
          cmd.CommandText += table.GetCreateTableSql() + ";\n";
          foreach (string indexSql in table.GetCreateIndexSql())
          {
            cmd.CommandText += indexSql + ";\n";
          }
        }
        else if (oldVersion >= 1 && newVersion < 1)
        {
          cmd.CommandText += table.GetDropTableSql() + ";\n";
        }
      }
      if (cmd.CommandText.Length > 0)
      {
        logger.Debug("[SQL] " + cmd.CommandText);
        cmd.ExecuteNonQuery();
      }
    }
  }
}
