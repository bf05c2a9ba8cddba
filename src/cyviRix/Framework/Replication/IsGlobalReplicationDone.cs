namespace cyviRix.Framework.Replication
{
    /// <summary>Server task: true once the cached database has finished one global replication cycle.</summary>
    public class IsGlobalReplicationDone
    {
    }
}
