// Stand-in for the product's application server: one task call as a handler sees it.
using System.Data;

namespace ApplicationServerStandIn
{
    /// <summary>A task call: the server, the login of the calling session (null before authentication) and the arguments.</summary>
    public class TaskCall
    {
        public TaskCall(TaskServer server, string login, object[] args)
        {
            Server = server;
            Login = login;
            Args = args;
        }

        public TaskServer Server { get; private set; }

        public string Login { get; private set; }

        public object[] Args { get; private set; }

        public DataSet Data
        {
            get { return Server.Database.DataSet; }
        }
    }
}
