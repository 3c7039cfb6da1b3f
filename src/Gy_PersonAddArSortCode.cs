/*
 * Wraps one archive category code as a one-row Name/Value table named ArSortCode, which the person
 * archive forms add to the DataSets they send to the web service.
 */
using System.Data;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Rs
{
    public class Gy_PersonAddArSortCode
    {
        public Gy_PersonAddArSortCode()
        {
        }

        public System.Data.DataTable  AddArSortCode(string ArSortCode) 
        {
            System.Data.DataTable dt = new System.Data.DataTable("ArSortCode");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            DataRow dr = dt.NewRow();
            dr["Name"]="ArSortCode";
            dr["Value"] = ArSortCode;
            dt.Rows.Add(dr);
            return dt;
        }
    }
}
