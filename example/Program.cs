/*
 * Runs one customer through the shop end to end: register, log in, add a goods item, put it in the
 * cart twice, buy, print the cart, orders and two home-page lists, then log out. Each DAO is
 * created fresh, so steps pass data only through stored rows and the customer's name or id.
 */
using System;
using System.Data;
using web.Code;

namespace example
{
	/// <summary>
	/// Calls web.Code as a page of the shop would: a customer buys a goods item of the first category.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			CustomerDAO customerDAO = new CustomerDAO();
			CustomerVO customer = new CustomerVO();
			customer.CustomerName = "example";
			customer.PassWord = "secret";
			customer.Email = "example@shop.cn";
			// insertCustomer gives 1 only for a new name; on a later run the name exists, nothing
			// is printed and the existing account is used.
			if(customerDAO.insertCustomer(customer) == 1)
				Console.WriteLine("Registered " + customer.CustomerName);
			int customerId = customerDAO.checkIsExist(customer.CustomerName, customer.PassWord);
			customerDAO.Login(customer.CustomerName);
			Console.WriteLine("Logged in as customer " + customerId + ": " + customerDAO.isLogin(customer.CustomerName));

			GoodsDAO goodsDAO = new GoodsDAO();
			GoodsVO goods = new GoodsVO();
			goods.SubCategoryId = 1;
			goods.GoodsName = "台式机 " + DateTime.Now.ToString("HHmmss");
			goods.Price = "4999";
			goods.Droped_Price = "4599";
			goods.AddDate = DateTime.Now.ToString();
			goods.IsCommend = "1";
			goodsDAO.addGoods(goods);
			DataRowCollection all = goodsDAO.getGoods().Tables[0].Rows;
			// The last row of the full goods list is taken as the item just added.
			int goodsId = (int)all[all.Count - 1]["GoodsId"];
			goodsDAO.inputCar(goodsId, customerId);
			// The second inputCar for the same goods raises that cart line's Number to 2 instead
			// of adding a line.
			goodsDAO.inputCar(goodsId, customerId);

			MyCarDAO myCarDAO = new MyCarDAO();
			Print("Cart", myCarDAO.getMyCar(customer.CustomerName));
			Console.WriteLine("Total: " + myCarDAO.getTotalPrice(customer.CustomerName));
			Console.WriteLine("Bought " + myCarDAO.Buy(customer.CustomerName) + " line(s)");
			Print("Orders", myCarDAO.getMyBook(customer.CustomerName));

			IndexPageDAO indexPageDAO = new IndexPageDAO();
			Print("Home page, newest desktop PC articles", indexPageDAO.getPcByNews());
			Print("Home page, newest desktop PC goods", indexPageDAO.getPcByPrice());
			customerDAO.LoginOut(customer.CustomerName);
		}

		private static void Print(string title, DataSet dataSet)
		{
			Console.WriteLine(title + ":");
			foreach(DataRow row in dataSet.Tables[0].Rows)
				Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
		}
	}
}
