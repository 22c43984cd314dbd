/*
 * Enums naming a table-change notification action and a table-creation outcome.
 */
using System.Linq.Expressions;

namespace SQLite
{
    public enum NotifyTableChangedAction
    {
        Insert,
        Update,
        Delete
    }

    public enum CreateTableResult
    {
        Created,
        Migrated
    }
}
