namespace CyraTra.Restore.Constants
{
    /// <summary>
    /// The user's answer for a same-name file (SameNameFileEntity.ProcessMethod), and the bucket
    /// of GetRestoreResultManager.GetRestoreTargetFile it goes to: 1 overwrites the destination
    /// with the backup, 3 keeps both under a numbered name. Other answers leave the destination.
    /// </summary>
    public enum SameNameFileProcessMethod
    {
        Overwrite = 1,
        Skip = 3,
    }
}
