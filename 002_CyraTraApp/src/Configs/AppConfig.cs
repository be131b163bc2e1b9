/*
 * Keeps the app's key/value settings in one shared instance and loads every t_config row into a
 * dictionary when the instance is first built. Each setting is named by a type that derives from
 * IConfigDefine, and reflection reads that type's ConfigKey constant to get the key. Reads use
 * only the cache. Writes update the cache and upsert the row. Both public methods are synchronized
 * on the instance.
 */
using CyraTra.Common.DB.App;
using System.Runtime.CompilerServices;

namespace CyraTra.App.Configs;

public class AppConfig
{
    public static AppConfig Instance { get; private set; } = new AppConfig();

    Dictionary<string, Config> configs;
    AppDatabase database;

    private AppConfig()
    {
        database = new AppDatabase(ConstValue.AppDbDirectory);
        configs = GetAllConfig();
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public string? GetValue<T>() where T : IConfigDefine
    {
        // Derived types hide the base constant with new const, so GetField on T finds T's own key;
        // for example, AppearanceMode gives appearance_mode.
        string strKey = (string)typeof(T).GetField(nameof(IConfigDefine.ConfigKey))!.GetRawConstantValue()!;

        if (configs.TryGetValue(strKey, out Config? config))
        {
            return config.Value;
        }

        return null;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SetValue<T>(string value) where T : IConfigDefine
    {
        string strKey = (string)typeof(T).GetField(nameof(IConfigDefine.ConfigKey))!.GetRawConstantValue()!;
        if (configs.TryGetValue(strKey, out Config? config))
        {
            // An equal value causes no database write.
            if (config.Value != value)
            {
                config.Value = value;
                UpsertConfig(config);
            }
        }
        else
        {
            config = new Config()
            {
                Key = strKey,
                Value = value
            };
            // The row is written before the key is added, so if the write fails, the cache gets no
            // new entry.
            UpsertConfig(config);
            configs.Add(strKey, config);
        }
    }

    private Dictionary<string, Config> GetAllConfig()
    {
        var dicConfigs = new Dictionary<string, Config>();

        using var connection = database.CreateConnection(Microsoft.Data.Sqlite.SqliteOpenMode.ReadWriteCreate);
        using var command = connection.CreateCommand();

        command.CommandText = $"select * from t_config";

        using var reader = command.ExecuteReader();
        while (reader.Read())
        {
            var model = new Config(reader);
            // The indexer is used instead of Add, so when a key repeats, the last row read is
            // kept.
            dicConfigs[model.Key] = model;
        }

        return dicConfigs;
    }

    private int UpsertConfig(Config config)
    {
        using var connection = database.CreateConnection(Microsoft.Data.Sqlite.SqliteOpenMode.ReadWriteCreate);
        using var command = connection.CreateCommand();

        config.ConfigureInsertCommand(command, true);

        return command.ExecuteNonQuery();
    }
}
