/*
 * Checks GoodsDAO's catalogue queries against goods the tests add: the fixed list of five
 * categories, goods counts overall and by category and subcategory, paged lists, and one item's
 * details. Counts are compared before and after a single insert rather than against fixed numbers,
 * because other tests add goods to the same store. The shop collection keeps those tests from
 * running in between.
 */
using System.Data;
using web.Code;
using Xunit;

namespace web.Tests
{
	/// <summary>
	/// The catalogue: categories, counts, pages of goods and a product's details.
	/// </summary>
	[Collection("shop")]
	public class GoodsDAOTests
	{
		[Fact]
		public void CatalogueCountsFollowAddGoods()
		{
			GoodsDAO goodsDAO = new GoodsDAO();
			DataRowCollection categories = goodsDAO.getCategory().Tables[0].Rows;
			Assert.Equal(5, categories.Count);
			Assert.Equal("台式机", categories[0]["CategoryName"]);
			Assert.Equal("办公设备", categories[4]["CategoryName"]);
			// Category "2" is expected to have exactly one subcategory, whose id is used for the
			// insert below.
			DataRowCollection subCategories = goodsDAO.getSubCategory("2").Tables[0].Rows;
			Assert.Single(subCategories);
			string subCategoryId = subCategories[0]["SubCateId"].ToString();
			int all = goodsDAO.getGoodsNumber();
			int inCategory = goodsDAO.getGoodsNumberByCategory("2");
			int inSubCategory = goodsDAO.getGoodsNumberBySubCategory(subCategoryId);

			Shop.NewGoods(int.Parse(subCategoryId), Shop.NewName(), "1999", "2024-01-02");

			Assert.Equal(all + 1, goodsDAO.getGoodsNumber());
			Assert.Equal(inCategory + 1, goodsDAO.getGoodsNumberByCategory("2"));
			Assert.Equal(inSubCategory + 1, goodsDAO.getGoodsNumberBySubCategory(subCategoryId));
		}

		[Fact]
		public void PagesHoldTheRightGoodsInOrder()
		{
			// Only this test adds goods to category 4 (MP3) and its one SubCategory, 4.
			GoodsDAO goodsDAO = new GoodsDAO();
			string[] names = { Shop.NewName(), Shop.NewName(), Shop.NewName() };
			foreach(string name in names)
				Shop.NewGoods(4, name, "299", "2024-03-04");

			// The arguments are page size, page number from 1, and category. With three items and
			// size 2, page 1 holds the first two in insertion order and page 2 the third.
			DataTable firstPage = goodsDAO.getGoods(2, 1, 4).Tables[0];
			Assert.Equal(2, firstPage.Rows.Count);
			Assert.Equal(names[0], firstPage.Rows[0]["GoodsName"]);
			Assert.Equal(names[1], firstPage.Rows[1]["GoodsName"]);
			DataTable secondPage = goodsDAO.getGoods(2, 2, 4).Tables[0];
			Assert.Single(secondPage.Rows);
			Assert.Equal(names[2], secondPage.Rows[0]["GoodsName"]);
			Assert.Equal(names[2], goodsDAO.getGoodsBySubCategory(2, 2, 4).Tables[0].Rows[0]["GoodsName"]);
			Assert.Equal(names[1], goodsDAO.getGoodsBySubCategory(2, 1, 4).Tables[0].Rows[1]["GoodsName"]);

			DataRowCollection all = goodsDAO.getGoods().Tables[0].Rows;
			Assert.Equal(goodsDAO.getGoodsNumber(), all.Count);
			// Without a category, page 2 of size 2 is the third and fourth rows of the full list.
			DataRowCollection page = goodsDAO.getGoods(2, 2).Tables[0].Rows;
			Assert.Equal(2, page.Count);
			Assert.Equal(all[2]["GoodsId"], page[0]["GoodsId"]);
			Assert.Equal(all[3]["GoodsId"], page[1]["GoodsId"]);
		}

		[Fact]
		public void ProductInfoShowsTheAddedGoods()
		{
			GoodsVO goods = new GoodsVO();
			goods.SubCategoryId = 3;
			goods.GoodsName = Shop.NewName();
			goods.ImgUrl = "images/camera.jpg";
			goods.Price = "12.5";
			goods.Droped_Price = "10";
			goods.Description = "一台数码相机 <new>";
			goods.AddDate = "2024-05-06 07:08:09";
			goods.IsCommend = "1";
			GoodsDAO goodsDAO = new GoodsDAO();
			Assert.Equal(1, goodsDAO.addGoods(goods));
			DataRowCollection rows = goodsDAO.getGoods().Tables[0].Rows;
			int goodsId = (int)rows[rows.Count - 1]["GoodsId"];

			GoodsVO info = goodsDAO.getProductInfo(goodsId);

			Assert.Equal(goodsId, info.GoodsId);
			Assert.Equal(3, info.SubCategoryId);
			Assert.Equal(goods.GoodsName, info.GoodsName);
			Assert.Equal("images/camera.jpg", info.ImgUrl);
			// Prices come back as text with four decimal places, so 12.5 reads as 12.5000 and 10
			// as 10.0000.
			Assert.Equal("12.5000", info.Price);
			Assert.Equal("10.0000", info.Droped_Price);
			Assert.Equal("一台数码相机 <new>", info.Description);
			// Dates are compared as parsed values, since the read-back text need not match the
			// input's format.
			Assert.Equal(System.DateTime.Parse("2024-05-06 07:08:09"), System.DateTime.Parse(info.AddDate));
			Assert.Equal(0, info.Hit);
		}
	}
}
