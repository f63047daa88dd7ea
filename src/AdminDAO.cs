/*
 * Back-office queries over sales: lists orders joined with goods and customers, split by the
 * IsDeal flag, and marks one order as processed. Every method builds a command on the inherited
 * Connection, opens it just for that call and closes it before returning, so calls on one instance
 * must not overlap. Read methods return a DataSet whose table follows the select list's column
 * order.
 */
using System.Data.SqlClient;
using System.Data;

namespace web.Code
{
	public class AdminDAO : DbObject
	{
		public AdminDAO()
		{
		}
		//获得未处理的预订信息
		public DataSet getUndealedBook()
		{
			//要执行的SQL语句
			string SQL = "select SaleId,sale.GoodsId,GoodsName,CustomerName,UserId,SaleDate,Number,TotalPrice,IsDeal from sale,goods,customers where sale.GoodsId = goods.GoodsId and sale.userId = customers.CustomerId and IsDeal = 0";
			// The inner join drops sales whose goods or customer have no matching row; IsDeal = 0
			// keeps only orders not yet processed.
			SqlCommand com = new SqlCommand(SQL,Connection);
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
		//获得已处理的订单信息
		public DataSet getDealedBook()
		{
			//要执行的SQL语句
			string SQL = "select SaleId,sale.GoodsId,GoodsName,CustomerName,UserId,SaleDate,Number,TotalPrice,IsDeal from sale,goods,customers where sale.GoodsId = goods.GoodsId and sale.userId = customers.CustomerId and IsDeal = 1";
			// Same query as getUndealedBook but with IsDeal = 1, so the two lists never share a
			// row.
			SqlCommand com = new SqlCommand(SQL,Connection);
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
		//处理订单
		public int DealBook(int saleId)
		{
			int result = 0;
			//要执行的SQL语句
			string SQL = "update sale set IsDeal= 1 where SaleId = @saleId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			// The id goes in as a typed Int parameter rather than being spliced into the SQL text.
			com.Parameters.Add(new SqlParameter("@saleId", SqlDbType.Int)).Value = saleId;
			Connection.Open();
			// Rows updated: 1 for an existing SaleId, 0 when no sale has that id; an order that
			// was already processed still counts as 1, since the update has no IsDeal condition.
			result = com.ExecuteNonQuery();
			Connection.Close();
			return result;
		}
		//获得销售统计
		public DataSet TodaySale()
		{
			//要执行的SQL语句
			string SQL = "select SaleId,sale.GoodsId,GoodsName,CustomerName,UserId,SaleDate,Number,TotalPrice,IsDeal from sale,goods,customers where sale.GoodsId = goods.GoodsId and sale.userId = customers.CustomerId";
			// Only the join conditions filter here, so the set holds every joined sale, processed
			// or not.
			SqlCommand com = new SqlCommand(SQL,Connection);
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
		//获得销售统计
		public DataSet MonthSale()
		{
			//要执行的SQL语句
			string SQL = "select SaleId,sale.GoodsId,GoodsName,CustomerName,UserId,SaleDate,Number,TotalPrice,IsDeal from sale,goods,customers where sale.GoodsId = goods.GoodsId and sale.userId = customers.CustomerId";
			// Same SQL as TodaySale, so both methods return identical rows.
			SqlCommand com = new SqlCommand(SQL,Connection);
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
	}
}
