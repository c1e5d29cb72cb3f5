/*
 * Lazily created singleton table manager for Model rows. It reads the table named UnderseaWorld
 * and keys each row by the ID that Model.Key returns.
 */
namespace DataTable
{
    public class DataTableManager : TableManager<Model>
    {
        private static DataTableManager sInstance = null;

        public static DataTableManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new DataTableManager();
                }
                return sInstance;
            }
        }

        public override string TableName()
        {
            return "UnderseaWorld";
        }

        public override int MakeKey(Model obj)
        {
            return obj.Key();
        }
    }
}
