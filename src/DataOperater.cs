/*
 * Helpers that bind a command to the inherited Connection and copy at most ten result rows into a
 * three-column in-memory table, returned as a DataView.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace web.Code
{
	public class DataOperater:DbObject
	{
		public DataOperater()
		{
		}
		public SqlCommand newCommand(string comStr)
		
		{
			SqlCommand com=new SqlCommand(comStr,Connection);
			return com;
		}
		public ICollection CreateDataSource(SqlCommand com)
		{
			//内存数据集
			DataTable table=new DataTable();
			//列集合对象
			table.Columns.Add(new DataColumn("Title",typeof(string)));
			table.Columns.Add(new DataColumn("AddDate",typeof(DateTime)));
			table.Columns.Add(new DataColumn("LinkId",typeof(string)));
			DataRow row;
			int i=0;
			Connection.Open();
			SqlDataReader sqlReader =com.ExecuteReader();
			//循环读取DataReader里的数据，逐行写入内存数据集
			for(;i<10;i++)
			{
				// Stops early when rows run out: with a 4-row result the fifth Read fails and the
				// table keeps 4 rows; a 25-row result is cut off at 10.
				if(!sqlReader.Read())
					break;
				row =table.NewRow();
				// Values are copied by position, so the query's first three columns must fit
				// Title, a DateTime-convertible value, and LinkId.
				row[0]=sqlReader[0];
				row[1]=sqlReader[1];
				row[2]=sqlReader[2];
				table.Rows.Add(row);
			}
			Connection.Close();
			DataView dataView=new DataView(table);
			return dataView;
		}
	
	}
}
