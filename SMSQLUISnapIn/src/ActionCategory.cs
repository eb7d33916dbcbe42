using System;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The groups of console actions. A node or view asks the server node for the actions of one
    /// category; the restore view combines categories to say which actions its selection allows.
    /// </summary>
    [Flags]
    public enum ActionCategory
    {
        ActionCategoryUnknown = 0,
        ActionCategoryBackup = 0x1,
        ActionCategoryRestore = 0x2,
        // Restoring a backup's data offers the Restore and Reseed actions, so it carries their bit.
        ActionCategoryRestoreData = ActionCategoryRestore | 0x4,
        ActionCategoryRestoreEnum = 0x8,
        ActionCategoryClone = 0x10,
        ActionCategoryDelete = 0x20,
        ActionCategoryMntAttach = 0x40,
        ActionCategoryChangeGroup = 0x80,
        ActionCategoryJobs = 0x100,
        ActionCategoryReport = 0x200
    }
}
