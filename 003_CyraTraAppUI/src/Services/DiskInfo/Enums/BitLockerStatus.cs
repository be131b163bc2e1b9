/*
 * BitLocker states, where not-encrypted and unsupported share one member that is separate from
 * Unknown.
 */
namespace CyraTra.AppUI.Services.DiskInfo.Enums
{
    /// <summary>
    /// BitLocker状態
    /// </summary>
    public enum BitLockerStatus
    {
        NotEncryptedOrUnsupported,
        EncryptedUnlocked,
        EncryptedLocked,
        Unknown
    }
}
