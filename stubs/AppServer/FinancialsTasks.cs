// Stand-in for the product's application server: the write-off of small superbill balances
// (IFinancialsClientEndpoint). Balances are rows of the Superbill table and each write-off a row
// of SuperbillWriteoff. A run holds a lock (a system setting) that a failed run leaves behind
// until it is cleared.
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ApplicationServerStandIn
{
    /// <summary>Writes off the balances up to a limit of the superbills given, one run at a time.</summary>
    public static class FinancialsTasks
    {
        private const string Endpoint = "IFinancialsClientEndpoint";
        private const string Lock = "SuperbillBalanceWriteoffLock";

        public static void Register(TaskServer server)
        {
            EndpointTasks.Ensure(server, "Superbill", ("SuperbillUid", typeof(Guid)), ("Balance", typeof(decimal)));
            EndpointTasks.Ensure(server, "SuperbillWriteoff", ("SuperbillUid", typeof(Guid)), ("Amount", typeof(decimal)), ("UserUid", typeof(Guid)), ("Date", typeof(DateTime)));
            EndpointTasks.On(server, Endpoint, "SuperbillBalanceWriteoff", call =>
            {
                if (!string.IsNullOrEmpty(EndpointTasks.Setting(call, Lock)))
                {
                    throw new InvalidOperationException("A superbill balance write-off started by " + EndpointTasks.Setting(call, Lock) + " has not finished.");
                }
                EndpointTasks.SetSetting(call, Lock, call.Login ?? "the application server");
                JObject writeoff = EndpointTasks.Read(call.Args[0]);
                decimal maximum = (decimal)writeoff["MaximumBalance"];
                int count = 0;
                decimal amount = 0;
                foreach (Guid superbillUid in writeoff["SuperbillUids"].Select(t => (Guid)t))
                {
                    DataRow superbill = EndpointTasks.Find(call, "Superbill", "SuperbillUid", superbillUid);
                    if (superbill == null)
                    {
                        throw new ArgumentException("There is no superbill " + superbillUid + ".");
                    }
                    decimal balance = (decimal)superbill["Balance"];
                    if (balance > 0 && balance <= maximum)
                    {
                        EndpointTasks.Add(call, "SuperbillWriteoff", superbillUid, balance, (Guid)writeoff["UserUid"], DateTime.Now);
                        superbill["Balance"] = 0m;
                        count++;
                        amount += balance;
                    }
                }
                EndpointTasks.SetSetting(call, Lock, "");
                return EndpointTasks.Answer(new { SuperbillCount = count, WrittenOffAmount = amount });
            });
            EndpointTasks.On(server, Endpoint, "ClearSuperbillBalanceWriteoffLock", call =>
            {
                EndpointTasks.SetSetting(call, Lock, "");
                return null;
            });
        }
    }
}
