/*
 * Checks that content written through the DAOs is read back by the home page and detail lookups.
 * It covers comments rendered as encoded HTML, top news and articles listed newest first, and
 * single articles and top news fetched by the id found in a list. It also covers DataOperater
 * turning a query into a DataView. TopNews and Information build filled objects titled by
 * Shop.NewName, and each test finds its own rows by that title among rows other tests leave. The
 * shop collection keeps these tests from running alongside the other classes that write to the
 * same store.
 */
using System;
using System.Data;
using web.Code;
using Xunit;

namespace web.Tests
{
	/// <summary>
	/// Comments, the home page's lists, articles, top news and DataOperater.
	/// </summary>
	[Collection("shop")]
	public class ContentTests
	{
		private static TopNewsVO TopNews(string categoryName, string addDate)
		{
			TopNewsVO topNews = new TopNewsVO();
			topNews.Title = Shop.NewName();
			topNews.Content = "头条新闻的内容";
			topNews.AddDate = addDate;
			topNews.CategoryName = categoryName;
			topNews.IsAtIndex = 1;
			topNews.IsFirst = 1;
			return topNews;
		}

		private static InformationVO Information(int categoryId, string addDate)
		{
			InformationVO information = new InformationVO();
			information.CategoryId = categoryId;
			information.Title = Shop.NewName();
			information.Content = "资讯的内容";
			information.AddDate = addDate;
			return information;
		}

		[Fact]
		public void CommentIsStoredAndShownEncoded()
		{
			// Only this test writes comments, for goods 777.
			CommentVO comment = new CommentVO();
			comment.GoodsId = 777;
			comment.Content = "很好 <b>";
			comment.UserName = "李四&";
			comment.AddTime = "2024-06-07 08:09:10";
			CommentDAO commentDAO = new CommentDAO();

			Assert.Equal(1, commentDAO.AddComment(comment));

			// getComment returns the comments of goods 777 as HTML table cells with user name and
			// content HTML-encoded, and null for goods without comments.
			string html = commentDAO.getComment(0, 777, 0);
			Assert.Contains("<td height='20'>李四&amp;</td>", html);
			Assert.Contains(">很好 &lt;b&gt;</td>", html);
			// The time is expected in DateTime's default text for the current culture, so this
			// check follows the culture the tests run in.
			Assert.Contains(DateTime.Parse(comment.AddTime).ToString(), html);
			Assert.Null(commentDAO.getComment(0, 778, 0));
		}

		[Fact]
		public void HomePageListsTheNewestFirst()
		{
			// Dates after every other test's, so that these rows come first.
			TopNewsVO topNews = TopNews("台式机", "2072-01-01");
			InformationVO older = Information(1, "2071-01-01");
			InformationVO newer = Information(1, "2072-01-01");
			string olderGoods = Shop.NewName();
			string newerGoods = Shop.NewName();
			Assert.Equal(1, new TopNewsDAO().AddTopNewsArticle(topNews));
			new InformationDAO().addInformation(older);
			new InformationDAO().addInformation(newer);
			Shop.NewGoods(1, olderGoods, "3000", "2071-01-01");
			Shop.NewGoods(1, newerGoods, "3000", "2072-01-01");
			IndexPageDAO indexPageDAO = new IndexPageDAO();

			TopNewsVO primary = indexPageDAO.getPrimaryNews();
			Assert.Equal(topNews.Title, primary.Title);
			Assert.Equal("头条新闻的内容", primary.Content);
			// AddDate comes back as a short date string, with the time dropped.
			Assert.Equal(new DateTime(2072, 1, 1).ToShortDateString(), primary.AddDate);
			Assert.Equal(topNews.Title, indexPageDAO.getTopNewsList().Tables[0].Rows[0]["Title"]);
			DataRowCollection news = indexPageDAO.getPcByNews().Tables[0].Rows;
			Assert.Equal(newer.Title, news[0]["Title"]);
			Assert.Equal(older.Title, news[1]["Title"]);
			// getPcByPrice is expected to order subcategory 1 goods by add date, newest first;
			// both items cost the same, so price cannot decide the order.
			DataRowCollection prices = indexPageDAO.getPcByPrice().Tables[0].Rows;
			Assert.Equal(newerGoods, prices[0]["GoodsName"]);
			Assert.Equal(olderGoods, prices[1]["GoodsName"]);
		}

		[Fact]
		public void ArticleIsReadBackById()
		{
			InformationVO information = Information(3, "2070-05-06 07:08");
			InformationDAO informationDAO = new InformationDAO();
			Assert.Equal(1, informationDAO.addInformation(information));
			// Category 3 articles appear in getCameraByNews; the row is picked by title to learn
			// the id assigned on insert.
			DataRow listed = new IndexPageDAO().getCameraByNews().Tables[0].Select("Title = '" + information.Title + "'")[0];

			InformationVO read = informationDAO.getInformation((int)listed["InformationId"]);

			Assert.Equal(listed["InformationId"], read.InformationId);
			Assert.Equal(information.Title, read.Title);
			Assert.Equal("资讯的内容", read.Content);
			Assert.Equal(new DateTime(2070, 5, 6).ToShortDateString(), read.AddDate);
			// A new article starts with a Hit count of 0.
			Assert.Equal(0, read.Hit);
		}

		[Fact]
		public void TopNewsArticleCarriesItsCategoryName()
		{
			TopNewsVO topNews = TopNews("手机", "2070-01-01");
			TopNewsDAO topNewsDAO = new TopNewsDAO();
			Assert.Equal(1, topNewsDAO.AddTopNewsArticle(topNews));
			DataRow listed = new IndexPageDAO().getTopNewsList().Tables[0].Select("Title = '" + topNews.Title + "'")[0];

			TopNewsVO read = topNewsDAO.getTopNewsArticle((int)listed["TopId"]);

			Assert.Equal(topNews.Title, read.Title);
			Assert.Equal("头条新闻的内容", read.Content);
			Assert.Equal("手机", read.CategoryName);
			// A date that cannot be read fails the insert, and the same object still works after it.
			topNews.AddDate = "明天";
			// A date that does not parse makes AddTopNewsArticle throw FormatException instead of
			// returning a count.
			Assert.Throws<FormatException>(() => topNewsDAO.AddTopNewsArticle(topNews));
			// getCategoryId gives the id of a known category name and -1 for an unknown one.
			Assert.Equal(2, topNewsDAO.getCategoryId("手机"));
			Assert.Equal(-1, topNewsDAO.getCategoryId("没有这个分类"));
		}

		[Fact]
		public void DataSourceTakesTheFirstTenRows()
		{
			// Only this test writes articles of category 5.
			for(int i = 0; i < 11; i++)
				new InformationDAO().addInformation(Information(5, "2024-01-" + (10 + i)));
			DataOperater dataOperater = new DataOperater();

			// CreateDataSource keeps at most ten rows: of eleven articles on days 10 to 20,
			// ordered newest first, the day-10 row drops off, leaving day 20 first and day 11
			// last. The view also carries a LinkId column that the query does not select.
			DataView view = (DataView)dataOperater.CreateDataSource(dataOperater.newCommand("select Title, AddDate, InformationId from information where CategoryId = 5 order by AddDate desc"));

			Assert.Equal(10, view.Count);
			Assert.Equal(new DateTime(2024, 1, 20), view[0]["AddDate"]);
			Assert.Equal(new DateTime(2024, 1, 11), view[9]["AddDate"]);
			Assert.False(string.IsNullOrEmpty((string)view[0]["Title"]));
			Assert.False(string.IsNullOrEmpty((string)view[0]["LinkId"]));
		}
	}
}
