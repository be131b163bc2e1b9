/*
 * Creates, finds and deletes Volume Shadow Copy snapshots on the local machine through the CIM
 * class Win32_ShadowCopy. CreateSnapshot calls the class's Create method, then finds the new
 * instance through FindSnapshot to build a VssSnapshot. DeleteSnapshot removes instances by ID
 * with a WQL query. Each call opens and disposes its own local CimSession, so the class holds no
 * state.
 */
using Microsoft.Management.Infrastructure;

namespace CyraTra.Common.Vss
{
    //	VSSインスタンス（シャドウコピーで作成された記憶装置）を管理するクラス
    public class VssManager
    {
        private const string Namespace = @"root\cimv2";
        private const string ClassName = "Win32_ShadowCopy";

        public VssManager()
        {
        }

        /// <summary>
        /// CIMを使用してVSSインスタンス（シャドウコピーで作成された記憶装置）を作成するメソッド
        /// </summary>
        /// <param name="volumnName">ボリューム名を指定します</param>
        /// <returns>作成した結果</returns>
        /// <exception cref="Exception"></exception>
        public VssSnapshot CreateSnapshot(string volumnName)
        {
            // Win32_ShadowCopy.Create takes the volume with a trailing backslash, so "C:" becomes
            // "C:\".
            if (!volumnName.EndsWith(@"\"))
            {
                volumnName = volumnName + @"\";
            }

            using CimSession session = CimSession.Create(null);
            using CimMethodParametersCollection inParams = new CimMethodParametersCollection();
            inParams.Add(CimMethodParameter.Create("Volume", volumnName, Microsoft.Management.Infrastructure.CimType.String, CimFlags.In));
            inParams.Add(CimMethodParameter.Create("Context", "ClientAccessible", Microsoft.Management.Infrastructure.CimType.String, CimFlags.In));
            using CimMethodResult result = session.InvokeMethod(Namespace, ClassName, "Create", inParams);
            uint returnValue = Convert.ToUInt32(result.ReturnValue.Value);
            // Any non-zero return code from Create is thrown as an exception carrying that code,
            // and no snapshot lookup is attempted.
            if (returnValue != 0)
            {
                throw new Exception($"シャドウコピー失敗。エラーコード: {returnValue}");
            }
            // ShadowID is read as a string, and its braces are stripped before it is parsed into a
            // Guid and searched for among all snapshots.
            string? sDeviceId = result.OutParameters["ShadowID"]?.Value?.ToString();
            VssSnapshot snapshot = FindSnapshot(new Guid(sDeviceId!.Replace("{", "").Replace("}", "")))!;
            return snapshot;
        }

        /// <summary>
        /// CIMを使用してVSSインスタンス（シャドウコピーで作成された記憶装置）を検索するメソッド
        /// </summary>
        /// <param name="snapshotId">スナップショットID</param>
        public VssSnapshot? FindSnapshot(Guid snapshotId)
        {
            using CimSession session = CimSession.Create(null);
            var snapshots = session.EnumerateInstances(Namespace, ClassName);
            foreach (var snapshot in snapshots)
            {
                try
                {
                    var guid = snapshot.CimInstanceProperties["ID"]?.Value;
                    var device = snapshot.CimInstanceProperties["DeviceObject"]?.Value;
                    var date = snapshot.CimInstanceProperties["InstallDate"]?.Value;

                    // Guid.ToString() gives lowercase digits, so the id is upper-cased to match
                    // the ID text. Contains lets the braces around the stored ID pass.
                    if (guid!.ToString()!.Contains(snapshotId.ToString().ToUpper()))
                    {
                        // VssSnapshot copies ID and DeviceObject in its constructor, before the
                        // finally block disposes the instance.
                        return new VssSnapshot(snapshot.CimInstanceProperties);
                    }
                }
                finally
                {
                    // Each enumerated instance is disposed after its values are read, including
                    // the one that matched.
                    snapshot.Dispose();
                }
            }
            return null;
        }

        /// <summary>
        /// CIMを使用してVSSインスタンス（シャドウコピーで作成された記憶装置）を削除するメソッド
        /// </summary>
        /// <param name="snapshotId">スナップショットID</param>
        public void DeleteSnapshot(Guid snapshotId)
        {
            using CimSession session = CimSession.Create(null);
            // The tripled braces in the interpolated string produce literal braces, giving WHERE
            // ID = '{GUID in upper case}'.
            string query = $"SELECT * FROM {ClassName} WHERE ID = '{{{snapshotId.ToString().ToUpper()}}}'";
            var results = session.QueryInstances(Namespace, "WQL", query);
            foreach (var result in results)
            {
                try
                {
                    // Each instance the query returns is deleted; a GUID with no match deletes
                    // nothing and raises no error.
                    session.DeleteInstance(Namespace, result);
                }
                finally
                {
                    result.Dispose();
                }
            }
        }

    }
}
