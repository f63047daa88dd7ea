/*
 * Shopping-cart storage: methods either turn a user name into a customer id through
 * CustomerDAO.getUserId or take ids directly, then read or change rows of the car table and, on
 * purchase, the sale table. Every query opens the inherited Connection and closes it before the
 * next one starts. Buy depends on this, because it calls clearMyCar on the same connection after
 * its own insert.
 */
using System.Data.SqlClient;
using System.Data;

namespace web.Code
{
	public class MyCarDAO:DbObject
	{
		public MyCarDAO()
		{
		}
		public bool checkExistGoods(string userName)
		{
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "select CarId from car where CustomerId = @customerId";
			SqlCommand com=new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = userId;
			try
			{
				Connection.Open();
				SqlDataReader sqlDataReader = com.ExecuteReader();
				// Any cart row for the customer gives true; the catch also turns any query failure
				// into false, so false can mean an error and not only an empty cart.
				if(sqlDataReader.Read())
				return true;
				return false;
			}
			catch 
			{
				return false;
			}
			finally
			{
				Connection.Close();
			}
		}
		public DataSet getMyCar(string userName)
		{
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "select CarId,car.GoodsId,GoodsName,Price,Number,TotalPrice from car,goods where car.GoodsId = goods.GoodsId and CustomerId = @customerId";
			// The inner join with goods means cart rows whose GoodsId has no goods row are not
			// listed.
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = userId;
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
		//从我的购物车中删除商品
		public void deleteGoodsInMyCar(int carId)
		{
			//要执行的SQL语句
			string SQL = "delete car where CarId = @carId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@carId", SqlDbType.Int)).Value = carId;
			Connection.Open();
			com.ExecuteNonQuery();
			Connection.Close();
		}
		//更新所订购的商品的数量
		public void updateGoodsNumber(int carId, int number)
		{
			//要执行的SQL语句
			string SQL = "update car set Number = @number where CarId = @carId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			// The quantity is replaced by number as given; it is not added to the old value.
			com.Parameters.Add(new SqlParameter("@number", SqlDbType.Int)).Value = number;
			com.Parameters.Add(new SqlParameter("@carId", SqlDbType.Int)).Value = carId;
			Connection.Open();
			com.ExecuteNonQuery();
			Connection.Close();
		}
		//检查商品是否已经添加到了订单中
		public bool checkIsExist(int customerId, int goodsId)
		{
			//要执行的SQL语句
			string SQL = "select CarId from car where CustomerId = @customerId and GoodsId = @goodsId";
			SqlCommand com=new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = customerId;
			com.Parameters.Add(new SqlParameter("@goodsId", SqlDbType.Int)).Value = goodsId;
			try
			{
				Connection.Open();
				SqlDataReader sqlReader = com.ExecuteReader();
				// True when the customer already has a cart row for this goods id; errors also
				// give false through the catch.
				if(sqlReader.Read())
				return true;
				return false;
				
			}
			catch 
			{
				return false;
			}
			finally
			{
				Connection.Close();
			}
		}
		//清空购物车
		public void clearMyCar(string userName)
		{
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "delete car where CustomerId = @customerId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = userId;
			Connection.Open();
			// Removes every cart row of the customer; an empty cart simply affects no rows.
			com.ExecuteNonQuery();
			Connection.Close();
		}
		//购买
		public int Buy(string userName)
		{
			int result = 0;
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "insert into sale(GoodsId,UserId,SaleDate,Number,TotalPrice) select GoodsId,CustomerId,BookDate,Number,TotalPrice from car where CustomerId = @customerId";
			// Each cart row is copied into sale as one order line, with BookDate becoming SaleDate
			// and CustomerId becoming UserId; IsDeal is not in the column list.
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = userId;
			Connection.Open();
			// Rows inserted, one per cart row: a cart of three items returns 3.
			result = com.ExecuteNonQuery();
			// The connection must be closed here, because clearMyCar opens the same Connection
			// again, and opening an SqlConnection that is already open throws.
			Connection.Close();
			// Clearing runs only after the copy, since deleting first would leave nothing to
			// insert.
			clearMyCar(userName);//清空购物车
			return result;
		}//获得订单的总金额
		public string getTotalPrice(string userName)
		{
			string totalPrice = null;
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "select sum(TotalPrice) from car where CustomerId = @customerId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@customerId", SqlDbType.Int)).Value = userId;
			Connection.Open();
			// SUM over the customer's cart rows, returned as text; with an empty cart SQL gives
			// NULL, which comes back as DBNull and converts to DBNull's text rather than a number.
			totalPrice = com.ExecuteScalar().ToString();
			Connection.Close();
			return totalPrice;
		}
		//获得我的所有预订信息
		public DataSet getMyBook(string userName)
		{
			CustomerDAO customerDAO = new CustomerDAO();
			int userId = customerDAO.getUserId(userName);
			//要执行的SQL语句
			string SQL = "select sale.GoodsId,GoodsName,SaleDate,IsDeal,Number,TotalPrice from sale,goods where sale.GoodsId = goods.GoodsId and UserId = @userId";
			SqlCommand com = new SqlCommand(SQL,Connection);
			com.Parameters.Add(new SqlParameter("@userId", SqlDbType.Int)).Value = userId;
			DataSet dataSet = new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(com);
			Connection.Open();
			adapter.Fill(dataSet);//将数据填充到dataset
			Connection.Close();
			return dataSet;
		}
	}
}
