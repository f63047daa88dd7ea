/*
 * Follows goods from cart to orders: inputCar adds or counts up cart lines, MyCarDAO totals,
 * edits, clears and buys them, and AdminDAO lists and marks the resulting sales. Every test uses a
 * new customer, so its cart and orders start empty. Rows are found by goods id or customer name
 * among rows other tests leave.
 */
using System;
using System.Data;
using web.Code;
using Xunit;

namespace web.Tests
{
	/// <summary>
	/// The cart, checkout, and the staff's handling of orders.
	/// </summary>
	[Collection("shop")]
	public class MyCarDAOTests
	{
		/// <summary>
		/// Returns the first row whose column equals the value, compared as text; throws
		/// IndexOutOfRangeException when none matches.
		/// </summary>
		private static DataRow Line(DataSet set, string column, object value)
		{
			return set.Tables[0].Select(column + " = '" + value + "'")[0];
		}

		[Fact]
		public void CartCountsGoodsAndTotals()
		{
			string name = Shop.NewCustomer();
			int customerId = new CustomerDAO().getUserId(name);
			int first = Shop.NewGoods(1, Shop.NewName(), "100.5", "2024-01-01");
			int second = Shop.NewGoods(1, Shop.NewName(), "20", "2024-01-01");
			GoodsDAO goodsDAO = new GoodsDAO();
			MyCarDAO myCarDAO = new MyCarDAO();

			goodsDAO.inputCar(first, customerId);
			goodsDAO.inputCar(first, customerId);
			goodsDAO.inputCar(second, customerId);

			Assert.True(myCarDAO.checkExistGoods(name));
			DataSet car = myCarDAO.getMyCar(name);
			Assert.Equal(2, car.Tables[0].Rows.Count);
			DataRow firstLine = Line(car, "GoodsId", first);
			// Two inputCar calls for one goods make one line with Number 2 and TotalPrice 2 ×
			// 100.5 = 201; adding the line of 20 gives 221.
			Assert.Equal(2, firstLine["Number"]);
			Assert.Equal(201m, firstLine["TotalPrice"]);
			Assert.Equal(221m, decimal.Parse(myCarDAO.getTotalPrice(name)));

			myCarDAO.updateGoodsNumber((int)firstLine["CarId"], 3);
			// Setting the first line to 3 gives 3 × 100.5 + 20 = 321.5; removing the second line
			// then leaves 301.5.
			Assert.Equal(321.5m, decimal.Parse(myCarDAO.getTotalPrice(name)));
			myCarDAO.deleteGoodsInMyCar((int)Line(car, "GoodsId", second)["CarId"]);
			Assert.Equal(301.5m, decimal.Parse(myCarDAO.getTotalPrice(name)));
			myCarDAO.clearMyCar(name);
			Assert.False(myCarDAO.checkExistGoods(name));
		}

		[Fact]
		public void EmptyOrUnknownCartHasNoTotalAndBuysNothing()
		{
			string name = Shop.NewCustomer();
			MyCarDAO myCarDAO = new MyCarDAO();

			// An empty cart gives an empty string, not zero, as its total.
			Assert.Equal("", myCarDAO.getTotalPrice(name));
			Assert.Equal(0, myCarDAO.Buy(name));
			Assert.Empty(myCarDAO.getMyBook(name).Tables[0].Rows);
			Assert.False(myCarDAO.checkExistGoods(Shop.NewName()));
		}

		[Fact]
		public void BuyMovesTheCartIntoOrders()
		{
			string name = Shop.NewCustomer();
			int customerId = new CustomerDAO().getUserId(name);
			int first = Shop.NewGoods(2, Shop.NewName(), "1500", "2024-01-01");
			int second = Shop.NewGoods(2, Shop.NewName(), "88", "2024-01-01");
			GoodsDAO goodsDAO = new GoodsDAO();
			MyCarDAO myCarDAO = new MyCarDAO();
			goodsDAO.inputCar(first, customerId);
			goodsDAO.inputCar(second, customerId);
			goodsDAO.inputCar(second, customerId);

			// Buy returns the number of cart lines moved, here 2, and empties the cart; the second
			// line keeps its count, so its order total is 2 × 88 = 176.
			Assert.Equal(2, myCarDAO.Buy(name));

			Assert.False(myCarDAO.checkExistGoods(name));
			DataSet book = myCarDAO.getMyBook(name);
			Assert.Equal(2, book.Tables[0].Rows.Count);
			Assert.Equal(1500m, Line(book, "GoodsId", first)["TotalPrice"]);
			Assert.Equal(176m, Line(book, "GoodsId", second)["TotalPrice"]);
			Assert.Equal(0, Line(book, "GoodsId", second)["IsDeal"]);
			// Orders start undealt, with IsDeal 0 and SaleDate equal to today at midnight.
			Assert.Equal(DateTime.Today, Line(book, "GoodsId", second)["SaleDate"]);
		}

		[Fact]
		public void StaffDealWithOpenOrders()
		{
			string name = Shop.NewCustomer();
			int goodsId = Shop.NewGoods(5, Shop.NewName(), "35", "2024-01-01");
			new GoodsDAO().inputCar(goodsId, new CustomerDAO().getUserId(name));
			new MyCarDAO().Buy(name);
			AdminDAO adminDAO = new AdminDAO();

			DataRow sale = Line(adminDAO.getUndealedBook(), "CustomerName", name);
			int saleId = (int)sale["SaleId"];
			Assert.Equal(35m, sale["TotalPrice"]);
			Assert.Equal(saleId, Line(adminDAO.TodaySale(), "CustomerName", name)["SaleId"]);

			// DealBook returns 1 when it marks a sale, moving it from the undealt to the dealt
			// list, and 0 for an id with no sale.
			Assert.Equal(1, adminDAO.DealBook(saleId));
			Assert.Equal(saleId, Line(adminDAO.getDealedBook(), "CustomerName", name)["SaleId"]);
			Assert.Empty(adminDAO.getUndealedBook().Tables[0].Select("CustomerName = '" + name + "'"));
			Assert.Equal(0, adminDAO.DealBook(-1));
		}
	}
}
