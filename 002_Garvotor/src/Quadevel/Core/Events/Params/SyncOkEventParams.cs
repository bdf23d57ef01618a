/*
 * Parameters for a successful sync: the last sync time as formatted text plus a constant "Yes"
 * flag.
 */
namespace Quadevel.Core.Events.Params
{
    public class SyncOkEventParams
    {
        private const string DateFormat = "[hh:mm:ss dd/MM/yyyy]";
        private readonly string lastDate;
        private const string YES = "Yes";

        private SyncOkEventParams(string lastDate)
        {
            this.lastDate = lastDate;
        }

        public static SyncOkEventParams GetSyncOkEventParams(long date)
        {
            // ToString without a culture uses the current culture, so '/' becomes that culture's
            // date separator, while the brackets are copied as literal text.
            return new SyncOkEventParams(date.ConvertToDateTime().ToString(DateFormat));
        }

        public string GetLastDateProperty()
        {
            return lastDate;
        }

        public string GetSyncOkProperty()
        {
            return YES;
        }

        public override string ToString()
        {
            return string.Format("[SyncOkEventParams lastDate='{0}']", lastDate);
        }
    }
}
